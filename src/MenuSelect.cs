/*
 * Gives access to the scene's one MenuSelect, which holds the language panel and its button.
 */
using UnityEngine;

public class MenuSelect : MonoBehaviour {

    static private MenuSelect instance;

    public GameObject languagesPanel;

    public GameObject selectLanguageButton;



    static public MenuSelect Instance
    {
        get
        {
            // Looks the object up on first use and caches it, so it can be reached before its own
            // Awake runs.
            if ( instance == null )
            {
                instance = FindObjectOfType(typeof(MenuSelect)) as MenuSelect;
            }
            return MenuSelect.instance;
        }
    }
}
