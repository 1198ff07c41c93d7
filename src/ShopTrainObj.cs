/*
 * Holds one shop train's object, stats and upgradeable parameters, which can be looked up by
 * nameParam or by id. InitCapacity builds trainCapacity with one entry per level of the "Count"
 * parameter. For each entry it makes sure a matching "Train" + i parameter exists that shares the
 * "People" limits and sprite. LoadAllStats and LoadCapacity read PlayerPrefs for the item index in
 * use.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;
using UnityEngine.UI;

[System.Serializable]
public class ShopTrainObj : MonoBehaviour
{
    public GameObject obj;
    [SerializeField]
    public TrainShopItem objStats;
    [SerializeField]
    public List<ParametrsStats> paramStats;
    public List<int> trainCapacity;
    public ParametrsStats GetParamByName(string name)
    {
        foreach (var item in paramStats)
        {
            if (name == item.nameParam)
            {
                return item;
            }
        }
        // Both lookups return null when nothing matches, so InitCapacity needs parameters with ids
        // "Count" and "People".
        return null;
    }
    public ParametrsStats GetParamById(string name)
    {
        foreach (var item in paramStats)
        {
            if (name == item.id)
            {
                return item;
            }
        }
        return null;
    }
    public void LoadAllStats(int index)
    {
        for (int i = 0; i < paramStats.Count; i++)
        {
            paramStats[i].Load(index);
        }
    }

    public void InitCapacity()
    {
        trainCapacity = new List<int>();
        for (int i = 0; i < GetParamById("Count").lvlUp; i++)
        {
            trainCapacity.Add(LoadCapacity(i));
            if (GetParamById("Train" + i) == null)
            {
                // New per-carriage parameters start at the saved capacity. Because nameParam is
                // "Train" + i, ParametrsStats.Save writes the same "paramTrain" + i + item index
                // key that LoadCapacity reads.
                paramStats.Add(new ParametrsStats("Train" + i, "Train" + i, LoadCapacity(i), GetParamById("People").maxLvlUp, GetParamById("People").minLvl, GetParamById("People").sprite));
            }
            else
            {
                GetParamById("Train" + i).sprite = GetParamById("People").sprite;
            }
        }
    }
    public int LoadCapacity(int i)
    {
        // Missing keys default to the minLvl of the parameter whose nameParam is "People".
        return PlayerPrefs.GetInt("paramTrain" + i + ShopManager.currentItemIndex, GetParamByName("People").minLvl);
    }
    public void SaveCapacity(int i)
    {
        // Writes under the key LoadCapacity reads.
        PlayerPrefs.SetInt("paramTrain" + i + ShopManager.currentItemIndex, trainCapacity[i]);
    }
}
