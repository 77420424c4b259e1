/*
 * Sends an event increment to Google Play Games only when the quantity is positive and the local
 * user is signed in; the quantity goes out as an unsigned count.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePlayServicesEvents
{
    public GooglePlayServicesEvents() { }

    public void IncrementEvent(string id, int quantity)
    {
        if (quantity > 0 && Social.Active.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Events.IncrementEvent(id, (uint)quantity);    
            
        }
        
    }

    public void ShowAllQuestsUI2()
    {
        if (Social.Active.localUser.authenticated)
        {
        }
    }
}
