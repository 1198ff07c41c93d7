/*
 * Defines a saved upgrade level and the shop row that buys capacity levels for the train currently
 * shown. ParametrsStats keeps a level bounded by minLvl and maxLvlUp and stores it in PlayerPrefs
 * for each shop item. ShopCapacityTrain.Init either greys out the row or fills the bar and runs
 * CheckMax, then CheckOwn. BuyUp charges the price from ShopManager.capacityStats at the current
 * level, saves the new level and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class ParametrsStats {
    public string id;
    public string nameParam;
    public float cost;
    public int lvlUp;
    public int maxLvlUp;
    public int minLvl;
    public Sprite sprite;

    public ParametrsStats() { }
    public ParametrsStats(string idT, string name, int lvlup, int max, int min, Sprite tempSprite) {
        id = idT;
        nameParam = name;
        lvlUp = lvlup;
        maxLvlUp = max;
        minLvl = min;
        sprite = tempSprite;
    }

    /// <summary>
    /// The key is "param" + nameParam + item index, e.g. "paramPeople2"; a key never saved yields
    /// minLvl.
    /// </summary>
    public void Load(int i) {
        lvlUp = PlayerPrefs.GetInt("param" + nameParam + i, minLvl);
    }
    /// <summary>
    /// Uses ShopManager.currentItemIndex rather than an argument, so it matches Load only while
    /// that index equals the one given to Load.
    /// </summary>
    public void Save() {

        PlayerPrefs.SetInt("param" + nameParam + ShopManager.currentItemIndex, lvlUp);

    }
}

public class ShopCapacityTrain : MonoBehaviour
{
    public Image image;
    public GameObject buyBtn;
    public Image buyBtnImage;
    public Sprite okBuy;
    public Sprite notOkBuy;
    public GameObject maxObj;
    public Text costText;
    public Text nameText;
    public SimpleBar bar;
    ParametrsStats stats;
    public Color disableColor;
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Init(ParametrsStats statsImport,bool isDisable)
    {
        if (statsImport == null)
        {
            return;
        }
        // The greyed state sets no name text and no bar levels, but still stores stats for later
        // calls.
        if (isDisable) {
            stats = statsImport;
            image.sprite = stats.sprite;
            image.color = disableColor;
            bar.gameObject.SetActive(false);
            buyBtn.SetActive(false);
            maxObj.SetActive(false);
            costText.gameObject.SetActive(false);
        }
        else
        {
            bar.gameObject.SetActive(true);
            buyBtn.SetActive(true);
            maxObj.SetActive(true);
            costText.gameObject.SetActive(true);
            stats = statsImport;
            image.sprite = stats.sprite;
            image.color = Color.white;
            bar.maxLevel = stats.maxLvlUp;
            bar.level = stats.lvlUp;
            nameText.text = stats.nameParam;
            CheckMax();
            CheckOwn();
        }
    }
    public void CheckCost()
    {
        // The price table is indexed by the current level, so capacityStats needs an entry for
        // every level below maxLvlUp.
        if (GameManager.money >= ShopManager.Instance.capacityStats[stats.lvlUp].capacityCost)
        {
            buyBtnImage.sprite = okBuy;
        }
        else
        {
            buyBtnImage.sprite = notOkBuy;
        }
    }
    public void Init()
    {
        bar.maxLevel = stats.maxLvlUp;
        bar.level = stats.lvlUp;
        CheckMax();
        CheckOwn();
    }
    /// <summary>
    /// The cost text is only written below max; at max, the old text stays while the button hides.
    /// </summary>
    public void CheckMax()
    {
        if (stats.lvlUp >= stats.maxLvlUp)
        {
            buyBtn.SetActive(false);
            maxObj.SetActive(true);
        }
        else
        {
            costText.text = ShopManager.Instance.capacityStats[stats.lvlUp].capacityCost.ToString();
            buyBtn.SetActive(true);
            maxObj.SetActive(false);
            CheckCost();
        }
    }
    /// <summary>
    /// Runs after CheckMax in Init; an owned train's button then follows CheckMax again.
    /// </summary>
    public void CheckOwn()
    {
        if (ShopManager.Instance.items[ShopManager.currentItemIndex].objStats.isOwn)
        {
            buyBtn.SetActive(true);
            CheckMax();
        }
        else
        {
            // An unowned train hides the button but leaves maxObj as CheckMax set it.
            buyBtn.SetActive(false);
        }
    }
    public void BuyUp()
    {
        if (GameManager.money >= ShopManager.Instance.capacityStats[stats.lvlUp].capacityCost)
        {

            // The price is read at the old level before lvlUp++, and Save runs after the
            // increment, so the stored value is the new level.
            GameManager.money -= ShopManager.Instance.capacityStats[stats.lvlUp].capacityCost;
            CanvasManagerShop.Instance.UpdateScore();
            stats.lvlUp++;
            stats.Save();
            ShopManager.Instance.CheckByCarriedge(stats.id);
            Init();
            AudioManager.Instance.ApplySound();
            GBNHZshow.Instance.Show("buyupgrade");
        }
        else
        {
            NoMoneyWindow.Instance.OpenWindow(0);
        }
    }
}
