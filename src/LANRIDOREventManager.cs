using System;
using System.Collections.Generic;

/// <summary>
/// Listener lists by event.
/// </summary>
public static class LANRIDOREventManager
{
    static Dictionary<LANRIDOREvent, List<Action>> listeners = new Dictionary<LANRIDOREvent, List<Action>>();

    public static void AddEventListener(LANRIDOREvent eventType, Action listener)
    {
        if (!listeners.ContainsKey(eventType))
        {
            listeners[eventType] = new List<Action>();
        }
        listeners[eventType].Add(listener);
    }

    public static void RemoveEventListener(LANRIDOREvent eventType, Action listener)
    {
        if (listeners.ContainsKey(eventType))
        {
            listeners[eventType].Remove(listener);
        }
    }

    /// <summary>
    /// Calls a copy of the list, so listeners may add or remove themselves while it runs.
    /// </summary>
    public static void DispatchEvent(LANRIDOREvent eventType)
    {
        if (listeners.ContainsKey(eventType))
        {
            foreach (Action listener in listeners[eventType].ToArray())
            {
                listener();
            }
        }
    }
}
