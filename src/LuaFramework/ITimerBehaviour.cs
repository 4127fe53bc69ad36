/*
 * Contract with one parameterless method, TimerUpdate.
 */
using UnityEngine;

namespace LuaFramework
{
    public interface ITimerBehaviour { void TimerUpdate(); }
}
