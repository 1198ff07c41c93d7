/*
 * Holds the player's persistent progress and runs the game flow. Money, XP, level and the XP cap
 * live in PlayerPrefs behind static properties, so every read and write goes straight to storage.
 * Rewards are looked up by name in rewardInfo and textInfo, applied through AddMoney, AddXp and
 * AddDurability, and shown through CanvasManager and InfoGroup. Pause, map, replay and mission
 * buttons switch screens by name and set Time.timeScale. GamesEvent assets collect named boolean
 * reports, and the money-reward variant grants the reward named after the asset once enough true
 * reports arrive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    public Saver saver;

    [Header("GameStatus")]
    public GameStatus status;

    [Header("GameInfo")]
    [SerializeField]
    public RewardInfo[] rewardInfo;

    public TextInfo[] textInfo;

    public List<GamesEvent> events;

    /// <summary>
    /// A negative value is stored as 0.
    /// </summary>
    public static float money
    {
        get { return PlayerPrefs.GetFloat("money",0); }
        set {
            if (value < 0)
            {
                value = 0;
            }
            PlayerPrefs.SetFloat("money", value);
        }
    }
    public static float xp
    {
        get { return PlayerPrefs.GetFloat("xp",0); }
        set { PlayerPrefs.SetFloat("xp", value); }
    }
    public static int lvl
    {
        get { return PlayerPrefs.GetInt("lvl", 1); }
        set { PlayerPrefs.SetInt("lvl", value); }
    }

    /// <summary>
    /// The XP needed for the next level. It is 250 until the first level-up, and after that AddXp
    /// sets it from the level.
    /// </summary>
    public static int currentLvlCup
    {
        get { return PlayerPrefs.GetInt("currentLvlCup",250); }
        set { PlayerPrefs.SetInt("currentLvlCup", value); }
    }

    void Start()
    {
        // Replay sets this flag before reloading the scene; it is acted on once here and then
        // cleared.
        if (PlayerPrefs.GetInt("Replay", 0) == 1)
        {
            GBNHZshow.Instance.Show("replay");
            PlayerPrefs.SetInt("Replay", 0);
        }
        // Adding and then removing one unit leaves the balance unchanged but runs the money
        // animation, so the text shows the stored value. AddXp(0) likewise refreshes the XP bar.
        AddMoney(1);
        AddMoney(-1);
        AddXp(0);
        // Resets state the event assets still hold from before.
        ClearAllEvents();
        LANRIDORFlurry.Instance.pSetEventStr("Start Level 0");
        // "Tutor" reads 0 until NextTutorList finishes the tutorial, so the tutorial opens on
        // every start until then.
        if(PlayerPrefs.GetInt("Tutor") == 0)
        {
            CanvasManager.Instance.SetScreenByName("Tutor",true);
            CanvasManager.Instance.SetScreenByName("TopPanel", false);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// The animation runs only when the result is not negative; otherwise the setter clamps the
    /// stored value to 0 and the text is left as it was. With 5 money, AddMoney(-8) stores 0
    /// without animating. The float balance is truncated to int for display.
    /// </summary>
    public void AddMoney(int amount)
    {
        float temp = money;
        if (temp + amount >= 0)
        {
            CanvasManager.Instance.AnimateMoneyText((int)money, (int)(temp + amount));
        }
        money += amount;
    }

    /// <summary>
    /// Levels up at most once per call and carries the excess forward. With xp 240 and cap 250,
    /// adding 30 gives xp 20, level 2 and a new cap of (2+1)*20 = 60, and the bar gets 20/60.
    /// </summary>
    public void AddXp(int amount)
    {
        xp += amount;
        if (xp >= currentLvlCup)
        {
            xp -= currentLvlCup;
            lvl += 1;
            LANRIDORFlurry.Instance.pSetEventStr("Reach XP Level " + lvl.ToString());
            currentLvlCup = (lvl + 1) * 20;
        }
        CanvasManager.Instance.UpdateXpStatus(xp / currentLvlCup, lvl);
    }

    public void AddDurability(int value)
    {
        TrainStastController.Instance.status.durability += value;
    }

    /// <summary>
    /// Reward values are truncated to int, and a name missing from rewardInfo yields zeros. The
    /// text popup uses name as its localisation key, with GetInfo's text as the fallback.
    /// </summary>
    public void AddReward(string name)
    {
        AddMoney((int)GetReward(name, RewardType.Money));
        AddXp((int)GetReward(name, RewardType.XP));
        AddDurability((int)GetReward(name, RewardType.Durability));

        InfoGroup.Instance.SpawnInfo(GetInfo(name), name);
        InfoGroup.Instance.SpawnInfo((int)GetReward(name, RewardType.Money), (int)GetReward(name, RewardType.XP), (int)GetReward(name, RewardType.Durability));
    }

    /// <summary>
    /// Replaces the choice list of every engine with the single value choise: the lead engine, the
    /// carriages and the bonus trains alike. Then it highlights the matching arrow.
    /// </summary>
    public void MakeChoise(bool choise)
    {
        TrainEngine[] trains = InstanceManager.Instance.trainsEngine.ToArray();
        TrainEngine[] btrains = InstanceManager.Instance.btrains.ToArray();
        InstanceManager.Instance.trainStart.playerChoises.Clear();
        InstanceManager.Instance.trainStart.playerChoises.Add(choise);
        for (int t = 0; t < trains.Length; t++)
        {
            // Each pass removes one entry, so the list ends empty whatever values it held.
            for (int i = trains[t].playerChoises.Count - 1; i >= 0; i--)
            {
                trains[t].playerChoises.Remove(trains[t].playerChoises[i]);
            }
            trains[t].playerChoises.Add(choise);
        }

        for (int t = 0; t < btrains.Length; t++)
        {
            for (int i = btrains[t].playerChoises.Count - 1; i >= 0; i--)
            {
                btrains[t].playerChoises.Remove(btrains[t].playerChoises[i]);
            }
            btrains[t].playerChoises.Add(choise);
        }

        CanvasManager.Instance.MakeChoise(choise ? 0 : 1);
    }

    /// <summary>
    /// Returns the requested amount from the first RewardInfo whose name matches, or 0 when none
    /// does.
    /// </summary>
    public float GetReward(string nameT, RewardType type)
    {
        for (int t = 0; t < rewardInfo.Length; t++)
        {
            RewardInfo info = rewardInfo[t].GetReward(nameT);
            if (info != null)
            {
                switch (type)
                {
                    case RewardType.Money:
                        {
                            return info.valueMoney;
                        }
                    case RewardType.XP:
                        {
                            return info.valueXp;
                        }
                    case RewardType.Durability:
                        {
                            return info.valueDurability;
                        }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the first non-empty text across textInfo, or string.Empty when every entry gives
    /// empty.
    /// </summary>
    public string GetInfo(string nameT)
    {
        for (int t = 0; t < textInfo.Length; t++)
        {
            string value = textInfo[t].GetValue(nameT);
            if (value != string.Empty)
            {
                return value;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns null when no event has that name.
    /// </summary>
    public GamesEvent GetEvent(string nameT)
    {
        for (int t = 0; t < events.Count; t++)
        {
            if (nameT == events[t].name)
            {
                return events[t];
            }
        }
        return null;
    }

    public void ClearAllEvents()
    {
        for (int t = 0; t < events.Count; t++)
        {
            events[t].Clear();
        }
    }

    /// <summary>
    /// Pausing freezes time with timeScale 0 and, through isOffOther, hides every unprotected
    /// screen before showing Pause and TopPanel. Resuming reverses the screens and time, then
    /// restores the camera placement.
    /// </summary>
    public void SetPause(bool on)
    {
        SndGameManager.Instance.sndBtnClick.Play();
        if (on)
        {
            GBNHZshow.Instance.Show("pause");
            Time.timeScale = 0;
            status = GameStatus.Pause;
            CanvasManager.Instance.SetScreenByName("Pause", true, true);
            CanvasManager.Instance.SetScreenByName("TopPanel", true);
            CanvasManager.Instance.SetScreenByName("GameGroup", false);
        } else
        {
            Time.timeScale = 1;
            status = GameStatus.Game;
            CanvasManager.Instance.SetScreenByName("Pause", false);
            CanvasManager.Instance.SetScreenByName("TopPanel", false);
            CanvasManager.Instance.SetScreenByName("GameGroup", true);
            CameraControl.Instance.ChangePlaceDir(CameraControl.Instance.currentIndex);
            LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
        }
    }

    public void Replay()
    {
        // The flag is kept in PlayerPrefs so it survives the scene reload and Start can read it.
        PlayerPrefs.SetInt("Replay", 1);
        LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    /// <summary>
    /// Time is frozen while the map is open and restored to 1 when it closes.
    /// </summary>
    public void MapOpenClose(bool isOpen)
    {
        if (isOpen)
        {
            CanvasManager.Instance.SetScreenByName("Map", true);
            Time.timeScale = 0;
            LANRIDORFlurry.Instance.pSetEventStr("Enter Map");
        } else
        {
            Time.timeScale = 1;
            CanvasManager.Instance.SetScreenByName("Map", false);
            LANRIDORFlurry.Instance.pSetEventStr("Close Map");
        }
    }

    public void MissionNext()
    {
        CanvasManager.Instance.SetScreenByName("TopPanel", false);
        CanvasManager.Instance.SetScreenByName("MisssionGroup", false);
        CanvasManager.Instance.SetScreenByName("GameGroup", true);
        CameraControl.Instance.ChangePlaceDir(CameraControl.Instance.currentIndex);
        // The coroutine is started on TrainContol, so it runs on that object.
        TrainContol.Instance.StartCoroutine(TrainContol.Instance.CloseDoor());
    }

    public void ReturnToShop()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}

/// <summary>
/// Base event asset whose AddBool, Action and Clear do nothing. Its name field hides the inherited
/// object name, and this field is what GetEvent matches and what reward lookups use.
/// </summary>
[CreateAssetMenu(fileName = "Data", menuName = "Inventory/List", order = 1)]
public class GamesEvent : ScriptableObject
{
    public string name;
    public bool isActive;
    public string objectName = " new GamesEvent";

    public virtual void AddBool(bool value, string nameC)
    {

    }

    public virtual void Action()
    {

    }

    public virtual void Clear()
    {
    }
}
[CreateAssetMenu(fileName = "Data", menuName = "Inventory/List", order = 1)]
public class GamesEventBroken : GamesEvent
{
    public List<bool> conditions;
    public List<string> calls;
    public int needCount;

    public override void AddBool(bool value, string nameC)
    {
        base.AddBool(value, nameC);
        // Each caller name counts once; later reports from the same name are ignored.
        if (!calls.Contains(nameC))
        {
            calls.Add(nameC);
            if (conditions ==null || conditions.Count < 1 )
            {
                conditions = new List<bool>();
            }
            conditions.Add(value);
            Action();
        }
    }

    /// <summary>
    /// Becomes active once every recorded condition is true and at least needCount have arrived;
    /// only Clear turns it off. With needCount 2, true from "A" then true from "B" activates it,
    /// while a false from either keeps it inactive.
    /// </summary>
    public override void Action()
    {
        bool isRight = true;
        for (int t = 0; t < conditions.Count; t++)
        {
            isRight &= conditions[t];
        }

        if (isRight && conditions.Count >= needCount)
        {
           isActive = true; 
        }
    }

    public override void Clear()
    {
        base.Clear();
        conditions.Clear();
        calls.Clear();
        isActive = false;
    }
}
[CreateAssetMenu(fileName = "Data", menuName = "Inventory/List", order = 1)]
public class GamesEventMoneyReward : GamesEvent
{
    public List<bool> conditions;
    public List<string> calls;
    public int needCount;

    public override void AddBool(bool value, string nameC)
    {
        base.AddBool(value, nameC);
        if (!calls.Contains(nameC))
        {
            calls.Add(nameC);
            if (conditions == null || conditions.Count < 1)
            {
                conditions = new List<bool>();
            }
            conditions.Add(value);
            Action();
        }
    }

    /// <summary>
    /// Sets isActive on every evaluation. The reward is granted each time a new caller leaves all
    /// conditions true with at least needCount recorded, so with needCount 1 every new caller
    /// reporting true grants it again.
    /// </summary>
    public override void Action()
    {
        bool isRight = true;
        for (int t = 0; t < conditions.Count; t++)
        {
            isRight &= conditions[t];
        }

        isActive = true;

        if (isRight && conditions.Count >= needCount)
        {
            GameManager.Instance.AddReward(name);
        }
    }

    public override void Clear()
    {
        isActive = false;
        base.Clear();
        conditions.Clear();
        calls.Clear();
    }
}
