/*
 * Component holding a screen name and an isProtect flag.
 */
using UnityEngine;

[System.Serializable]
public class ScreenUI : MonoBehaviour
{
    public string name;
    public bool isProtect;
}
