/*
 * Stores one saved game as two local files under Application.dataPath/SavedGames: a text file with
 * the playtime and description joined by '#', and a binary file with the game data. Each public
 * call records its callback in a field and starts a coroutine that invokes it after a delay, so
 * results arrive asynchronously. Read and write exceptions are caught and reported as null data or
 * a false flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SavedGamesFiles: MonoBehaviour
{

    [SerializeField]
    int _time;

    public delegate void openSavedGameDelegate(bool pValue, TimeSpan pDateTime, string Description);
    public delegate void getArraySavedDelegate(byte[] pValue);
    public delegate void getSaveGameDelegate(bool pValue);

    private openSavedGameDelegate _openSavedGameDelegate;
    private getArraySavedDelegate _LoadCallback;
    private getSaveGameDelegate _SaveGameDelegate;


    public void OpenGameData(openSavedGameDelegate pOpenSavedGameDelegate)
    {
        string datos = null;

        try
        {
            datos = System.IO.File.ReadAllText(Application.dataPath + "/SavedGames/carDrivingEncData.txt");

        }
        catch
        {

        }

        _openSavedGameDelegate = pOpenSavedGameDelegate;

        StartCoroutine(WaitOpen(datos));
    }

    IEnumerator WaitOpen(string savedText)
    {
        // WaitForSeconds counts scaled time, so multiplying by Time.timeScale makes the wait about
        // _time real seconds; with _time 2 and timeScale 0.5 it waits 1 scaled second, which takes
        // 2 real seconds.
        yield return new WaitForSeconds(_time * Time.timeScale);
        if (savedText != null)
        {
            // Only the first two '#'-separated parts are read, so a description containing '#'
            // comes back cut at its first '#'; a missing file instead yields false, a zero
            // TimeSpan and the current time as text.
            string[] parts = savedText.Split('#');
            _openSavedGameDelegate.Invoke(true, TimeSpan.Parse(parts[0]), parts[1]);
        }
        else
        {
            _openSavedGameDelegate.Invoke(false, new TimeSpan(0), DateTime.Now.ToString());
        }


    }

    public void LoadGameData(getArraySavedDelegate pGetArraySavedDelegate)
    {
        byte[] datos = null;

        try
        {
            datos = System.IO.File.ReadAllBytes(Application.dataPath + "/SavedGames/carDrivingData.txt");
        }
        catch
        {

        }
        // Only one pending load is tracked; a second call before the delay ends replaces the
        // callback, and the first coroutine then calls the new one, leaving none for the second.
        _LoadCallback = pGetArraySavedDelegate;
        StartCoroutine(WaitLoad(datos));
    }

    IEnumerator WaitLoad(byte[] data)
    {
        yield return new WaitForSeconds(_time * Time.timeScale);
        _LoadCallback?.Invoke(data);
        _LoadCallback = null;
    }

    public void SaveGame(byte[] savedData, TimeSpan totalPlaytime, string description, getSaveGameDelegate pGetSaveGameDelegate)
    {

        _SaveGameDelegate = pGetSaveGameDelegate;

        // The text file is written first; if the binary write then throws, the new text file stays
        // on disk while the callback receives false.
        try
        {
            System.IO.File.WriteAllText(Application.dataPath + "/SavedGames/carDrivingEncData.txt", totalPlaytime.ToString() + "#" + description);
            System.IO.File.WriteAllBytes(Application.dataPath + "/SavedGames/carDrivingData.txt", savedData);
            StartCoroutine(WaitSave(true));
        }
        catch
        {
            StartCoroutine(WaitSave(false));
        }
    }

    IEnumerator WaitSave(bool pValue)
	{
		yield return new WaitForSeconds(_time * Time.timeScale);
		_SaveGameDelegate?.Invoke(pValue);
		_SaveGameDelegate = null;
	}

}
