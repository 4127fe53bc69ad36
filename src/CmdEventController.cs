/*
 * Stores combined handlers per integer command id in two maps, one kept until removed and one
 * cleared after a trigger. TriggerCmd runs the kept handlers first, then the once handlers, and
 * then removes that command's whole once entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CmdEventController
{
    private Dictionary<int, Delegate> cmdToActions;
    private Dictionary<int, Delegate> cmdToOnceActions;

    public CmdEventController()
    {
        cmdToActions = new Dictionary<int, Delegate>();
        cmdToOnceActions = new Dictionary<int, Delegate>();
    }

    public void AddCmdEventListener(int eventType, Action handler, Boolean isOnce = false)
    {
        if (isOnce) { AddEventListener(cmdToOnceActions, eventType, handler); }
        else { AddEventListener(cmdToActions, eventType, handler); }
    }

    void AddEventListener(Dictionary<int, Delegate> dict, int eventType, Action handler)
    {
        if (!dict.ContainsKey(eventType))
        {
            dict.Add(eventType, null);
        }

        // Delegate.Combine with a null current value returns the handler itself, and adding the
        // same handler twice makes it run twice.
        dict[eventType] = (Action)Delegate.Combine(dict[eventType], handler);
    }

    public void RemoveCmdEventListener(int eventType, Action handler)
    {
        RemoveEventListener(cmdToOnceActions, eventType, handler);
        RemoveEventListener(cmdToActions, eventType, handler);
    }

    void RemoveEventListener(Dictionary<int, Delegate> dict, int eventType, Action handler)
    {
        if (dict.ContainsKey(eventType))
        {
            // Delegate.Remove drops the last matching occurrence. When none remain the value
            // becomes null but the key stays, and InvokeActions returns early for null.
            dict[eventType] = (Action)Delegate.Remove(dict[eventType], handler);
        }
    }

    //广播事件
    public void TriggerCmd(int eventType)
    {
        Delegate d;
        if (cmdToActions.TryGetValue(eventType, out d))
        {
            InvokeActions(d);
        }
        if (cmdToOnceActions.TryGetValue(eventType, out d))
        {
            InvokeActions(d);
            // The entry is removed after invocation, so a once handler added for this id by a
            // running handler is dropped too.
            cmdToOnceActions.Remove(eventType);
        }
    }

    void InvokeActions(Delegate d)
    {
        if (d == null) { return; }
        Delegate[] ActionList = d.GetInvocationList();
        foreach (Delegate _d in ActionList)
        {
            Action handler = _d as Action;
            if (handler != null)
                handler();
        }
    }
}
