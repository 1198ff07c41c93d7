/*
 * Holds the list of text styles that TextStyle components read by index.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class TStyle
{
    /// <summary>
    /// The array index decides which style is used, not this field.
    /// </summary>
    public TextStyleType type;

    public Color textColor;
    public int textSize;

    public bool useShadow = true;
    public Color shadowColor = Color.grey;
    public Vector2 shadowOffset;

    public bool useOutline = true;
    public Color outlineColor = Color.grey;
    public Vector2 outlineOffset;
}

public class TextStylesBase : MonoBehaviour 
{
    /// <summary>
    /// Order must match the TextStyleType values, because TextStyle indexes this array by the enum
    /// cast to int.
    /// </summary>
    public TStyle[] styles;
}
