/*
 * Drives the game's UI canvas. Other scripts reach the one CanvasManager through Instance and push
 * values into it, while Update reads TrainStastController every frame to refresh speed, capacity
 * and durability. Money, door, XP, mission, counter and tutorial displays change only when their
 * methods are called, mostly from GameManager. Screens are ScreenUI objects switched by name
 * through SetScreenByName, which also records the current and previous screen for SetPrevScreen.
 * Money changes are animated by a coroutine kept in tasks, and a new animation stops the previous
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    static CanvasManager _instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and cached after that; returns null while
    /// the scene holds no CanvasManager.
    /// </summary>
    public static CanvasManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CanvasManager>();
            }
            return _instance;
        }
    }

    public Slider[] breakSlider;
    public Slider[] accelerationSlider;
    public Image[] arrowImage;
    public Sprite[] arrowSpriteInActive;
    public Sprite[] arrowSpriteActive;

    public Color activeColor;
    public Color inactiveColor;

    /// <summary>
    /// Picks how MakeChoise highlights arrows: by tinting with the two colours when true, by
    /// swapping sprites when false.
    /// </summary>
    public bool isColorChoise;

    public List<Coroutine> tasks;

    public List<ScreenUI> screens;
    public ScreenUI prevScreen;
    public ScreenUI currentScreen;
    public Image cabin;
    public Sprite[] cabinSprites;

    [Header("Инфо")]
    public Text[] money;
    public Text[] capacity;
    public Text[] speed;
    public Text[] openDoor;
    public Image[] doorStatus;
    public Image[] durabilityStatus;
    public Sprite doorOpen;
    public Sprite doorClose;
    public Image halo;
    public Text[] lvlText;
    public Image[] xpBar;
    public Image SpeedInfo;
    public GameObject speedLimitImage;

    public Image semaforImage;
    public Sprite semaforGreen;
    public Sprite semaforRed;

    public Text speedLimitText;
    public Text[] trainCounter;
    public Text[] missionText;

    [Header("Туториал")]
    public GameObject[] tutorlList;
    public int currentTutorIndex;

    private void Start()
    {
    }

    void Update()
    {
        UpdateUI();
    }

    /// <summary>
    /// Shows exactly one of the two overlays; each SetScreenByName call marks its screen as
    /// current, so OutCabinUI ends up as currentScreen either way.
    /// </summary>
    public void ChangeCamera(bool isCabin)
    {
        SetScreenByName("CabinUI", isCabin);
        SetScreenByName("OutCabinUI", !isCabin);
    }

    /// <summary>
    /// i is the arrow to highlight; GameManager.MakeChoise passes 0 for true and 1 for false. In
    /// sprite mode both sprite arrays need an entry at every arrow index.
    /// </summary>
    public void MakeChoise(int i)
    {
        if (isColorChoise)
        {
            for (int t = 0; t < arrowImage.Length; t++)
            {
                arrowImage[t].color = inactiveColor;
            }
            arrowImage[i].color = activeColor;
        } else
        {
            for (int t = 0; t < arrowImage.Length; t++)
            {
                arrowImage[t].sprite = arrowSpriteInActive[t];
            }
            arrowImage[i].sprite = arrowSpriteActive[i];
        }
        
    }

    /// <summary>
    /// Runs every frame from Update; money, door and XP are refreshed only by their own methods.
    /// </summary>
    public void UpdateUI()
    {
        UpdateSpeedText();
        UpdateCapacityText();
        UpdateDurability();
    }


    public void UpdateMoneyText()
    {
        for (int t = 0; t < money.Length; t++)
        {
            money[t].text = GameManager.money.ToString();
        }
    }

    public void UpdateSpeedText()
    {
        for (int t = 0; t < speed.Length; t++)
        {
            // The cast truncates the speed, so 47.9 is shown as "47km/h".
            speed[t].text = ((int)TrainStastController.Instance.status.speed).ToString() + "km/h" ;
        }
    }

    public void UpdateCapacityText()
    {
        for (int t = 0; t < capacity.Length; t++)
        {
            capacity[t].text = string.Format("{0}/{1}",TrainStastController.Instance.status.capacity, TrainStastController.Instance.stats.totalCapacity);
        }
    }

    /// <summary>
    /// k is the page step, normally +1 or -1. Stepping past the last page ends the tutorial and
    /// saves the "Tutor" flag that GameManager.Start checks to skip it next time. Stepping below
    /// the first page clamps to page 0. With three pages, index 2 and k = 1 gives 3, which ends the
    /// tutorial.
    /// </summary>
    public void NextTutorList(int k)
    {
        currentTutorIndex += k;
        if (currentTutorIndex >= tutorlList.Length)
        {
            SetScreenByName("Tutor", false);
            SetScreenByName("TopPanel", true);
            SetScreenByName("GameGroup", false);
            PlayerPrefs.SetInt("Tutor",1);
            return;
        }

        for (int t = 0; t < tutorlList.Length; t++)
        {
            tutorlList[t].SetActive(false);
        }

        if (currentTutorIndex < 0)
        {
            currentTutorIndex = 0;
        }

        tutorlList[currentTutorIndex].SetActive(true);
    }

    /// <summary>
    /// The list is created on first use, or re-created when empty, so CheckTask always has a list
    /// to scan.
    /// </summary>
    public void AnimateMoneyText(int start, int finish)
    {
        if (tasks == null || tasks.Count <1)
        { 
            tasks = new List<Coroutine>();
        }

        CheckTask();

        // Only one animation runs at a time: an earlier one is stopped and dropped before the new
        // one starts.
        if(tasks.Count > 0)
        {
            StopCoroutine(tasks[0]);
            tasks.Clear();
        }

        // The index argument is read before Add, so it is the slot the new coroutine takes, which
        // is 0 here.
        tasks.Add(StartCoroutine(AnimateMoneyText(start, finish, tasks.Count)));
    }

    /// <summary>
    /// Clears the list only when every entry is null; a single non-null entry leaves it as it is.
    /// </summary>
    public void CheckTask()
    {
        for (int t = 0; t < tasks.Count; t++)
        {
            if(tasks[t] != null)
            {
                return;
            }
        }
        tasks.Clear();
    }

    /// <summary>
    /// Changes only the text, by one unit per frame toward finish, so 100 to 103 takes three
    /// frames. GameManager.AddMoney stores the real balance. When start equals finish the loop is
    /// skipped and the text is written once below.
    /// </summary>
    public IEnumerator AnimateMoneyText(int start, int finish, int index)
    {
        while (start != finish)
        {
            if(start < finish)
            {
                start++;
            } else
            {
                start--;
            }
            for (int t = 0; t < money.Length; t++)
            {
                money[t].text = start.ToString();
            }

            yield return 0;
        }
        for (int t = 0; t < money.Length; t++)
        {
            money[t].text = start.ToString();
        }
        if (index < tasks.Count)
        {
            StopCoroutine(tasks[index]);
        }
    }

    public void UpdateDoorStatus()
    {
        for (int t = 0; t < doorStatus.Length; t++)
        {
            doorStatus[t].sprite = TrainContol.Instance.isDoorOpen ? doorOpen : doorClose;
        }

        // Labels alternate: with the door open, even-indexed labels turn yellow and odd ones
        // white, and the colours swap when it is closed.
        for (int t = 0; t < openDoor.Length; t++)
        {
            if (TrainContol.Instance.isDoorOpen)
            {
                openDoor[t].color = t % 2 == 0 ? Color.yellow : Color.white;
            } else
            {
                openDoor[t].color = t % 2 == 0 ? Color.white : Color.yellow;
            }
        }
    }

    public void UpdateLightStatus(bool on)
    {
        halo.enabled = on;
    }

    /// <summary>
    /// currentXp is a fill fraction; GameManager passes xp divided by the level cap.
    /// </summary>
    public void UpdateXpStatus(float currentXp, int lvl)
    {
        for (int t = 0; t < xpBar.Length; t++)
        {
            xpBar[t].fillAmount = currentXp;
        }
        for (int t = 0; t < lvlText.Length; t++)
        {
            lvlText[t].text = string.Format("LVL {0}",lvl);
        }
    }

    public void UpdateDurability()
    {
        for (int t = 0; t < durabilityStatus.Length; t++)
        {
            durabilityStatus[t].fillAmount = TrainStastController.Instance.status.durability / TrainStastController.Instance.stats.durability;
        }
    }

    public void UpdateTrainCounter(int count)
    {
        for (int t = 0; t < trainCounter.Length; t++)
        {
            trainCounter[t].text = count.ToString();
        }
    }

    public void UpdateMissionText(string nameGoods, string nameMission)
    {
        for (int t = 0; t < missionText.Length; t++)
        {
            missionText[t].text = string.Format("Take out {0} to {1}",nameGoods, nameMission);
        }
    }

    /// <summary>
    /// Matches screens by name. The matched screen becomes currentScreen even when it is being
    /// hidden, and the screen that was current before the call becomes prevScreen. With isOffOther,
    /// every other screen is hidden unless its isProtect is set. When no name matches, only
    /// prevScreen is reassigned, and it gets the unchanged current screen.
    /// </summary>
    public void SetScreenByName(string name, bool isOn, bool isOffOther = false)
    {
        if (currentScreen != null)
        {
            prevScreen = currentScreen;
        }

        for (int t = 0; t < screens.Count; t++)
        {
            if (name == screens[t].name)
            {
                screens[t].gameObject.SetActive(isOn);
                currentScreen = screens[t];
            } else
            {
                if(isOffOther && !screens[t].isProtect)
                {
                    screens[t].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows prevScreen and makes it current, after hiding all screens (protected ones too) when
    /// isOffOther is true. It needs prevScreen set by an earlier SetScreenByName call.
    /// </summary>
    public void SetPrevScreen(bool isOffOther)
    {
        for (int t = 0; t < screens.Count; t++)
        {
            if (isOffOther)
            {
                screens[t].gameObject.SetActive(false);
            }
            prevScreen.gameObject.SetActive(true);
            currentScreen = prevScreen;

        }
    }

    /// <summary>
    /// Turns the limit sign on; nothing in this class hides it again.
    /// </summary>
    public void UpdateSpeedLimit(int value)
    {
        speedLimitImage.gameObject.SetActive(true);
        speedLimitText.text = value.ToString();
    }
}
