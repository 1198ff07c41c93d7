/*
 * Fills a Text, or a TextMesh if there is no Text, with the localized string for textKey, and
 * refreshes whenever the UPDATE_GUI event fires.
 */
using UnityEngine.UI;
using UnityEngine;

public class LANRIDORTextLocalizator : MonoBehaviour 
{
    [SerializeField]
    string textKey;
    Text text;
    TextMesh textMesh;

    public string TextKey {
        get 
        {
            return textKey;
        }
        // Setting the key in code redraws the text at once.
        set 
        {
            textKey = value;
            Refresh();
        }
    }

    // Use this for initialization
    void Start () {
        Refresh();
    }


    public void Refresh()
    {
        // Does nothing until the key is set and the localization singleton exists.
        if (textKey != string.Empty && LANRIDORLocalization.Instance != null )
        {
            text = GetComponent<Text>();


            // An empty result leaves the current text unchanged rather than blanking it.
            string constText = LANRIDORLocalization.Instance.GetText(textKey, 0);


            if (constText != string.Empty)
            {

                // Falls back to TextMesh only when no UI Text is present.
                if (text == null)
                {
                    textMesh = GetComponent<TextMesh>();
                    textMesh.text = constText;
                }
                else
                {
                    text.text = constText;
                }
            }
            
            
            

        }
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps hidden objects off the event list;
    /// the refresh picks up any language change made while disabled.
    /// </summary>
    void OnEnable()
    {
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
        Refresh();
    }

    void OnDisable()
    {
        LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
    }
}
