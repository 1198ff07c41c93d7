/*
 * Builds a shop row for one general train parameter, priced from ShopManager.paramStats by current
 * level. Init binds a ParametrsStats, fills the bar and name, and lets CheckOwn decide whether
 * CheckMax shows a price, the buy button or the max marker. BuyUp charges, raises and saves the
 * level, logs an analytics event, and redraws through the argument-less Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopParamItem : MonoBehaviour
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
    public void Init(ParametrsStats statsImport)
    {
        stats = statsImport;
        image.sprite = stats.sprite;

        bar.maxLevel = stats.maxLvlUp;
        bar.level = stats.lvlUp;

        // If the text has a localizer component, nameParam goes to it as the key and the shown
        // text comes from it; otherwise the raw name is shown.
        if (nameText.GetComponent<LANRIDORTextLocalizator>()) {
            nameText.GetComponent<LANRIDORTextLocalizator>().TextKey = stats.nameParam;
        } else {
            nameText.text = stats.nameParam;
        }
       
        CheckOwn();

    }
    /// <summary>
    /// Redraws an already bound row; it needs Init(statsImport) to have run first, since stats
    /// starts out null.
    /// </summary>
    public void Init()
    {
        bar.maxLevel = stats.maxLvlUp;
        bar.level = stats.lvlUp;
        CheckOwn();
    }
    public void CheckCost()
    {
        if (GameManager.money >= ShopManager.Instance.paramStats[stats.lvlUp].cost)
        {
            buyBtnImage.sprite = okBuy;
        }
        else
        {
            buyBtnImage.sprite = notOkBuy;
        }
    }
    public void CheckMax()
    {
        if (stats.lvlUp >= stats.maxLvlUp)
        {
            buyBtn.SetActive(false);
            maxObj.SetActive(true);
        }
        else
        {
            costText.text = ShopManager.Instance.paramStats[stats.lvlUp].cost.ToString();
            buyBtn.SetActive(true);
            maxObj.SetActive(false);
            CheckCost();
        }
    }
    public void CheckOwn()
    {
        if (ShopManager.Instance.items[ShopManager.currentItemIndex].objStats.isOwn)
        {
            buyBtn.SetActive(true);
            CheckMax();
        }
        else
        {
            // Unowned trains hide both the buy button and the max marker, so neither a price nor a
            // max state shows.
            buyBtn.SetActive(false);
            maxObj.SetActive(false);
            
        }
    }
    public void BuyUp()
    {
        if (GameManager.money >= ShopManager.Instance.paramStats[stats.lvlUp].cost)
        {

            GameManager.money -= ShopManager.Instance.paramStats[stats.lvlUp].cost;
            stats.lvlUp++;
            // Logged after the increment, so the event carries the new level.
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade",stats.nameParam,stats.lvlUp.ToString());
            stats.Save();
            ShopManager.Instance.CheckByCarriedge(stats.id);
            Init();
            CanvasManagerShop.Instance.UpdateScore();
            GBNHZshow.Instance.Show("buyupgrade");
            AudioManager.Instance.ApplySound();
        }
        else
        {
            NoMoneyWindow.Instance.OpenWindow(0);
        }
    }
}
