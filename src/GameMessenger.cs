using System;
using System.Collections.Generic;

/// <summary>
/// Passes game messages from the objects that raise them to the managers that listen for them.
/// A listener takes the message's int value or nothing; a message sent without a value counts as 1.
/// </summary>
public static class GameMessenger
{
    private static Dictionary<GameMessageType, List<Delegate>> _listeners = new Dictionary<GameMessageType, List<Delegate>>();

    public static void AddListener(GameMessageType pType, Action pHandler)
    {
        add(pType, pHandler);
    }

    public static void AddListener(GameMessageType pType, Action<int> pHandler)
    {
        add(pType, pHandler);
    }

    public static void RemoveListener(GameMessageType pType, Action pHandler)
    {
        remove(pType, pHandler);
    }

    public static void RemoveListener(GameMessageType pType, Action<int> pHandler)
    {
        remove(pType, pHandler);
    }

    public static void Broadcast(GameMessageType pType)
    {
        Broadcast(pType, 1);
    }

    public static void Broadcast(GameMessageType pType, int pValue)
    {
        List<Delegate> list;
        if (!_listeners.TryGetValue(pType, out list))
            return;
        // A copy, so a handler may add or remove listeners while the message goes round.
        foreach (Delegate handler in list.ToArray())
        {
            Action<int> withValue = handler as Action<int>;
            if (withValue != null)
                withValue(pValue);
            else
                ((Action)handler)();
        }
    }

    private static void add(GameMessageType pType, Delegate pHandler)
    {
        List<Delegate> list;
        if (!_listeners.TryGetValue(pType, out list))
        {
            list = new List<Delegate>();
            _listeners[pType] = list;
        }
        list.Add(pHandler);
    }

    private static void remove(GameMessageType pType, Delegate pHandler)
    {
        List<Delegate> list;
        if (_listeners.TryGetValue(pType, out list))
            list.Remove(pHandler);
    }
}
