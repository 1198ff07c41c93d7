/*
 * Drives the shop screen's text, bars and buttons from the static money, XP and level values and
 * from ShopManager's current and selected items. ShopManager calls these update methods after
 * loading and on each item change. UpdateScore calls back into ShopManager to refresh the shown
 * item once all tables are loaded. Start animates the loading bar, one element every half second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CanvasManagerShop : MonoBehaviour
{
    private static CanvasManagerShop _instance;

    public static CanvasManagerShop Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CanvasManagerShop)) as CanvasManagerShop;
            }
            return _instance;
        }
    }

    public Text nameTrain;
    public Text[] scoreText;
    public Text[] xpText;
    public Image xpBar;
    public Text trainCost;
    public Text trainLvl;
    public Image btnBuy;
    public Image btnSelect;
    public GameObject btnNext;
    public GameObject btnTrain;
    public GameObject btnCoach;
    public GameObject screenTrain;
    public GameObject screenCoach;
    public List<Image> barsElement;
    public GameObject LoadingPrev;
    public Color activeColor;
    public GameObject mainMenu;
    public GameObject shopMenu;
    public bool isLoading = false;
    public GameObject[] cheatBtns;
    public Sprite canBuy;
    public Sprite canNotBuy;
	public Text trainCounter;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(UpdateBarNum(0));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateCheatBtns()
    {
        for (int i = 0; i < cheatBtns.Length; i++)
        {
            cheatBtns[i].SetActive(false);
        }
    }

    public void UpdateBar(int k)
    {
        // Colours the first k elements, capped at the list's length; elements are never reset, so
        // a smaller k leaves earlier colours in place.
        for (int i = 0; i < k; i++)
        {
            if (i < barsElement.Count)
                barsElement[i].color = activeColor;
        }
    }

    private IEnumerator UpdateBarNum(int k)
    {
        // Requires a non-empty barsElement; with six elements, the last turns active after 2.5
        // seconds of chained coroutines.
        barsElement[k].color = activeColor;
        yield return new WaitForSeconds(0.5f);

        if (k + 1 >= barsElement.Count)
        {
            // StopAllCoroutines ends every coroutine on this component, not just this chain.
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(UpdateBarNum(k + 1));
        }
    }

    public void UpdateScore()
    {
        foreach (Text s in scoreText)
        {
            s.text = GameManager.money.ToString();
        }

        // ChangeCurrentItem(0) refreshes the shown train without moving, and it also saves through
        // ShopManager.Save.
        if (ShopManager.Instance.CheckLoadFromGD())
        {
            ShopManager.Instance.ChangeCurrentItem(0);
        }

        Instance.UpdateXP();
    }

    public void UpdateXP()
    {
        // The bar fill is XP as a fraction of the current level's threshold, and Image.fillAmount
        // keeps it between 0 and 1.
        UpdateXpStatus(GameManager.xp / GameManager.currentLvlCup, GameManager.lvl);
    }

    public void UpdateXpStatus(float currentXp, int lvl)
    {
        xpBar.fillAmount = currentXp;

        foreach (Text s in xpText)
        {
            s.text = string.Format("LEVEL {0}", lvl);
        }
    }

    /// <summary>
    /// value is the cost when isLvlOk is true and the required level otherwise; for example,
    /// lvlNeed 5 at level 3 shows "Requires lvl 5".
    /// </summary>
    public void UpdateTrainCost(float value, bool isLvlOk)
    {
        if (isLvlOk)
        {
            trainCost.text = value.ToString();
            trainCost.gameObject.SetActive(true);
            trainLvl.gameObject.SetActive(false);

            // The buy sprite compares money with the current ShopManager item's cost rather than
            // with value.
            if (GameManager.money >= ShopManager.Instance.items[ShopManager.currentItemIndex].objStats.cost)
            {
                btnBuy.sprite = canBuy;
            }
            else
            {
                btnBuy.sprite = canNotBuy;
            }
        }
        else
        {
            trainLvl.text = "Requires lvl " + value;
            trainCost.gameObject.SetActive(false);
            trainLvl.gameObject.SetActive(true);
            btnBuy.sprite = canNotBuy;
        }
    }

    public void UpdateNameTrain(string nameT)
    {
        nameTrain.text = nameT;
    }

	public void UpdateTrainCounter(int count){
		trainCounter.text = (count).ToString();
	}

    public void UpdatePlayBtn(bool isOn)
    {
        btnNext.SetActive(true);
        btnBuy.gameObject.SetActive(!isOn);
        // isOn is the item's ownership: buy shows only for unowned items, and select only for
        // owned items that are not already the selected one.
        btnSelect.gameObject.SetActive((ShopManager.currentItemIndex == ShopManager.currentSelectItemIndex) ? false : isOn);
        if (ShopManager.Instance.isUseCoach)
        {
            if (btnTrain != null)
            {
                btnTrain.SetActive(isOn);
            }
            // With the coach screen open, an owned item keeps it, while an unowned one switches to
            // the train screen and hides the coach button.
            if (screenCoach.activeSelf)
            {
                screenCoach.SetActive(isOn);
                screenTrain.SetActive(!isOn);
                btnCoach.SetActive(isOn);
                if (btnTrain != null)
                {
                    btnTrain.SetActive(isOn);
                }
            }
            else btnCoach.SetActive(false);
        }
    }
}
