/*
 * Holds one multicast delegate per event name in a static dictionary shared by all callers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Broadcasts parameterless events by name to every listener added for that name.
/// </summary>
public static class Messenger
{
    private static readonly Dictionary<string, Action> m_events = new Dictionary<string, Action>();

    public static void AddListener(string eventName, Action listener)
    {
        Action listeners;
        m_events.TryGetValue(eventName, out listeners);
        // For a new name TryGetValue leaves listeners null, and null plus a delegate is that
        // delegate.
        m_events[eventName] = listeners + listener;
    }

    public static void RemoveListener(string eventName, Action listener)
    {
        Action listeners;
        if (m_events.TryGetValue(eventName, out listeners))
        {
            // Removing the last listener stores null, which DispatchEvent skips.
            m_events[eventName] = listeners - listener;
        }
    }

    public static void DispatchEvent(string eventName)
    {
        Action listeners;
        if (m_events.TryGetValue(eventName, out listeners) && listeners != null)
        {
            listeners();
        }
    }
}
