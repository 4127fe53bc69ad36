/*
 * Runs actions one after another, each waiting for its own named event. Only the current step is
 * subscribed on EventDispatcher. When that step's event fires, the handler unsubscribes, runs the
 * action, moves index forward and subscribes the next step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActionFlow
{
    int index;
    List<Action> actions = new List<Action>();
    List<string> events = new List<string>();

    public ActionFlow()
    {
    }

    public void AddAction(string eventType, Action action)
    {
        actions.Add(action);
        events.Add(eventType);

        // A new action is subscribed only when it becomes the pending step: the first add at index
        // 0, or an add made after every earlier step has run.
        if (actions.Count == index+1)
        {
            AddEventListener();
        }
    }

    public void Stop()
    {
        // Only a pending step is listened for; none is once every step has run or before any is added.
        if (index < events.Count)
            EventDispatcher.RemoveEventListener(events[index], EventHandle);
    }

    void AddEventListener()
    {
        EventDispatcher.AddEventListener(events[index], EventHandle);
    }

    void EventHandle()
    {
        EventDispatcher.RemoveEventListener(events[index], EventHandle);

        actions[index]();

        NextAction();
    }

    void NextAction()
    {
        index++;
        if(index < actions.Count)
        {
            AddEventListener();
        }
    }

    
}
