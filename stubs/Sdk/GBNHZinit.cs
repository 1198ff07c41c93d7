// Stand-in for the ad SDK's start-up: no ads ever load, so each listener hears false on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GBNHZinit
{
    static readonly List<Action<bool>> pending = new List<Action<bool>>();

    /// <summary>
    /// The listener is answered false on the next frame, unless it is removed before then.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (listener == null)
        {
            return;
        }
        pending.Add(listener);
        EngineHost.NextFrame(() =>
        {
            if (pending.Remove(listener))
            {
                listener(false);
            }
        });
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        pending.Remove(listener);
    }
}
