/*
 * Name and value pair; GetValue returns value only when the given name matches, otherwise an empty
 * string.
 */
using UnityEngine;

[System.Serializable]
public class TextInfo
{
    [SerializeField]
    public string name;
    public string value;

    public string GetValue(string nameT)
    {
        if (nameT == name)
        {
            return value;
        }

        return string.Empty;
    }
}
