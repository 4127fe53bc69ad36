/*
 * Holds one scheduled callback. An abstract base stores an id, an interval and a next-trigger
 * tick, and four subclasses each wrap an Action taking zero to three arguments, along with fields
 * for those arguments. Callers set the delegate through the untyped Action property and the
 * arguments through the Arg properties. DoAction then calls the delegate with whatever arguments
 * are stored at that moment.
 */
using UnityEngine;

using System;
namespace Com.Utils.Timer
{
    /// <summary>
    /// 队列里的数据模型
    /// </summary>
    internal abstract class AbsTimerData
    {
        /// <summary>
        /// 定时器Id
        /// </summary>
        private uint m_nTimerId = 0U;

        /// <summary>
        /// 定时器周期间隔
        /// </summary>
        private int m_nInterval = 0;

        /// <summary>
        /// 下一次触发时间
        /// </summary>
        private ulong m_unNextTick = 0;

        /// <summary>
        /// Untyped view of the callback, so code holding an AbsTimerData can get or set it without
        /// knowing the argument types; each subclass narrows it with an 'as' cast to its own Action
        /// type.
        /// </summary>
        public abstract System.Delegate Action { get; set; }

        /// <summary>
        /// Runs the callback with the arguments held in the subclass fields at the moment of the
        /// call, not at the moment they were set.
        /// </summary>
        public abstract void DoAction();

        protected AbsTimerData()
        {
        }

        public uint NTimerId
        {
            get { return m_nTimerId; }
            set { this.m_nTimerId = value; }
        }

        /// <summary>
        /// Period stored as a signed int; this class never checks its sign and never uses it to
        /// advance UnNextTick.
        /// </summary>
        public int NInterval
        {
            get { return m_nInterval; }
            set { this.m_nInterval = value; }
        }

        /// <summary>
        /// Holds an absolute tick rather than a delay; this class only stores it and never compares
        /// or advances it.
        /// </summary>
        public ulong UnNextTick
        {
            get { return m_unNextTick; }
            set { this.m_unNextTick = value; }
        }
    }

    internal class TimerData : AbsTimerData
    {
        /// <summary>
        /// 触发委托
        /// </summary>
        private Action m_action;

        public TimerData()
        {
        }

        public override Delegate Action
        {
            get { return m_action; }
            // 'as' leaves m_action null instead of throwing when the value is not a parameterless
            // Action, so a delegate with the wrong signature is silently lost.
            set { this.m_action = value as Action; }
        }

        public override void DoAction()
        {
            this.m_action();
        }
    }

    internal class TimerData<T> : AbsTimerData
    {
        /// <summary>
        /// 触发委托
        /// </summary>
        private Action<T> m_action;

        /// <summary>
        /// 参数
        /// </summary>
        private T m_arg1;

        public TimerData()
        {
        }

        public override Delegate Action
        {
            get { return m_action; }
            // A delegate of any other signature, including a plain Action, is stored as null here.
            set { this.m_action = value as Action<T>; }
        }

        public T Arg1
        {
            get { return m_arg1; }
            set { this.m_arg1 = value; }
        }

        public override void DoAction()
        {
            // Arg1 is read at call time, so changing it after the timer is set up changes what the
            // callback receives.
            this.m_action(this.m_arg1);
        }
    }

    internal class TimerData<T, U> : AbsTimerData
    {
        /// <summary>
        /// 触发委托
        /// </summary>
        private Action<T, U> m_action;

        /// <summary>
        /// 参数
        /// </summary>
        private T m_arg1;

        /// <summary>
        /// 参数
        /// </summary>
        private U m_arg2;

        public TimerData()
        {
        }

        public override Delegate Action
        {
            get { return m_action; }
            set { this.m_action = value as Action<T, U>; }
        }

        public T Arg1
        {
            get { return m_arg1; }
            set { this.m_arg1 = value; }
        }

        public U Arg2
        {
            get { return m_arg2; }
            set { this.m_arg2 = value; }
        }

        public override void DoAction()
        {
            // Arguments are passed in the order Arg1, Arg2, matching the Action<T, U> parameter
            // order.
            this.m_action(this.m_arg1, this.m_arg2);
        }
    }

    internal class TimerData<T, U, V> : AbsTimerData
    {
        /// <summary>
        /// 触发委托
        /// </summary>
        private Action<T, U, V> m_action;

        /// <summary>
        /// 参数
        /// </summary>
        private T m_arg1;

        /// <summary>
        /// 参数
        /// </summary>
        private U m_arg2;

        /// <summary>
        /// 参数
        /// </summary>
        private V m_arg3;

        public TimerData()
        {
        }

        public override Delegate Action
        {
            get { return m_action; }
            set { this.m_action = value as Action<T, U, V>; }
        }

        public T Arg1
        {
            get { return m_arg1; }
            set { this.m_arg1 = value; }
        }

        public U Arg2
        {
            get { return m_arg2; }
            set { this.m_arg2 = value; }
        }

        public V Arg3
        {
            get { return m_arg3; }
            set { this.m_arg3 = value; }
        }

        public override void DoAction()
        {
            // Same call-time rule as the other subclasses: all three arguments are read when
            // DoAction runs.
            this.m_action(this.m_arg1, this.m_arg2, this.m_arg3);
        }
    }
}
