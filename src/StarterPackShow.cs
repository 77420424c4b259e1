/*
 * Tracks the starter pack promotion entirely in PlayerPrefs. This covers timers stored as text
 * through Configuration.Instance's DateTimeParse and DateTimeUnParse, counters for missions
 * finished, missions lost and freeride seconds, flags for push and in-app purchase state, and
 * which of the two starter packs to push. Instances hold no fields, so all of them share the same
 * stored state. Purchase checks go to MyStore by product name. Choosing the pack to push may wait
 * on an asynchronous player-type lookup, so that choice is reported through a callback rather than
 * a return value.
 */
using UnityEngine;
using System;

public class StarterPackShow {

    public StarterPackShow()
    {
        
    }

    public DateTime getNextTime()
    {
        string timer = PlayerPrefs.GetString("NextStarterPackTime", string.Empty);
        System.DateTime date = Configuration.Instance.DateTimeParse(timer);
        return date;
    }

    /// <summary>
    /// Schedules the next showing 48 hours after now.
    /// </summary>
    public void setNextTime()
    {
        System.DateTime date = System.DateTime.Now;       
        {
            string dateString = Configuration.Instance.DateTimeUnParse(date.AddHours(48));
            PlayerPrefs.SetString("NextStarterPackTime", dateString);
        }
    }

    public DateTime getFinishTime()
    {
        string timer = PlayerPrefs.GetString("FinishStarterPackTime", string.Empty);
        System.DateTime date = Configuration.Instance.DateTimeParse(timer);
        return date;
    }

    /// <summary>
    /// Sets the end of the push window relative to now; every caller in this class passes 24 hours.
    /// </summary>
    void setFinishTime(int hours)
    {
        System.DateTime date = System.DateTime.Now;
        {
            string dateString = Configuration.Instance.DateTimeUnParse(date.AddHours(hours));
            PlayerPrefs.SetString("FinishStarterPackTime", dateString);
        }
    }

    public void SetFinishTime()
    {
        // Acts only while the stored finish time parses to DateTime.MinValue, opening a 24-hour
        // window and scheduling the next push 48 hours out.
        if (getFinishTime() ==DateTime.MinValue)
        {
            Debug.Log("SetFinishTime");
            setFinishTime(24);

            setNextTimePush(48);
        }
    }

    public int GetPushCount()
    {
        return PlayerPrefs.GetInt("PushCounts", 0);
    }

    public void IncrementPushCount()
    {
        PlayerPrefs.SetInt("PushCounts", PlayerPrefs.GetInt("PushCounts", 0) + 1);
    }

    public void setNextTimePush(int hours)
    {
        System.DateTime date = System.DateTime.Now;
        {
            string dateString = Configuration.Instance.DateTimeUnParse(date.AddHours(hours));
            PlayerPrefs.SetString("NextTimePush", dateString);
        }
    }

    public DateTime getNextTimePush()
    {
        string timer = PlayerPrefs.GetString("NextTimePush", string.Empty);
        System.DateTime date = Configuration.Instance.DateTimeParse(timer);
        // Reading has a side effect: when the stored push time has passed, the finish time moves
        // to 24 hours from now, which getInPush then treats as still running.
        if(date< System.DateTime.Now)
            setFinishTime(24);
        return date;
    }

    public void buyInapProduct()
    {
        PlayerPrefs.SetInt("StarterPackShowInap", 1);
        // Stores 15 as the pack to push; because it differs from the 999 marker, later
        // getStarterPackTypePush calls skip the player-type lookup. The in-app push time is set 48
        // hours ahead.
        PlayerPrefs.SetInt("ActualStarterPackPushed", 15);

        System.DateTime date = System.DateTime.Now;
        {
            string dateString = Configuration.Instance.DateTimeUnParse(date.AddHours(48));
            PlayerPrefs.SetString("TimePushInap", dateString);
        }

        Debug.Log("buyInapProduct");
    }

    public bool getBuyInapProduct()
    {
        int val = PlayerPrefs.GetInt("StarterPackShowInap", 0);

        return val == 1;
    }

    /// <summary>
    /// Clears the in-app flag, restarts a 24-hour window and marks the in-app push as shown.
    /// </summary>
    public void showBuyInapPush()
    {
        PlayerPrefs.SetInt("StarterPackShowInap", 0);
        setFinishTime(24);
        setBuyInapPushed();
    }

    public DateTime getTimePushInap()
    {
        string val = PlayerPrefs.GetString("TimePushInap", string.Empty);

        System.DateTime date = Configuration.Instance.DateTimeParse(val);
        return date;
    }

    public bool getBuyInapPushed()
    {
        int val = PlayerPrefs.GetInt("BuyInapPushed", 0);
        return val == 1;
    }

    public void setBuyInapPushed()
    {
        PlayerPrefs.SetInt("BuyInapPushed", 1);
    }

    public int getMissionFinished()
    {
        return PlayerPrefs.GetInt("StarterPackMissionFinished", 0);
    }

    public void addMissionFinished()
    {
        PlayerPrefs.SetInt("StarterPackMissionFinished", getMissionFinished()+1);
    }

    public void resetMissionFinished()
    {
        PlayerPrefs.SetInt("StarterPackMissionFinished", 0);
    }


    public bool getInPush()
    {
        bool isPush = PlayerPrefs.GetInt("PushStarterPack", 0) == 1;
        // The stored flag counts only while the finish time lies in the future, so an expired
        // window reads as false without clearing the key.
        if (getFinishTime() < DateTime.Now)
            isPush = false;
        return isPush;
    }

    public void setIsPush(bool pValue)
    {
        if (pValue)
            PlayerPrefs.SetInt("PushStarterPack", 1);
        else
            PlayerPrefs.SetInt("PushStarterPack", 0);
    }

    public bool getStarterPackIsPushed(eStorePack pStorePack)
    {
        // The key is the enum name followed by isPushed, such as StarterPack2isPushed.
        return PlayerPrefs.GetInt(pStorePack.ToString()+"isPushed", 0) == 1;
    }

    public void getStarterPackTypePush(System.Action<eStorePack> callback)
    {
        // 999 means no pack has been chosen yet; only then is the player type fetched, and the
        // callback runs inside that lookup's completion.
        int ActualStarterPackPushed = PlayerPrefs.GetInt("ActualStarterPackPushed", 999);
        if (ActualStarterPackPushed==999) {
            GooglePlayServicesHandler.Instance.GetPlayerStatType((playerType) =>
            {
                // Spenders get StarterPack2 unless they already bought it, in which case
                // StarterPack is offered; the choice is saved.
                if (playerType == ePlayerStatType.highNPSpenders
                    || playerType == ePlayerStatType.lowNPSpenders)
                {
                    if (getBuyedPackTwo())
                    {
                        ActualStarterPackPushed = (int)eStorePack.StarterPack;
                    }
                    else
                    {
                        ActualStarterPackPushed = (int)eStorePack.StarterPack2;
                    }
                    PlayerPrefs.SetInt("ActualStarterPackPushed", ActualStarterPackPushed);
                }
                else
                {
                    // Other players who bought pack one get StarterPack2 without saving it, so the
                    // lookup repeats on the next call; otherwise the first push (PushCount 0)
                    // offers StarterPack and later ones StarterPack2, and that choice is saved.
                    if (getBuyedPackOne())
                    {
                        ActualStarterPackPushed = (int)eStorePack.StarterPack2;
                    }
                    else
                    {
                        
                        if (GetPushCount() < 1)
                        {
                            ActualStarterPackPushed = (int)eStorePack.StarterPack;
                        }
                        else
                        {
                            ActualStarterPackPushed = (int)eStorePack.StarterPack2;
                        }
                    
                        PlayerPrefs.SetInt("ActualStarterPackPushed", ActualStarterPackPushed);
                    }
                }
                callback((eStorePack)ActualStarterPackPushed);
            });
        }
        else
        {

			// A stored choice flips to the other pack when the stored one is bought, and flips on
			// every call if both are bought. The callback runs before the new value is saved, so
			// it sees the old stored value if it reads the key.
			if (ActualStarterPackPushed == (int)eStorePack.StarterPack && getBuyedPackOne())
			{
				ActualStarterPackPushed = (int)eStorePack.StarterPack2;
			}
			else if (ActualStarterPackPushed == (int)eStorePack.StarterPack2 && getBuyedPackTwo())
			{
				ActualStarterPackPushed = (int)eStorePack.StarterPack;
			}

			callback((eStorePack)ActualStarterPackPushed);
			PlayerPrefs.SetInt("ActualStarterPackPushed", ActualStarterPackPushed);
		}        
    }

    public int getMissionLost()
    {
        return PlayerPrefs.GetInt("StarterPackMissionLost", 0);
    }

    public void addMissionLost()
    {
        PlayerPrefs.SetInt("StarterPackMissionLost", getMissionLost() + 1);
    }

    public void resetMissionLost()
    {
        PlayerPrefs.SetInt("StarterPackMissionLost", 0);
    }

    public int getFreerideTime()
    {
        return PlayerPrefs.GetInt("StarterPackFreerideTime", 0);
    }

    public void addFreerideTime(int seconds)
    {
        PlayerPrefs.SetInt("StarterPackFreerideTime", getFreerideTime() + seconds);
    }

    public void resetFreerideTime()
    {
        PlayerPrefs.SetInt("StarterPackFreerideTime", 0);
    }

    public bool GetBuyed()
    {
        return MyStore.Instance.FindProduct("StarterPack").IsBought() || MyStore.Instance.FindProduct("StarterPack2").IsBought();
    }

    /// <summary>
    /// Any value other than StarterPack checks the StarterPack2 product.
    /// </summary>
    public bool GetBuyed(eStorePack pValue)
    {
        if (pValue == eStorePack.StarterPack)
        {
            return MyStore.Instance.FindProduct("StarterPack").IsBought();
        }
        else
        {
            return MyStore.Instance.FindProduct("StarterPack2").IsBought();
        }        
    }

    public bool getBuyedPackOne()
    {
        bool v = MyStore.Instance.FindProduct("StarterPack").IsBought();
        return MyStore.Instance.FindProduct("StarterPack").IsBought();
    }

    public bool getBuyedPackTwo()
    {
        bool v = MyStore.Instance.FindProduct("StarterPack2").IsBought();
        return MyStore.Instance.FindProduct("StarterPack2").IsBought();
    }

}
