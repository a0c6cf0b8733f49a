// Stand-in for two servers that cannot be had here, on one loopback port:
// - the game's web API: /v1/maps.json?map_id=, /v2/continents?id=, /v2/account?access_token=,
//   answered from data.json;
// - the program's own server: the record path (Server.send), and under the update path
//   {build}/json and {build}/update (Server.checkupdate) and 0/stats (Server.sendStatistics).
// Requests for other hosts that come in proxy form (http_proxy pointing here) are answered too.
// Usage: Services.exe [--port 8766] [--latest 2017.6]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Services
{
    internal static class Program
    {
        private const string RecordPath = "/plotty/record";
        private const string UpdatePath = "/plotty/update/";

        private static JObject data;
        private static Version latest = new Version(2017, 6);
        private static readonly HashSet<string> records = new HashSet<string>();

        private static void Main(string[] args)
        {
            int port = 8766;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--latest") latest = ParseBuild(args[i + 1]) ?? latest;
            }
            data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json")));

            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            listener.Start();
            Console.WriteLine("Services listening on port {0}; latest build {1}", port, latest);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error answering {0}: {1}", context.Request.Url, ex.Message);
                    Reply(context.Response, 500, new { success = false, error = ex.Message });
                }
            }
        }

        private static void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            var query = request.QueryString;
            if (path == "/v1/maps.json")
            {
                // A missing map_id gives 404 here; the real v1 endpoint then lists every map.
                JToken map = data["maps"][query["map_id"] ?? ""];
                if (map == null) Reply(response, 404, new { text = "no such id" });
                else Reply(response, 200, new JObject { { "maps", new JObject { { query["map_id"], map } } } });
            }
            else if (path == "/v2/continents")
            {
                // Only id and name come back here; the real continent answer also carries
                // dimensions, zoom levels and floors.
                JToken name = data["continents"][query["id"] ?? ""];
                if (name == null) Reply(response, 404, new { text = "no such id" });
                else Reply(response, 200, new { id = int.Parse(query["id"]), name = (string)name });
            }
            else if (path == "/v2/account")
            {
                // Only name comes back here; the real account answer also carries the account id,
                // world and guilds.
                JToken name = data["tokens"][query["access_token"] ?? ""];
                if (name == null) Reply(response, 401, new { text = "Invalid access token" });
                else Reply(response, 200, new { name = (string)name });
            }
            else if (path == RecordPath)
            {
                Record(response, query);
            }
            else if (path.StartsWith(UpdatePath))
            {
                string[] parts = path.Substring(UpdatePath.Length).Split('/');
                string action = parts.Length == 2 ? parts[1] : "";
                if (action == "stats" && request.HttpMethod == "POST")
                    Statistics(request, response);
                else if (action == "json")
                    Update(response, parts[0]);
                else if (action == "update")
                    Reply(response, 200, "text/plain", string.Format("Plotty {0} is the latest build.", latest));
                else
                    Reply(response, 404, new { success = false, error = "Not found" });
            }
            else
            {
                Reply(response, 404, new { success = false, error = "Not found" });
            }
        }

        /// <summary>Keeps each record; a second one of the same player and time is a duplicate.</summary>
        private static void Record(HttpListenerResponse response, System.Collections.Specialized.NameValueCollection query)
        {
            string player = query["player"], created = query["created"];
            if (string.IsNullOrEmpty(player) || string.IsNullOrEmpty(created))
            {
                Reply(response, 200, new { success = false, error = "A record needs a player and a time." });
                return;
            }
            if (!records.Add(player + "\n" + created))
            {
                Reply(response, 200, new { success = false, duplicate = true, error = "This record is already stored." });
                return;
            }
            Console.WriteLine("record: player={0} key={1} character={2} continent={3} map={4} world={5} x={6} y={7} z={8} rotation={9} commander={10} created={11} server={12}",
                player, query["key"], query["character"], query["continent"], query["map"], query["world"], query["x"], query["y"], query["z"],
                query["rotation"], query["commander"], created, query["server"]);
            Reply(response, 200, new { success = true });
        }

        private static void Update(HttpListenerResponse response, string build)
        {
            Version version = ParseBuild(build);
            if (version == null)
                Reply(response, 200, new { success = false, error = "The build must be major.minor." });
            else
                Reply(response, 200, new { success = true, update = version < latest ? "available" : "none" });
        }

        /// <summary>
        /// The data field is Base64 of an IV and AES cipher text under the ASCII of the MD5 of the
        /// statistics key, as Server.sendStatistics makes it.
        /// </summary>
        private static void Statistics(HttpListenerRequest request, HttpListenerResponse response)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            try
            {
                byte[] sent = Convert.FromBase64String(HttpUtility.ParseQueryString(body)["data"] ?? "");
                string key;
                using (MD5 md5 = MD5.Create())
                    key = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes("STATISTICS_KEY_PLACEHOLDER")).Select(b => b.ToString("x2")));
                using (Aes aes = Aes.Create())
                using (ICryptoTransform decryptor = aes.CreateDecryptor(Encoding.ASCII.GetBytes(key), sent.Take(16).ToArray()))
                {
                    byte[] plain = decryptor.TransformFinalBlock(sent, 16, sent.Length - 16);
                    Console.WriteLine("stats: {0}", Encoding.UTF8.GetString(plain));
                }
                Reply(response, 200, new { success = true });
            }
            catch (Exception ex)
            {
                Reply(response, 200, new { success = false, error = "The statistics do not decrypt: " + ex.Message });
            }
        }

        private static Version ParseBuild(string build)
        {
            Match match = Regex.Match(build, @"^(\d+)\.(\d+)$");
            return match.Success ? new Version(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value)) : null;
        }

        private static void Reply(HttpListenerResponse response, int status, object json)
        {
            Reply(response, status, "application/json", JsonConvert.SerializeObject(json));
        }

        private static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
