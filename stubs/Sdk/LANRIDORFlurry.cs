// Stand-in for the analytics SDK (Flurry): logs each event with its values and sends nothing.
using UnityEngine;

public class LANRIDORFlurry
{
    static LANRIDORFlurry instance;

    public static LANRIDORFlurry Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LANRIDORFlurry();
            }
            return instance;
        }
    }

    /// <summary>
    /// Logs "Analytics: " + eventName.
    /// </summary>
    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics: " + eventName);
    }

    /// <summary>
    /// Logs "Analytics: " + eventName + " | " + value.
    /// </summary>
    public void pSetEventKeyVal(string eventName, string value)
    {
        Debug.Log("Analytics: " + eventName + " | " + value);
    }

    /// <summary>
    /// Logs "Analytics: " + eventName + " | " + key + " = " + value.
    /// </summary>
    public void pSetEventNameKeyVal(string eventName, string key, string value)
    {
        Debug.Log("Analytics: " + eventName + " | " + key + " = " + value);
    }
}
