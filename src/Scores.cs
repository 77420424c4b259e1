/*
 * Keeps running totals of score and distance and the best drift in PlayerPrefs, so the values
 * persist across sessions while instances hold no state.
 */
using UnityEngine;

public class Scores
{
    public Scores()
    {

    }

    //score

    public int getScore()
    {
        return PlayerPrefs.GetInt("Score", 0);
    }

    public void reportScore(int pScore)
    {
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) + pScore);
    }

    public int getDistance()
    {
        return PlayerPrefs.GetInt("Distance", 0);
    }

    public void reportDistance(int pDistance)
    {
        PlayerPrefs.SetInt("Distance", PlayerPrefs.GetInt("Distance", 0) + pDistance);
    }


    //bestdrift

    public int getBestdrift()
    {
        return PlayerPrefs.GetInt("Bestdrift", 0);
    }

    public void reportBestdrift(int pScore)
    {
        // Keeps a maximum: a drift of 300 replaces a stored 250, while 200 leaves it unchanged.
        if (pScore > PlayerPrefs.GetInt("Bestdrift", 0))
        {
            PlayerPrefs.SetInt("Bestdrift", pScore);
        }
    }







}
