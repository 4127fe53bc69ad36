/*
 * Static front for one shared CmdEventController, so any code can add, remove or fire command
 * handlers by integer id. Handlers added with AddCmdListenerOnce are cleared after the next
 * trigger of their id.
 */
using UnityEngine;
using System;

public class CmdEventDispatcher
{
    static CmdEventController m_eventController = new CmdEventController();
    public static void AddCmdListener(int cmd, Action handler)
    {
        m_eventController.AddCmdEventListener(cmd, handler);
    }

    public static void RemoveCmdListener(int cmd, Action handler)
    {
        m_eventController.RemoveCmdEventListener(cmd, handler);
    }

    public static void AddCmdListenerOnce(int cmd, Action handler)
    {
        m_eventController.AddCmdEventListener(cmd, handler, true);
    }

    public static void TriggerCmd(int cmd)
    {
        m_eventController.TriggerCmd(cmd);
    }
}
