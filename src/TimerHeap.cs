using System;
using System.Collections.Generic;
using System.Diagnostics;
using Com.Utils.Timer;

/// <summary>
/// 定时器
/// Timers in milliseconds of real time. AddTimer and DelTimer may be called from any thread;
/// Tick runs the due callbacks on the calling (frame) thread. An interval of 0 fires once.
/// </summary>
public static class TimerHeap
{
    private static uint nextTimerId;
    private static readonly Stopwatch stopWatch = Stopwatch.StartNew();
    private static readonly KeyedPriorityQueue<uint, AbsTimerData, ulong> queue = new KeyedPriorityQueue<uint, AbsTimerData, ulong>();
    private static readonly object sync = new object();

    public static uint AddTimer(uint start, int interval, Action handler)
    {
        TimerData p = new TimerData();
        p.Action = handler;
        return AddTimer(start, interval, p);
    }

    public static uint AddTimer<T>(uint start, int interval, Action<T> handler, T arg1)
    {
        TimerData<T> p = new TimerData<T>();
        p.Action = handler;
        p.Arg1 = arg1;
        return AddTimer(start, interval, p);
    }

    public static void DelTimer(uint timerId)
    {
        lock (sync)
        {
            queue.Remove(timerId);
        }
    }

    /// <summary>Runs every timer that is due, earliest first; equal times in the order they were added.</summary>
    public static void Tick()
    {
        while (true)
        {
            AbsTimerData p;
            lock (sync)
            {
                p = queue.Peek();
                if (p == null || p.UnNextTick > Now())
                {
                    return;
                }
                queue.Dequeue();
                if (p.NInterval > 0)
                {
                    p.UnNextTick = Now() + (ulong)p.NInterval;
                    queue.Enqueue(p.NTimerId, p, Priority(p));
                }
            }
            try
            {
                p.DoAction();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    private static uint AddTimer(uint start, int interval, AbsTimerData p)
    {
        lock (sync)
        {
            p.NTimerId = ++nextTimerId;
            p.NInterval = interval;
            p.UnNextTick = Now() + start;
            queue.Enqueue(p.NTimerId, p, Priority(p));
            return p.NTimerId;
        }
    }

    /// <summary>Due time first, then the id, so timers due together keep their order.</summary>
    private static ulong Priority(AbsTimerData p)
    {
        return (p.UnNextTick << 24) | (p.NTimerId & 0xFFFFFF);
    }

    private static ulong Now()
    {
        return (ulong)stopWatch.ElapsedMilliseconds;
    }
}
