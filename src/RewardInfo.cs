/*
 * Named reward amounts; GetReward returns this entry on an exact name match, otherwise null.
 */
using UnityEngine;

[System.Serializable]
public class RewardInfo
{
    [SerializeField]
    public string name;
    public float valueMoney;
    public float valueXp;
    public float valueDurability;

    public RewardInfo GetReward(string nameT)
    {
        if (nameT == name)
        {
            return this;
        }

        return null;
    }
}
