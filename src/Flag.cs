/*
 * A language-choice button that outlines itself while its language is the active one and switches
 * the localization to it when selected.
 */
using UnityEngine.UI;
using UnityEngine;

public class Flag : MonoBehaviour 
{
	public Languages language;
    public Outline outline;


    void Start ()
    {

    }

    void Update ()
    {
        outline.enabled = LANRIDORLocalization.Instance.language == language;
    }


    public void SelectLanguage()
    {
        LANRIDORLocalization.Instance.ChangeLanguage(language);
    }

    /// <summary>
    /// Runs in the editor, renaming this object and its parent after the chosen language.
    /// </summary>
    void OnValidate()
    {
        name = language.ToString();
        transform.parent.name = language.ToString();
    }
}
