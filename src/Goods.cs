/*
 * Serializable record holding a name and an integer costsMulti value.
 */
using UnityEngine;

[System.Serializable]
public class Goods
{
    public string name;
    public int costsMulti;
}
