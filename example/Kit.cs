/*
 * Creation helpers called by the scene builders. Obj, Hidden and Add make GameObjects and
 * components, optionally parented. Set writes a field by reflection. Label and Picture make UI
 * elements with a text style, an optional localization key and a placeholder sprite. Sound
 * attaches a named clip, Trigger adds a sphere trigger and Styles fills the text style table. Each
 * helper returns what it built so callers can go on wiring fields.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders the scenes use to make objects in code, as the editor and the Inspector would.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            // With worldPositionStays false the child keeps its default local transform, so it
            // lands on the parent's origin.
            obj.transform.SetParent(parent, false);
        }
        return obj;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 position)
    {
        GameObject obj = Obj(name, parent);
        // Set after parenting, so position is always a world coordinate, whatever the parent.
        obj.transform.position = position;
        return obj;
    }

    public static GameObject Hidden(string name, Transform parent)
    {
        GameObject obj = Obj(name, parent);
        // An inactive object also makes its children inactive in the hierarchy, and Commands.Find
        // skips such objects.
        obj.SetActive(false);
        return obj;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// What the Inspector does for a private [SerializeField] field.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // Searches public and non-public instance fields; private fields declared on a base class
        // are not found this way.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static Text Label(string name, Transform parent, string text = "", string key = null, TextStyleType style = TextStyleType.Text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        // Every label gets a TextStyle, but only one given a key also gets a localizator.
        label.gameObject.AddComponent<TextStyle>().type = style;
        if (key != null)
        {
            Set(label.gameObject.AddComponent<LANRIDORTextLocalizator>(), "textKey", key);
        }
        return label;
    }

    public static Image Picture(string name, Transform parent, bool filled = false)
    {
        Image image = Add<Image>(name, parent);
        // The sprite carries the image's own name.
        image.sprite = Art(name);
        if (filled)
        {
            // Filled images are the ones the "show" command reports with fillAmount.
            image.type = Image.Type.Filled;
        }
        return image;
    }

    /// <summary>
    /// Blank placeholder art.
    /// </summary>
    public static Sprite Art(string name)
    {
        Sprite sprite = new Sprite();
        sprite.name = name;
        return sprite;
    }

    public static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    public static AudioSource Sound(string name, Transform parent)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.clip = Clip(name);
        return source;
    }

    public static SphereCollider Trigger(GameObject obj, float radius)
    {
        SphereCollider collider = obj.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        collider.radius = radius;
        return collider;
    }

    public static TextStylesBase Styles()
    {
        TextStylesBase styles = Add<TextStylesBase>("TextStylesBase");
        // One style per enum value, in value order.
        System.Array types = System.Enum.GetValues(typeof(TextStyleType));
        styles.styles = new TStyle[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            styles.styles[i] = new TStyle();
            styles.styles[i].type = (TextStyleType)types.GetValue(i);
            styles.styles[i].textColor = Color.white;
            // Sizes fall by 4 per entry: 40, 36, 32 and so on.
            styles.styles[i].textSize = 40 - 4 * i;
            styles.styles[i].shadowOffset = new Vector2(1, -1);
            styles.styles[i].outlineOffset = new Vector2(1, 1);
            // Only the first two styles use an outline.
            styles.styles[i].useOutline = i < 2;
        }
        return styles;
    }
}
