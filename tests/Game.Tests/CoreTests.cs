/*
 * Checks the core helpers against the stub engine. Tests that build GameObjects begin with
 * TestEnv.Reset and move time with TestEnv.Frames. The flow, timer and command tests only call
 * static dispatchers and TimerHeap, so each uses event names or a command id found nowhere else
 * here, which keeps their listeners apart. OneOnly and NamedItem give the tests a singleton type
 * of their own and access to ItemView's lookups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        public class OneOnly : SingletonMonoBehaviour<OneOnly>
        {
        }

        public class NamedItem : ItemView
        {
            public Transform Get(string name) { return FindTransform(name); }
            public Text Label(string name) { return FindComponent<Text>(name); }
        }

        /// <summary>
        /// Adds 1, 2 and 3, one per step, pausing with yield return null after each.
        /// </summary>
        private static IEnumerator Steps(List<int> seen)
        {
            for (int i = 1; i <= 3; i++)
            {
                seen.Add(i);
                yield return null;
            }
        }

        [Fact]
        public void CoroutineUtil_runs_a_routine_one_step_a_frame()
        {
            TestEnv.Reset();
            new GameObject("Main").AddComponent<CoroutineUtil>();
            List<int> seen = new List<int>();

            // The first step runs inside ExecCoroutine, so 1 is seen before any frame. After that
            // one number is added per frame, and 5 more frames find the routine ended at 3.
            Assert.NotNull(CoroutineUtil.ExecCoroutine(Steps(seen)));
            Assert.Equal(new[] { 1 }, seen);
            TestEnv.Frames(1);
            Assert.Equal(new[] { 1, 2 }, seen);
            TestEnv.Frames(5);
            Assert.Equal(new[] { 1, 2, 3 }, seen);
        }

        [Fact]
        public void SingletonMonoBehaviour_rejects_a_second_instance()
        {
            TestEnv.Reset();
            List<string> exceptions = new List<string>();
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                OneOnly first = new GameObject("a").AddComponent<OneOnly>();
                // The second AddComponent does not throw, since the test goes on; the complaint
                // must arrive as an Exception log message instead.
                new GameObject("b").AddComponent<OneOnly>();

                Assert.Same(first, OneOnly.Instance);
                Assert.Contains(exceptions, e => e.Contains("Cannot have two instances"));
                // Destroying the kept instance must clear it, so Exists turns false.
                Object.DestroyImmediate(first.gameObject);
                Assert.False(OneOnly.Exists);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        [Fact]
        public void SingletonMonoBehaviour_keeps_only_the_first_instance_across_a_scene_load()
        {
            TestEnv.Reset();
            Engine.RegisterScene("onlyone", () => new GameObject("b").AddComponent<OneOnly>());
            OneOnly first = new GameObject("a").AddComponent<OneOnly>();
            Engine.LoadScene("onlyone");
            // The registered scene adds b with a OneOnly. After two loads, Single needs exactly
            // one root named b, and a must still be Instance.
            Engine.LoadScene("onlyone");

            Assert.Same(first, OneOnly.Instance);
            Assert.Single(Engine.SceneRoots(), go => go.name == "b");
            Object.DestroyImmediate(first.gameObject);
        }

        [Fact]
        public void ItemView_finds_children_by_name_at_any_depth()
        {
            TestEnv.Reset();
            GameObject root = new GameObject("root");
            GameObject panel = new GameObject("Panel");
            panel.transform.SetParent(root.transform);
            GameObject title = new GameObject("Title");
            title.transform.SetParent(panel.transform);
            title.AddComponent<Text>().text = "hello";

            // Init gets the root, while Title sits two levels below it, under Panel.
            NamedItem item = new NamedItem();
            item.Init(root.transform);

            Assert.Same(panel.transform, item.Get("Panel"));
            Assert.Equal("hello", item.Label("Title").text);
            // A name with no match gives null rather than throwing.
            Assert.Null(item.Get("Missing"));
        }

        [Fact]
        public void ActionFlow_runs_each_step_on_its_own_event_in_order()
        {
            List<string> done = new List<string>();
            ActionFlow flow = new ActionFlow();
            flow.AddAction("flow_step1", () => done.Add("one"));
            flow.AddAction("flow_step2", () => done.Add("two"));

            // In this trace, step2 before step1 does nothing, step1 twice runs "one" only once,
            // and step2 then runs "two". Each event acts only while its step is the current one.
            EventDispatcher.TriggerEvent("flow_step2");
            Assert.Empty(done);
            EventDispatcher.TriggerEvent("flow_step1");
            EventDispatcher.TriggerEvent("flow_step1");
            Assert.Equal(new[] { "one" }, done);
            EventDispatcher.TriggerEvent("flow_step2");
            Assert.Equal(new[] { "one", "two" }, done);
        }

        [Fact]
        public void ActionFlow_stops_before_any_step_and_after_the_last()
        {
            List<string> done = new List<string>();
            // Stop on a flow with no steps must not throw, and Stop after its only step has run
            // must leave done unchanged.
            new ActionFlow().Stop();
            ActionFlow flow = new ActionFlow();
            flow.AddAction("flow_stop1", () => done.Add("one"));
            EventDispatcher.TriggerEvent("flow_stop1");
            flow.Stop();
            Assert.Equal(new[] { "one" }, done);
        }

        [Fact]
        public void TimerHeap_fires_timers_added_from_another_thread_in_time_order_on_Tick()
        {
            List<string> fired = new List<string>();
            uint deleted = 0;
            Thread adder = new Thread(() =>
            {
                TimerHeap.AddTimer(60, 0, () => fired.Add("late"));
                TimerHeap.AddTimer<string>(0, 25, s => fired.Add(s), "repeat");
                deleted = TimerHeap.AddTimer(10, 0, () => fired.Add("deleted"));
            });
            adder.Start();
            // Join makes sure all three timers exist before DelTimer and the first Tick.
            adder.Join();
            TimerHeap.DelTimer(deleted);

            // Nothing has fired before the first Tick, not even repeat, whose first number is 0.
            Assert.Empty(fired);
            // Ten Ticks with 10 ms sleeps span about 100 ms. The asserts need repeat (0, 25) first
            // and at least three times, late (60, 0) once after at least two calls, and deleted
            // never.
            for (int i = 0; i < 10; i++)
            {
                TimerHeap.Tick();
                Thread.Sleep(10);
            }

            Assert.DoesNotContain("deleted", fired);
            Assert.Equal("repeat", fired[0]);
            Assert.True(fired.FindAll(f => f == "repeat").Count >= 3);
            int late = fired.IndexOf("late");
            Assert.True(late > 1 && fired.LastIndexOf("late") == late);
        }

        [Fact]
        public void CmdEventDispatcher_runs_once_handlers_once_and_keeps_the_others()
        {
            int always = 0, once = 0;
            // This is kept in a variable so RemoveCmdListener gets the same delegate that was
            // added.
            System.Action a = () => always++;
            CmdEventDispatcher.AddCmdListener(7001, a);
            CmdEventDispatcher.AddCmdListenerOnce(7001, () => once++);

            CmdEventDispatcher.TriggerCmd(7001);
            CmdEventDispatcher.TriggerCmd(7001);
            Assert.Equal(2, always);
            Assert.Equal(1, once);

            CmdEventDispatcher.RemoveCmdListener(7001, a);
            CmdEventDispatcher.TriggerCmd(7001);
            Assert.Equal(2, always);
        }
    }
}
