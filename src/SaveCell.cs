/*
 * Serializable save record grouping parameter, sign, shop, capacity and stat arrays with a
 * language list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveCell
{
    public ParamValues[] paramValues;
    public Sign[] signOriginal;
    public ShopItemStats[] loadStats;
    public CapacityValues[] capacityStats;
    public ParametrsStats[] paramStats;

    public List<string> languages;
}
