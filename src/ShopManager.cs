/*
 * Runs the train shop: the serializable classes here are row types for tables read through
 * FetchBook and ReadSheet, and ShopManager merges them into the shop items. Awake loads the save
 * file and requests six sheets; each callback stores its table and sets its slot in isLoaded, and
 * when every slot is set, CheckLoad hides the loading screen and runs Init. Init applies the train
 * rows to items, builds the sign table, restores ownership and selection from PlayerPrefs, spawns
 * one train model per item and saves. Browsing then goes through ChangeCurrentItem, which updates
 * CanvasManagerShop and persists through Save.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ShopItemStats
{
    public string name;
    public float cost;
    public int isOwn;
    public int lvlNeed;

    public string idCh1;
    public string ch1Name;
    public int ch1Min;
    public int ch1Max;

    public string idCh2;
    public string ch2Name;
    public int ch2Min;
    public int ch2Max;

    public string idCh3;
    public string ch3Name;
    public int ch3Min;
    public int ch3Max;

    public string idCh4;
    public string ch4Name;
    public int ch4Min;
    public int ch4Max;

    public string idCh5;
    public string ch5Name;
    public int ch5Min;
    public int ch5Max;

    public string idCh6;
    public string ch6Name;
    public int ch6Min;
    public int ch6Max;
}

[System.Serializable]
public class ParamStats
{
    public int lvl;
    public int cost;
}

[System.Serializable]
public class ParamValues
{
    /// <summary>
    /// Rows are indexed by the Count parameter's level in InitParametrs, and carriedge gives the
    /// number of carriage slots at that level.
    /// </summary>
    public int level;
    public float speed;
    public float acceleration;
    public float breaks;
    public int carriedge;
    public int capacity;
}

[System.Serializable]
public class Sign
{
    /// <summary>
    /// SetSign turns each row's five sign values into an array; level is not copied.
    /// </summary>
    public int level;
    public int signA;
    public int signB;
    public int signC;
    public int signD;
    public int signE;
}

[System.Serializable]
public class CapacityValues
{
    public int lvl;
    public int trainCost;
    public int capacityCost;
}

[System.Serializable]
public class GoodsInfo
{
    public int goods;
    public string name;
}

public class ShopManager : MonoBehaviour
{
    SceneManager sceneManager = new SceneManager();

    private static ShopManager _instance;

    public static ShopManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ShopManager)) as ShopManager;
            }
            return _instance;
        }
    }

    public bool isUseCoach;
    public int countParametrs;
    public List<ShopTrainObj> items;
    public List<ShopParamItem> parametrs;
    public List<ShopCapacityTrain> capacityTrain;
    public List<TrainInShop> trains;
    public List<TrainLine> trainLines;
    public static int currentItemIndex;
    public static int currentSelectItemIndex;
    GameObject parent;
    public ShopCamera mainCamera;

    public ShopItemStats[] loadStats;
    public ParametrsStats[] paramStats;
    public ParamValues[] paramValues;
    public CapacityValues[] capacityStats;
    public GoodsInfo[] goods;
    public Sign[] sign;

    /// <summary>
    /// Built by SetSign in Init and handed to saver together with the raw sign rows.
    /// </summary>
    int[][] signTrueForm;

    /// <summary>
    /// Needs one slot per table, indices 0 to 5; a slot that is never set keeps CheckLoad from ever
    /// running Init.
    /// </summary>
    public bool[] isLoaded;

    public Saver saver;

    [SerializeField]
    string cloudId = string.Empty;

    [SerializeField]
    string cloudListName = string.Empty;
    [SerializeField]
    string cloudListNameParam = string.Empty;   
    [SerializeField]
    string cloudListNameCarriedge = string.Empty;
    [SerializeField]
    string cloudListNameSign = string.Empty;
    [SerializeField]
    string cloudListNameParamValues = string.Empty;
    [SerializeField]
    string cloudListNameGoods = string.Empty;

    public void Awake()
    {
        // The save file is read before any sheet is requested.
        SaveManager.Instance.LoadData();
        LoadFromGD();
    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;

        AudioManager.Instance.PlayMusic(0);

        // State 0 above plays the menu music; UpdateScore refreshes the shown train only once all
        // tables have arrived.
        CanvasManagerShop.Instance.UpdateScore();
    }

    public void LoadFromGD()
    {
        LANRIDORCloud.Init();
        // All six requests use the same cloudId and differ only in the sheet each callback reads;
        // a failed request sets no flag, so the loading screen stays.
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadTrainStats(id, success));
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadParamStats(id, success));
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadSignStats(id, success));
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadParamValues(id, success));
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadCarriedgeStats(id, success));
        LANRIDORCloud.FetchBook(cloudId, (string id, bool success) => DataLoadGoods(id, success));
    }

    public void DataLoadTrainStats(string id, bool success)
    {
        if (success)
        {
            loadStats = LANRIDORCloud.ReadSheet<ShopItemStats>(cloudId, cloudListName);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>") ;
            // Slot numbers are 0 trains, 1 parameters, 2 signs, 3 parameter values, 4 carriages
            // and 5 goods; CheckLoad runs after each, so the table that completes the set triggers
            // Init.
            isLoaded[0] = true;
            CheckLoad();
        }
    }

    public void DataLoadCarriedgeStats(string id, bool success)
    {
        if (success)
        {
            capacityStats = LANRIDORCloud.ReadSheet<CapacityValues>(cloudId, cloudListNameCarriedge);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>");
            isLoaded[4] = true;
            CheckLoad();
        }
    }

    public void DataLoadGoods(string id, bool success)
    {
        if (success)
        {
            goods = LANRIDORCloud.ReadSheet<GoodsInfo>(cloudId, cloudListNameGoods);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>");
            isLoaded[5] = true;
            CheckLoad();
        }
    }

    public void DataLoadParamStats(string id, bool success)
    {
        if (success)
        {
            paramStats = LANRIDORCloud.ReadSheet<ParametrsStats>(cloudId, cloudListNameParam);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>");
            isLoaded[1] = true;
            CheckLoad();
        }
    }

    public void DataLoadSignStats(string id, bool success)
    {
        if (success)
        {
            sign = LANRIDORCloud.ReadSheet<Sign>(cloudId, cloudListNameSign);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>");
            isLoaded[2] = true;
            CheckLoad();
        }
    }

    public void DataLoadParamValues(string id, bool success)
    {
        if (success)
        {
            paramValues = LANRIDORCloud.ReadSheet<ParamValues>(cloudId, cloudListNameParamValues);
            Debug.Log("<b><color=blue>Таблица  загружена</color></b>");
            isLoaded[3] = true;
            CheckLoad();
        }
    }

    public bool CheckLoadFromGD()
    {
        bool allLoaded = true;
        int k = 0;
        for (int i = 0; i < isLoaded.Length; i++)
        {
            // allLoaded turns false at the first missing table while k still counts every loaded
            // one for the progress bar; with four of six loaded, four bar elements are coloured
            // and the result is false.
            allLoaded &= isLoaded[i];
            if (isLoaded[i])
            {
                k++;
            }
        }

        CanvasManagerShop.Instance.UpdateBar(k);

        return allLoaded;
    }

    public void CheckLoad()
    {
        if (CheckLoadFromGD())
        {
            CanvasManagerShop.Instance.LoadingPrev.SetActive(false);
            CanvasManagerShop.Instance.mainMenu.SetActive(true);
            Init();
        }
    }

    public int[][] SetSign()
    {
        // Row i becomes result[i] = {signA, signB, signC, signD, signE}; an empty sign table gives
        // an empty array.
        int[][] result = new int[sign.Length][];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new int[5];

            result[i][0] = sign[i].signA;
            result[i][1] = sign[i].signB;
            result[i][2] = sign[i].signC;
            result[i][3] = sign[i].signD;
            result[i][4] = sign[i].signE;
        }

        return result;
    }

    public ParametrsStats InitNewParams(string id, string nameT, int minLvl, int maxLvl)
    {
        ParametrsStats newStats = new ParametrsStats();
        newStats.id = id;
        newStats.nameParam = nameT;
        newStats.minLvl = minLvl;
        newStats.maxLvlUp = maxLvl;
        return newStats;
    }

    public void UpdateParams(ShopTrainObj stats, string id, string nameT, int minLvl, int maxLvl)
    {
        // Looks the parameter up by id and falls back to its name; when neither matches, the sheet
        // column is ignored, and a match by name takes the sheet's id.
        ParametrsStats stat = stats.GetParamById(id);
        if (stat == null)
        {
            stat = stats.GetParamByName(nameT);
        }
        if (stat != null)
        {
            stat.id = id;
            stat.nameParam = nameT;
            stat.minLvl = minLvl;
            stat.maxLvlUp = maxLvl;
        }
    }

    public void Init()
    {
        if (loadStats != null)
        {
            // Rows are applied only when the sheet has at least one row per item, row i to item i;
            // with fewer rows, every item keeps its inspector values.
            if (loadStats.Length >= items.Count)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].objStats.name = loadStats[i].name;
                    items[i].objStats.cost = loadStats[i].cost;
                    items[i].objStats.lvlNeed = loadStats[i].lvlNeed;
                    // A non-zero isOwn counts as owned, but Load later replaces this with the
                    // PlayerPrefs value.
                    items[i].objStats.isOwn = System.Convert.ToBoolean(loadStats[i].isOwn);

                    if (items[i].paramStats != null && items[i].paramStats.Count > 0)
                    {
                        UpdateParams(items[i], loadStats[i].idCh1, loadStats[i].ch1Name, loadStats[i].ch1Min, loadStats[i].ch1Max);
                        UpdateParams(items[i], loadStats[i].idCh2, loadStats[i].ch2Name, loadStats[i].ch2Min, loadStats[i].ch2Max);
                        UpdateParams(items[i], loadStats[i].idCh3, loadStats[i].ch3Name, loadStats[i].ch3Min, loadStats[i].ch3Max);
                        UpdateParams(items[i], loadStats[i].idCh4, loadStats[i].ch4Name, loadStats[i].ch4Min, loadStats[i].ch4Max);
                        UpdateParams(items[i], loadStats[i].idCh5, loadStats[i].ch5Name, loadStats[i].ch5Min, loadStats[i].ch5Max);
                        UpdateParams(items[i], loadStats[i].idCh6, loadStats[i].ch6Name, loadStats[i].ch6Min, loadStats[i].ch6Max);
                    }
                    else
                    {
                        // Items without parameters get six new ones in column order, while
                        // existing ones are updated in place.
                        items[i].paramStats = new List<ParametrsStats>();
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh1, loadStats[i].ch1Name, loadStats[i].ch1Min, loadStats[i].ch1Max));
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh2, loadStats[i].ch2Name, loadStats[i].ch2Min, loadStats[i].ch2Max));
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh3, loadStats[i].ch3Name, loadStats[i].ch3Min, loadStats[i].ch3Max));
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh4, loadStats[i].ch4Name, loadStats[i].ch4Min, loadStats[i].ch4Max));
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh5, loadStats[i].ch5Name, loadStats[i].ch5Min, loadStats[i].ch5Max));
                        items[i].paramStats.Add(InitNewParams(loadStats[i].idCh6, loadStats[i].ch6Name, loadStats[i].ch6Min, loadStats[i].ch6Max));
                    }
                }

            }
        }

        signTrueForm = SetSign();
        saver.sign = signTrueForm;
        saver.signOriginal = sign;

        // Load must come before InitParametrs and ChangeCurrentItem, because it fills trains and
        // sets the indices they read.
        Load();

        InitParametrs(currentSelectItemIndex);

        // Calling with 0 refreshes the stored item without moving, and it saves through
        // ChangeShopTrain before the two explicit saves.
        ChangeCurrentItem(0);

        saver.SaveFile();
        SaveManager.Instance.SaveData();
    }

    public void Load()
    {
        // The key holds the selection written by Save, so the shop opens on the last selected
        // train.
        currentItemIndex = PlayerPrefs.GetInt("selectedItem", 0);

        if (parent == null)
        {
            parent = new GameObject("TrainsGroup");
        }

        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                // Ownership is stored as 0 or 1 under ItemOwn plus the index, defaulting to not
                // owned.
                items[i].objStats.isOwn = System.Convert.ToBoolean(PlayerPrefs.GetInt("ItemOwn" + i, 0));
                items[i].InitCapacity();
                items[i].LoadAllStats(i);
                GameObject obj = Instantiate(items[i].obj, parent.transform);
                trains.Add(obj.GetComponent<TrainInShop>());
                trains[trains.Count - 1].Init(i, items[i].GetParamById("Count").lvlUp, trainLines[i % trainLines.Count]);
            }
            // The first item counts as owned whatever PlayerPrefs holds.
            items[0].objStats.isOwn = true;
        }
        // This ownership check uses the stored value, which the loop above has read.
        if (items[currentItemIndex].objStats.isOwn)
        {
            // An unowned stored item falls back to item 0 as the selection.
            currentSelectItemIndex = currentItemIndex;
        }
        else currentSelectItemIndex = 0;
        mainCamera.transform.position = trainLines[0].trainCamera.transform.position;
        mainCamera.transform.rotation = trainLines[0].trainCamera.transform.rotation;
    }

    public void Save()
    {
        // Stores the selected item rather than the one on screen, and Load reads it back as the
        // item to show.
        PlayerPrefs.SetInt("selectedItem", currentSelectItemIndex);
        // Hands every loaded table and the selected item to saver; this method itself writes only
        // PlayerPrefs.
        saver.paramValues = paramValues;
        saver.paramStats = paramStats;
        saver.capacityStats = capacityStats;
        saver.loadStats = loadStats;
        saver.trainIndex = currentSelectItemIndex;
        saver.selectedTrain = items[currentSelectItemIndex];
        saver.goods = goods;

        if (items != null)
        {
            for (int i = 0; i < items.Count; i++)
            {
                PlayerPrefs.SetInt("ItemOwn" + i, System.Convert.ToInt32(items[i].objStats.isOwn));
            }
        }
    }

    public void ChangeCurrentItem(int i)
    {
        // The train leaving the view is sent to its line's outPoint and re-initialised before the
        // index moves.
        trains[currentItemIndex].target = trainLines[currentItemIndex % trainLines.Count].outPoint.transform;

        trains[currentItemIndex].Init();

        currentItemIndex += i;
        // The C# remainder keeps the sign, so with 5 items, stepping back from 0 gives -1 % 5 =
        // -1, corrected to 4; stepping forward from 4 gives 5 % 5 = 0.
        currentItemIndex = currentItemIndex % items.Count;
        if (currentItemIndex < 0)
        {
            currentItemIndex += items.Count;
        }
        currentItemIndex = Mathf.Abs(currentItemIndex);

        ChangeShopTrain(currentItemIndex);

        CanvasManagerShop.Instance.UpdateNameTrain(items[currentItemIndex].objStats.name);

        // Items above the player's level show their required level instead of a price.
        if (items[currentItemIndex].objStats.lvlNeed <= GameManager.lvl)
        {
            CanvasManagerShop.Instance.UpdateTrainCost(items[currentItemIndex].objStats.cost, true);
        }
        else
        {
            CanvasManagerShop.Instance.UpdateTrainCost(items[currentItemIndex].objStats.lvlNeed, false);
        }

        CanvasManagerShop.Instance.UpdatePlayBtn(items[currentItemIndex].objStats.isOwn);
    }

    public void ChangeShopTrain(int i)
    {
        InitParametrs(i);

        trains[i].gameObject.SetActive(true);
        trains[i].target = trainLines[i % trainLines.Count].target.transform;

        mainCamera.SetPosition(trainLines[i % trainLines.Count].trainCamera.transform);

        // Every change of shown item also runs Save, so browsing updates the stored selection and
        // the saver tables.
        Instance.Save();
    }


    public void InitParametrs(int index)
    {
        int j = 0;
        for (int i = 0; i < parametrs.Count; i++)
        {
            // Panel i shows parameter i, skipping People and any parameter once countParametrs are
            // shown; with countParametrs 2 and ids A, People, B, C, panels 0 and 2 show A and B
            // and the rest are hidden.
            if ((i < items[index].paramStats.Count) && 
                (items[index].paramStats[i].id != "People") && 
                (j < countParametrs))
            {
                j++;
                parametrs[i].gameObject.SetActive(true);
                parametrs[i].Init(items[index].paramStats[i]);
            }
            else
            {
                parametrs[i].gameObject.SetActive(false);
            }
        }

        items[index].InitCapacity();
        // The counter shows one less than carriedge in the paramValues row indexed by the Count
        // parameter's level.
        CanvasManagerShop.Instance.UpdateTrainCounter(paramValues[items[index].GetParamById("Count").lvlUp].carriedge - 1);

        for (int i = 0; i < capacityTrain.Count; i++)
        {
            // Slots below the current carriage count show their own Train parameter when it
            // exists; other slots below the count of row maxLvlUp - 1 show Train0 with the flag
            // set; the rest are hidden. With counts 3 and 5, slots 0 to 2, slots 3 and 4, and slot
            // 5 onward fall into these groups.
            if (i < paramValues[items[index].GetParamById("Count").lvlUp].carriedge && items[index].GetParamById("Train" + i) != null)
            {
                capacityTrain[i].gameObject.SetActive(true);
                capacityTrain[i].Init(items[index].GetParamById("Train" + i), false);
            }
            else if (i < paramValues[(items[index].GetParamById("Count").maxLvlUp - 1)].carriedge)
            {
                capacityTrain[i].gameObject.SetActive(true);
                capacityTrain[i].Init(items[index].GetParamById("Train" + 0), true);
            }
            else
            {
                capacityTrain[i].gameObject.SetActive(false);
            }
        }
    }

    public void CheckByCarriedge(string id)
    {
        if (id == "Count")
        {
            // Only the Count parameter changes the carriage count, which is set to its level plus
            // one, so level 2 gives three carriages.
            trains[currentItemIndex].countCarriedge = items[currentItemIndex].GetParamById(id).lvlUp + 1;
            trains[currentItemIndex].AddCarriedge();
        }
    }


    public void InitTrainScreen()
    {

    }

    public void BuyTrain()
    {
        // Buying needs both enough money and the required level; either shortfall opens
        // NoMoneyWindow.
        if (GameManager.money >= items[currentItemIndex].objStats.cost && items[currentItemIndex].objStats.lvlNeed <= GameManager.lvl)
        {
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", items[currentItemIndex].objStats.name);
            GameManager.money -= items[currentItemIndex].objStats.cost;
            // UpdateScore runs before ownership is set, and ChangeCurrentItem(0) afterwards
            // refreshes the buttons for the now owned and selected train.
            CanvasManagerShop.Instance.UpdateScore();
            items[currentItemIndex].objStats.isOwn = true;
            currentSelectItemIndex = currentItemIndex;
            ChangeCurrentItem(0);
            GBNHZshow.Instance.Show("buyitem");
            AudioManager.Instance.ApplySound();
        }
        else
        {
            NoMoneyWindow.Instance.OpenWindow(0);
        }
    }

    public void Select()
    {
        // Selecting makes the shown item current, so the refresh hides the select button.
        currentSelectItemIndex = currentItemIndex;
        ChangeCurrentItem(0);
    }

    public void ClickSound()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.ClickSound();
        }
    }

    public void CheatBtn()
    {
        GameManager.money += 10000;
        CanvasManagerShop.Instance.UpdateScore();
    }

    public void CheatBtnXP()
    {
        // Adds one full level's threshold, so the level rises by one with the remainder kept:
        // level 2, threshold 60 and 10 XP give level 3, threshold 80 and 10 XP.
        GameManager.xp = GameManager.xp + GameManager.currentLvlCup;
        if (GameManager.xp >= GameManager.currentLvlCup)
        {
            GameManager.xp -= GameManager.currentLvlCup;
            GameManager.lvl++;
            GameManager.currentLvlCup = 20 * (GameManager.lvl + 1);
        }

        CanvasManagerShop.Instance.UpdateXP();
    }

    public void ClearPP()
    {
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < items.Count; i++)
        {
            // Removes every parameter past the first five of each item, then reloads the first
            // scene.
            for (int j = items[i].paramStats.Count - 1; j >= 5; j--)
            {
                items[i].paramStats.RemoveAt(j);
            }
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
