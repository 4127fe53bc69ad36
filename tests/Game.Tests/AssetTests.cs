/*
 * Checks the game's loading code against the stub engine. Most tests reset the test environment,
 * create a GameManager object, start a load through TDataController or AssetManager, and pump
 * frames with TestEnv.RunUntil until a callback or flag shows the answer or the limit runs out.
 * Tables.Load lets tests that only need the config data share one InitData run. Tests that swap a
 * setting or a loaded bundle put the old one back in finally, so later tests see the normal state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Com.Core.Loader;
using Com.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shipped config tables, loaded once per process (TData keeps them in static caches).
    /// </summary>
    internal static class Tables
    {
        public static void Load()
        {
            // This is checked before TestEnv.Reset, so a call made when the tables are already
            // loaded leaves the running test's environment untouched.
            if (TDataController.Instance.isInitedData) return;
            TestEnv.Reset();
            new GameObject("GameManager");
            TDataController.Instance.InitData();
            Assert.True(TestEnv.RunUntil(() => TDataController.Instance.isInitedData, 20));
        }
    }

    public class AssetTests : IDisposable
    {
        private readonly List<string> log = new List<string>();

        public AssetTests()
        {
            // xUnit makes a new instance for each test, so log holds only one test's messages.
            // Dispose unhooks the handler so that finished instances stop collecting from the
            // static event.
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
        }

        private void Log(string condition, string stackTrace, LogType type)
        {
            log.Add(condition);
        }

        [Fact]
        public void LoadSceneLevel_in_the_main_scene_calls_back_after_the_new_scene_is_up()
        {
            TestEnv.Reset();
            Player.Scenes.RegisterAll();
            Engine.LoadScene("main");
            GameObject.Find("Main").GetComponent<global::Main>().enabled = false;
            AssetManager manager = AssetManager.Instance;
            bool called = false;
            manager.LoadSceneLevel("config.unity3d", "testtriangle", go => called = true);
            Assert.True(TestEnv.RunUntil(() => called, 20));
            Assert.NotNull(GameObject.Find("TestTriangle"));
            Assert.Same(manager, AssetManager.Instance);
        }

        [Fact]
        public void InitData_loads_the_config_bundle_over_frames_into_the_tables()
        {
            TestEnv.Reset();
            new GameObject("GameManager");
            TDataController.Instance.InitData();
            // This is checked straight after InitData returns: the music asset is not logged yet,
            // so the bundle is read over later frames, not inside the call.
            Assert.DoesNotContain("assetName:music", log);
            Assert.True(TestEnv.RunUntil(() => log.Contains("assetName:music"), 20));
            Assert.True(TDataController.Instance.isInitedData);

            Assert.Equal("这是河蟹吗", TFilter.TextFilter("这是坏词吗"));

            string name = TRandomName.GetRandomName();
            List<string> names = new List<string>();
            // Builds the 12 names a random name may be: the lib1 of entries 1 to 3 on its own (3),
            // and each of those followed by the lib2 of entries 1 to 3 (9).
            for (int i = 1; i <= 3; i++)
            {
                names.Add(TRandomName.GetData(i).lib1);
                for (int j = 1; j <= 3; j++)
                {
                    names.Add(TRandomName.GetData(i).lib1 + TRandomName.GetData(j).lib2);
                }
            }
            Assert.Contains(name, names);
            Assert.True(TRandomName.IsRandomLibName(name));

            Assert.Equal("内存修改", TCheatTool.CheckIsCheatTool("com.example.memedit_demo").name);
            Assert.Null(TCheatTool.CheckIsCheatTool("com.example.game"));

            TSound click = TSound.GetData(240000);
            Assert.Equal(1f, click.volume);
            Assert.Equal("Sound/UI/click", click.path);
        }

        [Fact]
        public void Bundle_filter_words_on_separate_lines_each_match()
        {
            Tables.Load();
            string dir = Path.Combine(TestEnv.PersistentPath, "filterbundle");
            Directory.CreateDirectory(dir);
            // The words are separated by \r\n and by \n. 坏词 is followed by \r\n, so the check on
            // it below fails if the \r stays on the word.
            File.WriteAllText(Path.Combine(dir, "filter_sub.xml"), "坏词\r\nbadword\n作弊码");
            // onLoadComplete is private, so it is reached by reflection; if it were renamed,
            // GetMethod would return null and Invoke would throw NullReferenceException.
            MethodInfo loaded = typeof(TDataController).GetMethod("onLoadComplete", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                loaded.Invoke(TDataController.Instance, new object[] { AssetBundle.LoadFromFile(dir) });
                Assert.True(TFilter.IsContainFilterWord("a badword"));
                Assert.Equal("这是河蟹吗", TFilter.TextFilter("这是坏词吗"));
            }
            finally
            {
                // Reloading the shipped config bundle restores the filter list even when an assert
                // above fails, so later tests see the shipped words.
                loaded.Invoke(TDataController.Instance, new object[] { AssetBundle.LoadFromFile(FileUtils.GetAssetBundlePath("config.unity3d")) });
            }
        }

        [Fact]
        public void LoadAsset_answers_two_requests_with_one_load_then_from_the_cache_at_once()
        {
            TestEnv.Reset();
            new GameObject("GameManager");
            AudioClip first = null, second = null, cached = null;
            // Both requests go in before any frame runs, while the first is still pending; both
            // callbacks must then receive the very same clip.
            AssetManager.Instance.LoadAsset<AudioClip>("Sound/Effect/hit.unity3d", c => first = c, null, true);
            AssetManager.Instance.LoadAsset<AudioClip>("Sound/Effect/hit.unity3d", c => second = c, null, true);
            Assert.True(TestEnv.RunUntil(() => first != null, 20));
            Assert.Same(first, second);
            Assert.Equal(0.3f, first.length, 3);

            // Asked again after the load with no frames run: the callback must fire inside the
            // call, and the returned loader reports Cached.
            AssetBundleLoader loader = AssetManager.Instance.LoadAsset<AudioClip>("Sound/Effect/hit.unity3d", c => cached = c, null, true);
            Assert.Same(first, cached);
            Assert.Equal(DownLoadState.Cached, loader.state);
        }

        [Fact]
        public void LoadAsset_answers_other_assets_of_a_file_asked_while_it_waits_or_loads()
        {
            TestEnv.Reset();
            new GameObject("GameManager");
            TextAsset music = null, cheat = null, filter = null;
            // music and cheat are asked before the first frame and filter_sub after one, so
            // requests join the file both while it waits and while it loads.
            AssetManager.Instance.LoadAsset<TextAsset>("config.unity3d", t => music = t, "music");
            AssetManager.Instance.LoadAsset<TextAsset>("config.unity3d", t => cheat = t, "cheat");
            TestEnv.Frames(1);
            AssetManager.Instance.LoadAsset<TextAsset>("config.unity3d", t => filter = t, "filter_sub");
            Assert.True(TestEnv.RunUntil(() => music != null && cheat != null && filter != null, 20));
            Assert.Equal("cheat", cheat.name);
            Assert.Equal("filter_sub", filter.name);
        }

        [Fact]
        public void A_shared_bundle_answers_at_once_and_a_missing_bundle_answers_null_without_blocking_the_queue()
        {
            TestEnv.Reset();
            new GameObject("GameManager");
            UnityEngine.Object shared = null;
            AssetManager.Instance.LoadAndCacheSharedAsset("config.unity3d", o => shared = o);
            Assert.True(TestEnv.RunUntil(() => shared != null, 20));
            TextAsset music = null;
            // No frames run before the check, so the shared bundle must answer inside this call;
            // otherwise music would still be null and .text would throw.
            AssetManager.Instance.LoadAsset<TextAsset>("config.unity3d", t => music = t, "music");
            Assert.Contains("<path>Sound/UI/click</path>", music.text);

            bool answered = false;
            AudioClip missing = null, clip = null;
            // The missing bundle is asked first. clip arriving shows the queue moved past it, and
            // answered shows its callback still ran, with null.
            AssetManager.Instance.LoadAsset<AudioClip>("Sound/none/missing.unity3d", c => { answered = true; missing = c; });
            AssetManager.Instance.LoadAsset<AudioClip>("Sound/UI/click.unity3d", c => clip = c);
            Assert.True(TestEnv.RunUntil(() => clip != null, 20));
            Assert.True(answered);
            Assert.Null(missing);
        }

        [Fact]
        public void LoadHead_fetches_an_image_through_the_proxy_and_then_serves_it_from_the_cache()
        {
            TestEnv.Reset();
            new GameObject("GameManager");
            Assert.NotNull(TestEnv.Server);
            string url = "http://img.example/head/1001.png";
            UnityEngine.Object head = null, again = null;
            AssetManager.Instance.LoadHead(url, o => head = o);
            Assert.True(TestEnv.RunUntil(() => head != null, 200));
            Assert.Equal(1, ((Texture2D)head).width);

            AssetManager.Instance.LoadHead(url, o => again = o);
            // No frames run between the call and the check, so the cached texture must be handed
            // over inside the call, as the same object.
            Assert.Same(head, again);
        }

        [Fact]
        public void InitConfig_builds_the_paths_from_the_config_text()
        {
            // Here cache_path=/cache gives persistentDataPath + "/cache/", the CDN path is used as
            // given, the version and updates URLs get a "?t=" query, and the blank line causes no
            // error.
            GameConfig.InitConfig("cache_path=/cache\n\nstable_cdnres_path=http://cdn.example/res\n");
            Assert.Equal("http://cdn.example/res", GameConfig.CDN_RES_PATH);
            Assert.Equal(Application.persistentDataPath + "/cache/", GameConfig.CACHE_PATH);
            Assert.StartsWith("http://cdn.example/res/version.cfg?t=", GameConfig.REMOTE_VERSION_PATH);
            Assert.StartsWith("http://cdn.example/res/updates.cfg?t=", GameConfig.REMOTE_UPDATES_PATH);
            Assert.Equal(GameConfig.CACHE_PATH + "/gamecore.data", GameConfig.GAMECORE_PATH);
        }

        [Fact]
        public void Resources_give_the_local_version_and_the_prefabs()
        {
            Assert.Equal("local0001 v1.0.0", GameDefine.GetLocalVersion());
            Assert.Equal("1.0.0", GameDefine.GetVersionCode());
            Assert.Equal("Botns", ResManager.Instance.Load("Prefabs/Botns.prefab", typeof(GameObject)).name);
        }

        [Fact]
        public void ResManager_cuts_only_the_extension_of_a_dotted_path()
        {
            string dataPath = Application.dataPath;
            string data = System.IO.Path.Combine(TestEnv.PersistentPath, "data");
            // The file must be found as ui.v2/tip.1, so only the final .txt is cut; the dots in
            // the folder name and in the file name stay.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(data, "Resources", "ui.v2"));
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "Resources", "ui.v2", "tip.1.txt"), "tip one");
            // data_path points at the temporary folder only for this load and is set back in
            // finally, so a failure doesn't leave it for later tests.
            Application.SetSetting("data_path", data);
            try
            {
                Assert.Equal("tip one", ((TextAsset)ResManager.Instance.Load("ui.v2/tip.1.txt")).text);
            }
            finally
            {
                Application.SetSetting("data_path", dataPath);
            }
        }
    }
}
