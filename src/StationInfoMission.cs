/*
 * Serializable mission data for a station: name, goods, carriage count and gold and XP rewards;
 * GetIntList returns each goods entry's costsMulti in list order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StationInfoMission
{
    public string name;
    public List<Goods> goods;
    public int carriedgeCount;
    public int rewardGold;
    public int rewardXp;

    public List<int> GetIntList()
    {
        List<int> list = new List<int>();

        for (int i = 0; i < goods.Count; i++)
        {
            list.Add(goods[i].costsMulti);
        }

        return list;
    }
}
