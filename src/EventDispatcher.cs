/*
 * Keeps one combined delegate per event name in a shared table. Add and Remove change it under a
 * lock; TriggerEvent reads it under the same lock, then invokes it outside, cast to the Action
 * shape that matches its arguments.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局事件分发
/// Events by name with up to two typed arguments. Listeners run on the thread that triggers, so
/// socket threads may trigger too.
/// </summary>
public static class EventDispatcher
{
    private static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddEventListener(string eventType, Action handler)
    {
        Add(eventType, handler);
    }

    public static void AddEventListener<T>(string eventType, Action<T> handler)
    {
        Add(eventType, handler);
    }

    public static void AddEventListener<T, U>(string eventType, Action<T, U> handler)
    {
        Add(eventType, handler);
    }

    public static void RemoveEventListener(string eventType, Action handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveEventListener<T>(string eventType, Action<T> handler)
    {
        Remove(eventType, handler);
    }

    private static void Remove(string eventType, Delegate handler)
    {
        lock (eventTable)
        {
            Delegate d;
            if (eventTable.TryGetValue(eventType, out d))
            {
                // Delegate.Remove drops the last matching occurrence; a handler never added leaves
                // the list unchanged.
                d = Delegate.Remove(d, handler);
                // An empty list removes the key, so the next Add may use any delegate type.
                if (d == null) eventTable.Remove(eventType);
                else eventTable[eventType] = d;
            }
        }
    }

    public static void TriggerEvent(string eventType)
    {
        // Triggering with argument types other than the listeners' makes the cast yield null, and
        // nothing runs.
        Action a = Get(eventType) as Action;
        // Invoked outside the lock, so listeners may add or remove listeners; delegates are
        // immutable, so those changes apply from the next trigger.
        if (a != null) a();
    }

    public static void TriggerEvent<T>(string eventType, T arg1)
    {
        Action<T> a = Get(eventType) as Action<T>;
        if (a != null) a(arg1);
    }

    public static void TriggerEvent<T, U>(string eventType, T arg1, U arg2)
    {
        Action<T, U> a = Get(eventType) as Action<T, U>;
        if (a != null) a(arg1, arg2);
    }

    private static void Add(string eventType, Delegate handler)
    {
        lock (eventTable)
        {
            Delegate d;
            eventTable.TryGetValue(eventType, out d);
            // All listeners of one name share one Action shape: Action<int> cannot join
            // Action<string>, and this names the event in the error.
            if (d != null && d.GetType() != handler.GetType())
            {
                throw new ArgumentException("event " + eventType + " has listeners of " + d.GetType() + ", not " + handler.GetType());
            }
            eventTable[eventType] = Delegate.Combine(d, handler);
        }
    }

    private static Delegate Get(string eventType)
    {
        lock (eventTable)
        {
            Delegate d;
            eventTable.TryGetValue(eventType, out d);
            return d;
        }
    }
}
