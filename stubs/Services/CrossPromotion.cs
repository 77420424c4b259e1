// Stand-in for the maker's cross-promotion library (CrossPromotionManager, namespace CrossPromotion, and Magic.Wand
// which opens a store page). The ad list is a few blank entries with placeholder sprites; bubble clicks are counted
// and the pages "opened" are written to standard output.
using System;
using System.Collections.Generic;
using UnityEngine;
using CrossPromotion;

namespace CrossPromotion
{
    public class CrossPromotionAd
    {
        public Sprite sprite;
        public string url;

        internal static List<CrossPromotionAd> Placeholders()
        {
            var list = new List<CrossPromotionAd>();
            for (int i = 1; i <= 3; i++)
            {
                var tex = new Texture2D(256, 256) { name = "crosspromotion_" + i };
                list.Add(new CrossPromotionAd { sprite = Sprite.Create(tex, new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f)), url = "crosspromotion://game/" + i });
            }
            return list;
        }
    }

    // The promotion bubble's ads, rotated by changeAd; a clicked ad is removed.
    public class CrossPromotionInformation
    {
        static CrossPromotionInformation instance;
        public static CrossPromotionInformation Instance => instance ??= new CrossPromotionInformation();

        public List<CrossPromotionAd> AdList { get; } = CrossPromotionAd.Placeholders();
        public bool Initiated => true;
        int next;

        public CrossPromotionAd changeAd()
        {
            if (AdList.Count == 0) return null;
            next %= AdList.Count;
            return AdList[next++];
        }

        public List<CrossPromotionAd> removeAd(CrossPromotionAd ad)
        {
            AdList.Remove(ad);
            return new List<CrossPromotionAd>(AdList);
        }
    }
}

// The billboards' ads and the click counter.
public class CrossPromotionManager
{
    static CrossPromotionManager instance;
    public static CrossPromotionManager GetInstance() => instance ??= new CrossPromotionManager();

    public List<CrossPromotionAd> AdsList { get; } = CrossPromotionAd.Placeholders();
    public int BubbleClicks { get; private set; }
    int next;

    public void GetNextAd(Action<CrossPromotionAd> callback)
    {
        if (AdsList.Count == 0) return;
        callback?.Invoke(AdsList[next++ % AdsList.Count]);
    }

    public void SendBubbleClicked(CrossPromotionAd ad)
    {
        BubbleClicks++;
        Debug.Log("[CrossPromotion] bubble clicked " + ad?.url + " (clicks: " + BubbleClicks + ")");
    }
}

namespace Magic
{
    public static class Wand
    {
        public static void OpenGmg(string url)
        {
            Debug.Log("[Wand] open " + url);
        }
    }
}
