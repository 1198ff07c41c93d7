/*
 * Spawns short-lived reward popups as children of this group. One kind shows a text, localised by
 * key when the localisation has an entry for it; the other shows money, XP and durability amounts.
 * Each popup destroys itself after lifeTime seconds, or at once when given empty text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoGroup : MonoBehaviour
{
    static InfoGroup _instance;
    public static InfoGroup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<InfoGroup>();
            }
            return _instance;
        }
    }

    public InfoObject infoPrefab;
    public InfoObjectMoney infoPrefabMoney;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SpawnInfo(string value)
    {
        // The scale is set to one after spawning, so each popup shows at unit scale under this
        // group.
        InfoObject go = Instantiate(infoPrefab, transform);
        go.Init(value);
        go.transform.localScale = Vector3.one;
    }

    public void SpawnInfo(string value, string key)
    {
        InfoObject go = Instantiate(infoPrefab, transform);
        go.Init(value, key);
        go.transform.localScale = Vector3.one;
    }

    public void SpawnInfo(int money, int xp, int durability)
    {
        InfoObjectMoney go = Instantiate(infoPrefabMoney, transform);
        go.Init(money, xp, durability);
        go.transform.localScale = Vector3.one;
    }
}

public class InfoObject : MonoBehaviour
{
    public Text textInfo;
    public float lifeTime;
    private float timer;

    LANRIDORTextLocalizator txtLocal;

    public virtual void Start()
    {

    }

    /// <summary>
    /// Counts scaled time, so popups stop ageing while timeScale is 0.
    /// </summary>
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > lifeTime)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Empty text destroys the popup at once.
    /// </summary>
    public void Init(string text)
    {
        if (text == string.Empty)
        {
            Destroy(gameObject);
        } else
        {
            textInfo.text = text;
        }
    }

    /// <summary>
    /// When the text has a localiser component and the localisation returns text for key, the key
    /// goes to the localiser; otherwise the given text is shown as is.
    /// </summary>
    public void Init(string text, string key)
    {
        if (text == string.Empty)
        {
            Destroy(gameObject);
        } else
        {
            txtLocal = textInfo.GetComponent<LANRIDORTextLocalizator>();

            if((key != null) &&(txtLocal != null) && LANRIDORLocalization.Instance.GetText(key,0) != string.Empty)
            {
                txtLocal.TextKey = key;
            } else
            {
                textInfo.text = text;
            }
            
        }
    }
}

public class InfoObjectMoney : InfoObject
{
    public Text moneyText;
    public Text xpText;
    public Text durabilityText;


    public override void Start()
    {
        
    }

    /// <summary>
    /// Each zero amount hides its label, so a reward that gives only XP shows just the XP line.
    /// </summary>
    public void Init(int money, int xp, int durability)
    {
        if(money == 0)
        {
            moneyText.gameObject.SetActive(false);
        } else
        {
            moneyText.gameObject.SetActive(true);
            moneyText.text = money.ToString();
        }
        if (xp == 0)
        {
            xpText.gameObject.SetActive(false);
        }
        else
        {
            xpText.gameObject.SetActive(true);
            xpText.text = xp.ToString();
        }
        if (durability == 0)
        {
            durabilityText.gameObject.SetActive(false);
        }
        else
        {
            durabilityText.gameObject.SetActive(true);
            durabilityText.text = durability.ToString();
        }
    }
}
