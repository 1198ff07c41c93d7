/*
 * Applies a shared font size, colour, shadow and outline to a UI Text from the scene's
 * TextStylesBase. The style is picked by the TextStyleType value. Runs in edit mode too, so styles
 * show in the editor.
 */
using UnityEngine.UI;
using UnityEngine;

[ExecuteInEditMode]
public class TextStyle : MonoBehaviour 
{
    public TextStyleType type;
    public bool isTest;

    private Text text;
    private Shadow shadow;
    private Outline outline;

    TextStylesBase styleBase;
    TStyle style;

    /// <summary>
    /// Style is applied once in Awake. After that, changes to the base only show if isTest is set.
    /// </summary>
    void Awake()
    {
        text = GetComponent<Text>();
        styleBase = FindObjectOfType<TextStylesBase>();

        ApplyParams();
    }


    void ApplyParams()
    {
        // With no TextStylesBase in the scene, the Text keeps its own settings.
        if (styleBase == null) 
        {
            return;
        }

        // The enum value is used as an array index, so styles must be listed in enum order. For
        // example, a type with value 2 reads styles[2].
        style = styleBase.styles[(int)type];

        text.fontSize = style.textSize;
        text.color = style.textColor;

        shadow = GetComponent<Shadow>();

        // A Shadow is added or removed to match the style, so toggling useShadow updates the
        // component.
        if (style.useShadow)
        {
            if (shadow == null)
            {
                shadow = gameObject.AddComponent<Shadow>();
            }

            shadow.effectColor = style.shadowColor;
            shadow.effectDistance = style.shadowOffset;
        }
        else
        {
            if (shadow != null)
            {
                // DestroyImmediate is used because Destroy is not allowed in edit mode, where this
                // component also runs.
                DestroyImmediate(shadow);
            }   

        }


        outline = GetComponent<Outline>();

        // Outline follows the same add, update or remove logic as the shadow.
        if (style.useOutline)
        {
            if (outline == null)
            {
                outline = gameObject.AddComponent<Outline>();
            }

            outline.effectColor = style.outlineColor;
            outline.effectDistance = style.outlineOffset;
        }
        else
        {
            if (outline != null)
            {
                DestroyImmediate(outline);
            }
        }
    }



    void Update()
    {
        // isTest reapplies the style every frame, so edits to the base show live.
        if (isTest)
        {
            ApplyParams();
        }
    }
}
