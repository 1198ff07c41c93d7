// Stand-in for the ad SDK's show call: logs the placement and shows no ad.
using UnityEngine;

public class GBNHZshow
{
    static GBNHZshow instance;

    public static GBNHZshow Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GBNHZshow();
            }
            return instance;
        }
    }

    /// <summary>
    /// Logs "Ads: show " + placement.
    /// </summary>
    public void Show(string placement)
    {
        Debug.Log("Ads: show " + placement);
    }
}
