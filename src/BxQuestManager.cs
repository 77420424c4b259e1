using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Holds the quests listed in Data/Quests.json. The events that QuestManager reports advance them,
/// and a quest pays its reward, in silver coins, once when it completes. The events also go on to
/// the Google Play events.
/// </summary>
public class BxQuestManager : MonoBehaviour
{
    private static BxQuestManager s_instance;

    private Quest[] _quests;

    public static BxQuestManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<BxQuestManager>();
                if (s_instance == null)
                    s_instance = new GameObject("BxQuestManager").AddComponent<BxQuestManager>();
            }
            return s_instance;
        }
    }

    public Quest[] Quests
    {
        get { return _quests; }
    }

    void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        // The quests are [Serializable] classes, read field by field as the editor stores them.
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false };
        string json = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(BxQuestManager).Assembly.Location), "Data/Quests.json"));
        _quests = JsonConvert.DeserializeObject<Quest[]>(json, settings);
        foreach (Quest quest in _quests)
        {
            quest.Init();
        }
    }

    public Quest getQuest(string pId)
    {
        foreach (Quest quest in _quests)
        {
            if (quest.Id == pId)
                return quest;
        }
        return null;
    }

    public void IncrementEvent(string pEvent, int pPoints)
    {
        if (pPoints <= 0)
            return;
        foreach (Quest quest in _quests)
        {
            // addPoints answers true only on the call that completes the quest.
            if (quest.addPoints(pEvent, pPoints))
            {
                MyStore.Instance.GiveCoins(int.Parse(quest.Reward), eCurrency.coin1);
            }
        }
        if (GooglePlayServicesHandler.Instance != null)
            GooglePlayServicesHandler.Instance.Events.IncrementEvent(pEvent, pPoints);
    }
}
