using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The cloud save that GooglePlayServicesSavedGames uses: the saved game is kept in the files of
/// SavedGamesFiles, under the SavedGames folder of the data folder.
/// </summary>
public class Cloud : SavedGamesFiles
{
    public delegate void isSavedGameDelegate(bool pValue, TimeSpan pPlayedTime, string pDescription);

    private static Cloud s_instance;

    public static Cloud Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<Cloud>();
                if (s_instance == null)
                    s_instance = new GameObject("Cloud").AddComponent<Cloud>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Directory.CreateDirectory(Path.GetDirectoryName(Application.dataPath + Common.cSaveFile));
    }

    public void OpenSavedGame(isSavedGameDelegate pCallback)
    {
        OpenGameData(new openSavedGameDelegate(pCallback));
    }

    /// <summary>
    /// There is one saved game; this tells its description and played time.
    /// </summary>
    public void ShowSavedGames()
    {
        OpenGameData((found, playedTime, description) => Debug.Log("Saved game: " + (found ? description + " " + playedTime : "none")));
    }
}
