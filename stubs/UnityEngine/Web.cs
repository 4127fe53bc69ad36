// Stand-in for the game engine (UnityEngine): WWW downloads through HttpClient (which honours http_proxy), JSON and scenes.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private volatile bool done;
        private byte[] data = new byte[0];
        private string errorText;

        /// <summary>Starts the download at once; http(s) through HttpClient, file:// from disk.</summary>
        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        data = File.ReadAllBytes(new Uri(url).LocalPath);
                    }
                    else
                    {
                        using (HttpResponseMessage response = await client.GetAsync(url))
                        {
                            data = await response.Content.ReadAsByteArrayAsync();
                            if (!response.IsSuccessStatusCode)
                            {
                                errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    errorText = e.GetBaseException().Message;
                }
                done = true;
            });
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        public string error
        {
            get { return done ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public Texture2D texture
        {
            get { return Texture2D.FromImage(data); }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.LoadFromMemory(data); }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Public fields of plain classes to and from JSON.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also reads and writes public properties, which Unity's JsonUtility
        /// ignores, and skips private [SerializeField] fields, which Unity includes.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static object FromJson(string json, Type type)
        {
            return JsonSerializer.Deserialize(json, type, options);
        }

        public static string ToJson(object obj)
        {
            // A null obj throws here on GetType, where Unity's ToJson returns an empty string.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }

    /// <summary>An ICMP probe of the address; time is -1 when no answer came.</summary>
    public sealed class Ping
    {
        private volatile bool done;

        public Ping(string address)
        {
            ip = address;
            time = -1;
            Task.Run(async () =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = await p.SendPingAsync(address, 5000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            time = (int)reply.RoundtripTime;
                        }
                    }
                }
                catch (Exception)
                {
                }
                done = true;
            });
        }

        public string ip { get; private set; }
        public int time { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public void DestroyPing()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Scenes are the player's registry; the load happens at once and the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            // Unity's LoadSceneAsync instead returns before the scene is loaded and finishes it
            // over later frames.
            Engine.LoadScene(sceneName);
            op.done = true;
            return op;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
