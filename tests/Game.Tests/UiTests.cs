using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using TcpClient = System.Net.Sockets.TcpClient;
using TcpListener = System.Net.Sockets.TcpListener;
using NetworkStream = System.Net.Sockets.NetworkStream;
using System.Text;
using System.Threading.Tasks;
using Com.Net;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The update check and the login screen on the objects that ViewManager.InitUI finds, with the
    /// socket made as Main.InitSocket makes it. Singleton&lt;ServerListView&gt; lives for the whole
    /// run, so only the first test opens it (through AppStart); the others use their own instances.
    /// </summary>
    public class UiTests : IDisposable
    {
        /// <summary>
        /// Records its Init, after-open and before-close hooks in calls. Its prefab name can be
        /// changed per test, and Child exposes the view's lookup of a transform by name.
        /// </summary>
        public class ProbeView : BaseView<ProbeView>
        {
            public List<string> calls = new List<string>();
            public string prefab = "DefaultView";
            public override string prefabName { get { return prefab; } }
            public Transform Child(string name) { return FindTransform(name); }
            public override Transform layer { get { return ViewManager.DefaultLayer; } }
            protected override void Init() { calls.Add("init"); }
            protected override void HanderAfterOpenView() { calls.Add("open"); }
            protected override void HanderBeforeCloseView() { calls.Add("close"); }
        }

        /// <summary>
        /// Every engine log line seen during this test, as type plus text. The log callback may run
        /// off the test thread, so all access is locked.
        /// </summary>
        private readonly List<string> logs = new List<string>();
        /// <summary>
        /// The shared default proxy that TestEnv.Server installed. Tests move its Address to their
        /// own listeners, and that change affects every HttpClient made afterwards.
        /// </summary>
        private readonly WebProxy proxy;
        private readonly Uri proxyAddress;

        public UiTests()
        {
            // Reading Server starts the game server on first use and installs the default proxy,
            // so the cast on the next line finds a WebProxy.
            GameServer.Server server = TestEnv.Server;
            proxy = (WebProxy)HttpClient.DefaultProxy;
            proxyAddress = proxy.Address;
            Application.logMessageReceived += Log;
        }

        /// <summary>
        /// Undoes what the tests change globally: the proxy address, the server type, the SDK's
        /// logging-in flag and the socket. Without this, a later test would inherit a redirected
        /// proxy or an open connection.
        /// </summary>
        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            proxy.Address = proxyAddress;
            AppStart.ServerType = 0;
            Com.SDK.SDKManager.isLogining = false;
            if (World.socket != null) World.socket.Close();
        }

        private void Log(string text, string stack, LogType type)
        {
            lock (logs) logs.Add(type + " " + text);
        }

        /// <summary>
        /// Counts captured lines that contain part anywhere, so a short part such as "Exception"
        /// also matches longer names like FormatException.
        /// </summary>
        private int Logged(string part)
        {
            lock (logs) return logs.FindAll(l => l.Contains(part)).Count;
        }

        /// <summary>The main scene's UI objects, the socket, and "Main" for the scripts.</summary>
        private static GameObject LoginScene()
        {
            // The reset comes first so that the objects built below land in the fresh scene that
            // InitUI then searches.
            TestEnv.Reset();
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            // One child per UI layer under the Canvas, named as InitUI expects to find them.
            foreach (string layer in new[] { "BgLayer", "DefaultLayer", "SceneLayer", "PanelLayer", "PopLayer", "ConfirmLayer", "WarnLayer" })
            {
                GameObject go = new GameObject(layer);
                go.AddComponent<RectTransform>();
                go.transform.SetParent(canvas.transform, false);
            }
            new GameObject("UICamera").AddComponent<Camera>();
            new GameObject("HUDCamera").AddComponent<Camera>();
            new GameObject("HUDCanvas").AddComponent<Canvas>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("GameManager");
            ViewManager.InitUI();
            // Both listeners are set before any view connects, so status and data from the socket
            // reach NetManager.
            World.socket = new NetSocket(SocketType.MainSocket);
            World.socket.SetStatusListener(NetManager.Instance.ReceiveNetStatus);
            World.socket.SetDataListenner(NetManager.Instance.ReceiveNetData);
            return new GameObject("Main");
        }

        /// <summary>
        /// Waits up to 150 frames. Comparing the server's connection count with before means that
        /// only a new connection counts, not one left by an earlier test.
        /// </summary>
        private static bool Connected(int before)
        {
            return TestEnv.RunUntil(() => World.socket.IsConnected() && TestEnv.Server.ConnectionCount > before, 150);
        }

        /// <summary>A list server reached as the proxy: every request gets this JSON.</summary>
        private static TcpListener ListServer(string json)
        {
            // Port 0 lets the system pick a free port, which the test then reads back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                try
                {
                    // Serves one request per connection until Stop makes AcceptTcpClientAsync
                    // throw, which ends the loop through the catch.
                    while (true)
                    {
                        using (TcpClient client = await listener.AcceptTcpClientAsync())
                        {
                            NetworkStream stream = client.GetStream();
                            StreamReader reader = new StreamReader(stream);
                            // Reads the request line and headers up to the blank line and ignores
                            // them, so every request, whatever its URL, gets the same body.
                            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                            byte[] body = Encoding.UTF8.GetBytes(json);
                            // Content-Length counts the UTF-8 bytes, not the characters, so
                            // non-ASCII JSON is still read to its end; Connection: close tells the
                            // client not to reuse the socket.
                            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                            stream.Write(body);
                        }
                    }
                }
                catch (Exception)
                {
                    // stopped
                }
            });
            return listener;
        }

        [Fact]
        public void Update_check_hands_over_the_served_config_then_the_server_list_connects_to_the_chosen_entry()
        {
            GameObject main = LoginScene();
            // Cleared first so the value captured in the handler shows that AppStart set the cache
            // path before it raised OnCheckUpdateOver.
            GameConfig.CACHE_PATH = null;
            string cacheAtRaise = null;
            AppStart app = new GameObject("AppStart").AddComponent<AppStart>();
            app.OnCheckUpdateOver += () => { cacheAtRaise = GameConfig.CACHE_PATH; main.AddComponent<CoroutineUtil>(); };
            // The singleton view is shared by the whole run; only this test opens it through
            // AppStart.
            ServerListView view = Singleton<ServerListView>.Instance;

            // Two options are expected, the local entry and the custom entry.
            Assert.True(TestEnv.RunUntil(() => view.serverList != null && view.serverList.options.Count == 2));
            Assert.Equal(Application.persistentDataPath + "/cache/", cacheAtRaise);
            Assert.False(Singleton<DefaultView>.Instance.gameObject.activeSelf);
            Assert.Same(ViewManager.PopLayer, view.transform.parent);
            Assert.True(view.gameObject.activeInHierarchy);
            Assert.Equal(new[] { "s999 本地", "自定义" }, view.serverList.options.ConvertAll(o => o.text));
            // The default entry points at the local game server's TCP port, as served by the
            // config.
            string entry = "127.0.0.1:" + TestEnv.Server.TcpPort;
            Assert.Equal(entry, view.inputText.text);
            // Start-up loading is over, so the platform's answer to the update check starts its login.
            main.AddComponent<Com.SDK.SDKCallback>();
            main.SendMessage("NotNewVersion", "x");
            Assert.Equal(1, Logged("currentActivity.SDKLogin()"));
            Assert.Equal(8, Logged("currentActivity.isSurportFunc("));

            // Choosing the custom option allows typing an address, and going back to option 0
            // restores the listed entry in the input.
            view.serverList.value = 1;
            view.inputText.text = "127.0.0.1:1";
            Assert.Equal("127.0.0.1:1", view.inputText.text);
            view.serverList.value = 0;
            Assert.Equal(entry, view.inputText.text);

            int before = TestEnv.Server.ConnectionCount;
            // The connect uses the entry currently shown, which is the local server after
            // switching back.
            EventSystem.Click(view.startButton.gameObject, 1);
            Assert.True(Connected(before));
            Assert.Equal(TestEnv.Server.TcpPort, Singleton<LoginModel>.Instance.serverPort);
        }

        [Fact]
        public void Update_check_that_cannot_download_reports_1000_and_raises_nothing()
        {
            TestEnv.Reset();
            // The listener is started only to reserve a free port and then stopped, so the proxy
            // points at a port where nothing listens and the config download fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            proxy.Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
            bool raised = false;
            new GameObject("AppStart").AddComponent<AppStart>().OnCheckUpdateOver += () => raised = true;

            Assert.True(TestEnv.RunUntil(() => Logged("[ErrorCode] " + CodeConst.C1000_LoadCfgFail) == 1));
            // A few more frames make sure that OnCheckUpdateOver is not raised late.
            TestEnv.Frames(5);
            Assert.False(raised);
        }

        [Fact]
        public void Server_type_1_hides_the_list_and_connects_to_the_first_server()
        {
            LoginScene().AddComponent<CoroutineUtil>();
            AppStart.ServerType = 1;
            // A new instance rather than the singleton, which the first test keeps for the run.
            ServerListView view = new ServerListView();
            int before = TestEnv.Server.ConnectionCount;

            view.OpenView();
            Assert.True(Connected(before));
            Assert.False(view.transform.Find("List").gameObject.activeSelf);
        }

        [Fact]
        public void A_listed_port_that_is_not_a_number_is_logged_on_either_start()
        {
            LoginScene().AddComponent<CoroutineUtil>();
            // The port is the string "x1", so it cannot be parsed as a number.
            TcpListener list = ListServer("{\"code\":0,\"server_list\":[{\"server_name\":\"bad\",\"ip\":\"127.0.0.1\",\"port\":\"x1\"}]}");
            try
            {
                proxy.Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)list.LocalEndpoint).Port);
                ServerListView typed = new ServerListView();
                typed.OpenView();
                // The typed path shows ip:port in the input as it is, before any parsing.
                Assert.True(TestEnv.RunUntil(() => typed.inputText != null && typed.inputText.text == "127.0.0.1:x1"));
                EventSystem.Click(typed.startButton.gameObject, 1);
                // The bad port must only be logged with the message below, never reach the log as
                // a FormatException.
                Assert.Equal(0, Logged("FormatException"));
                Assert.Equal(1, Logged("请检查服务器配置"));

                // The same entry again through server type 1, which connects by itself on open;
                // the message count rises to 2 and no connection is made.
                AppStart.ServerType = 1;
                new ServerListView().OpenView();
                Assert.True(TestEnv.RunUntil(() => Logged("请检查服务器配置") == 2));
                Assert.Equal(0, Logged("FormatException"));
                Assert.False(World.socket.IsConnected());
            }
            finally
            {
                list.Stop();
            }
        }

        [Fact]
        public void Server_type_1_list_loaded_while_the_view_is_closed_connects_once_when_it_opens()
        {
            // Opening and then closing at once leaves the list download running while the view is
            // closed.
            LoginScene().AddComponent<CoroutineUtil>();
            AppStart.ServerType = 1;
            ServerListView view = new ServerListView();
            view.OpenView();
            view.CloseView();
            Assert.True(TestEnv.RunUntil(() => view.serverList != null && view.serverList.options.Count == 2));
            int before = TestEnv.Server.ConnectionCount;

            // Reopening after the list has arrived must connect; the log count below shows that
            // this happens exactly once, with no connect left over from the first open.
            view.OpenView();
            Assert.True(Connected(before));
            Assert.Equal(1, Logged("try connect to server"));
        }

        [Fact]
        public void A_list_that_fails_or_is_not_the_list_offers_the_custom_entry_and_a_typed_address_connects()
        {
            LoginScene().AddComponent<CoroutineUtil>();
            ServerListView view = null;
            // Three failing cases: an HTML page, JSON whose code is not 0, and a proxy that is
            // stopped before the view asks. Each must leave only the custom entry.
            foreach (string body in new[] { "<html>maintenance</html>", "{\"code\":1}", "unreachable" })
            {
                TcpListener list = ListServer(body);
                try
                {
                    proxy.Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)list.LocalEndpoint).Port);
                    // Stopping before OpenView makes the request fail to connect, unlike the other
                    // two bodies, which arrive and are rejected.
                    if (body == "unreachable") list.Stop();
                    view = new ServerListView();
                    view.OpenView();
                    Assert.True(TestEnv.RunUntil(() => view.serverList != null && view.serverList.options.Count == 1), body);
                    Assert.Equal("自定义", view.serverList.options[0].text);
                }
                finally
                {
                    list.Stop();
                }
            }
            // One message for each failing case, and no exception text at all.
            Assert.Equal(3, Logged("请检查服务器配置"));
            Assert.Equal(0, Logged("Exception"));

            // The typed address is used as it is even though the list failed.
            view.inputText.text = "127.0.0.1:" + TestEnv.Server.TcpPort;
            int before = TestEnv.Server.ConnectionCount;
            EventSystem.Click(view.startButton.gameObject, 1);
            Assert.True(Connected(before));
        }

        [Fact]
        public void BaseView_opened_again_while_loading_loads_once_and_reopens_without_loading()
        {
            LoginScene();
            ProbeView view = new ProbeView();
            // Both opens come before the first load finishes; the expected calls show that Init
            // and the open hook run once and that only the second callback runs.
            view.OpenView(0, () => view.calls.Add("first callback"));
            view.OpenView(0, () => view.calls.Add("second callback"));
            Assert.True(TestEnv.RunUntil(() => view.gameObject != null));
            TestEnv.Frames(5);
            Assert.Equal(new[] { "init", "open", "second callback" }, view.calls);
            // A single child under DefaultLayer shows that the two opens made only one instance.
            Assert.Equal(1, ViewManager.DefaultLayer.childCount);
            Assert.Equal("DefaultView(Clone)", view.gameObject.name);

            view.CloseView();
            Assert.False(view.gameObject.activeSelf);
            // Reopening after a close shows the same object again; the child count stays at 1, so
            // nothing is loaded a second time.
            view.OpenView();
            TestEnv.Frames(5);
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(new[] { "init", "open", "second callback", "close", "open" }, view.calls);
            Assert.Equal(1, ViewManager.DefaultLayer.childCount);
        }

        [Fact]
        public void BaseView_loaded_again_while_loading_calls_back_once_when_its_children_are_found()
        {
            LoginScene();
            ProbeView view = new ProbeView();
            view.prefab = "ServerListView";
            // Two loads before the first finishes: Init runs once and only the later callback
            // runs.
            view.LoadView(() => view.calls.Add("first callback"));
            // The callback records whether StartButton can be found, which checks that it runs
            // after the prefab's children can be looked up.
            view.LoadView(() => view.calls.Add("second callback " + (view.Child("StartButton") != null)));
            Assert.True(TestEnv.RunUntil(() => view.gameObject != null));
            TestEnv.Frames(5);
            Assert.Equal(new[] { "init", "second callback True" }, view.calls);
        }

        [Fact]
        public void BaseView_closed_before_its_load_finishes_stays_hidden_without_open_or_close_hooks()
        {
            LoginScene();
            ProbeView view = new ProbeView();
            // Closed before the load completes: the instance is still made and Init runs, but it
            // stays inactive and neither the open nor the close hook runs.
            view.OpenView();
            view.CloseView();
            Assert.True(TestEnv.RunUntil(() => view.gameObject != null));
            TestEnv.Frames(5);
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal(new[] { "init" }, view.calls);
        }
    }
}
