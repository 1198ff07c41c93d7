/*
 * Popup that shows a price. OpenWindow stores the price, shows the panel, plays an attached
 * Animation if one exists and writes the price text; CloseWindow hides the panel. The opened flag
 * tracks which of these ran last.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NoMoneyWindow : MonoBehaviour
{
    private static NoMoneyWindow _instance;
    public bool opened;
    [HeaderAttribute("References")]
    public GameObject panel;
    public Text priceText;
    public int priceValue;

    /// <summary>
    /// Found on first access and cached, then searched again if the cached object is destroyed; it
    /// returns null when no NoMoneyWindow exists in the scene.
    /// </summary>
    public static NoMoneyWindow Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<NoMoneyWindow>();

            return _instance;
        }
    }

    public void AfterWatchADS()
    {
        this.CloseWindow();
    }

    public void OpenWindow(int price)
    {
        this.OpenWindow(null, price);
    }

    public void OpenWindow(UnityAction after, int price)
    {
        this.opened = true;
        this.priceValue = price;
        this.panel.SetActive(true);
        if (this.GetComponent<Animation>())
            this.GetComponent<Animation>().Play();
        if (this.priceText != null)
            this.priceText.text = price.ToString();
    }

    public void CloseWindow()
    {
        this.opened = false;
        this.panel.SetActive(false);
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
    }
}
