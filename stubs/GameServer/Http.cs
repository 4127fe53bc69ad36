// Stand-in for the game's servers: the HTTP server list, CDN config and head images, reached as an HTTP proxy.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class Server
    {
        // One request per connection; the request line is absolute ("GET http://host/p?q HTTP/1.1",
        // as sent to a proxy) or origin-form ("GET /p HTTP/1.1"), and only the path is routed.
        private async Task HandleHttpClient(TcpClient client)
        {
            await Task.Yield();
            using (client)
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(stopToken))
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(10));
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.Latin1);
                    string requestLine = await reader.ReadLineAsync(timeout.Token);
                    string line;
                    while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync(timeout.Token)))
                    {
                        // headers are not used
                    }
                    if (requestLine == null || line == null)
                    {
                        return;
                    }
                    string[] parts = requestLine.Split(' ');
                    string type;
                    byte[] body = Route(parts.Length == 3 ? PathOf(parts[1]) : "", out type);
                    string status = body != null ? "200 OK" : "404 Not Found";
                    body = body ?? Encoding.UTF8.GetBytes("not found\n");
                    WriteLog("http " + requestLine + " -> " + status);
                    string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + (type ?? "text/plain; charset=utf-8")
                        + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    await stream.WriteAsync(Encoding.ASCII.GetBytes(head), timeout.Token);
                    await stream.WriteAsync(body, timeout.Token);
                    client.Client.Shutdown(SocketShutdown.Send);
                }
                catch (Exception e)
                {
                    WriteLog("http error: " + e.Message);
                }
            }
        }

        private static string PathOf(string target)
        {
            int scheme = target.IndexOf("://");
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            int query = target.IndexOfAny(new[] { '?', '#' });
            return query >= 0 ? target.Substring(0, query) : target;
        }

        private byte[] Route(string path, out string type)
        {
            type = null;
            if (path.EndsWith("server_list.php"))
            {
                type = "application/json; charset=utf-8";
                return Encoding.UTF8.GetBytes(ServerListJson());
            }
            if (path.EndsWith("config.cfg"))
            {
                type = "text/plain; charset=utf-8";
                return Encoding.UTF8.GetBytes(ConfigText());
            }
            if (path.EndsWith(".png") || path.EndsWith(".jpg"))
            {
                type = "image/png";
                return BlankPng;
            }
            return null;
        }

        /// <summary>ServersInfo (src/ServerListInfo.cs) with this server as its only entry.</summary>
        public string ServerListJson()
        {
            string port = TcpPort.ToString();
            var server = new { server_id = "999", server_name = "s999 本地", ip = "127.0.0.1", port = port,
                bgp_ip = "127.0.0.1", bgp_port = port, state = "0" };
            var info = new { code = 0, error = 0, open_tips = "", update_tips = "", flag = "0", server_list = new[] { server } };
            var options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            return JsonSerializer.Serialize(info, options);
        }

        /// <summary>The key=value lines that GameConfig.InitConfig reads.</summary>
        public string ConfigText()
        {
            string cdn = "http://127.0.0.1:" + HttpPort + "/cdn/";
            return "cache_path=/cache\n"
                + "dev_cdnres_path=" + cdn + "dev\n"
                + "stable_cdnres_path=" + cdn + "stable\n"
                + "beta_cdnres_path=" + cdn + "beta\n";
        }

        // A 1x1 transparent RGBA PNG: signature; IHDR (1x1, 8 bits, colour type 6); IDAT, the zlib
        // stream of one filter byte and four zero bytes; IEND; each chunk ends with its CRC-32.
        public static readonly byte[] BlankPng =
        {
            137, 80, 78, 71, 13, 10, 26, 10,
            0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0, 31, 21, 196, 137,
            0, 0, 0, 13, 73, 68, 65, 84, 120, 156, 99, 96, 96, 96, 96, 0, 0, 0, 5, 0, 1, 165, 246, 69, 64,
            0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130,
        };
    }
}
