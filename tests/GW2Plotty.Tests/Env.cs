using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GW2Plotty.Database;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GW2Plotty.Tests
{
    /// <summary>
    /// The program's folder as the tests run it: settings.ini pointing the web API and the record
    /// server at a listener of the tests, a fresh Plotty.db on demand, and a MumbleLink block.
    /// </summary>
    internal static class Env
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        public static readonly string Url;
        public static readonly List<string> Requests = new List<string>();
        /// <summary>Answers a request (path and query, body) with a status and a body.</summary>
        public static Func<string, string, Tuple<int, string>> Answer;
        public const string Maps = "{\"maps\":{" +
            "\"15\":{\"map_name\":\"Queensdale\",\"default_floor\":1,\"floors\":[1,3,2,0],\"continent_id\":1,\"map_rect\":[[-43008,-27648],[43008,30720]],\"continent_rect\":[[9856,11648],[13440,14080]]}," +
            "\"38\":{\"map_name\":\"Eternal Battlegrounds\",\"default_floor\":3,\"floors\":[3],\"continent_id\":2,\"map_rect\":[[-36864,-36864],[36864,36864]],\"continent_rect\":[[8958,12798],[12030,15870]]}}}";
        private static readonly MemoryMappedViewAccessor link;
        // Held, so that the block keeps its name while the program opens it.
        private static readonly MemoryMappedFile block;

        static Env()
        {
            // A program's base directory ends with a separator, and its code counts on it; the
            // test runner's domain has none. Mono keeps it in the domain's own setup.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = Dir;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = string.Format("http://127.0.0.1:{0}/", ((IPEndPoint)probe.LocalEndpoint).Port);
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() => { while (true) Reply(listener.GetContext()); }) { IsBackground = true }.Start();
            ResetAnswer();
            File.WriteAllText(Path.Combine(Dir, "settings.ini"), string.Format(
                "[Main]\nsave_delay_seconds=7\nsave_days_history=9\nuser_agent=Tests\n[Server]\nrecord_server_url={0}record\nview_server_url={0}view\n" +
                "[GW2API]\napi_v1_maps={0}v1/maps.json?map_id={{id}}\napi_v2_continents={0}v2/continents\napi_v2_account={0}v2/account?access_token={{token}}\n" +
                "[Game]\nprocess_names=\n[Logging]\nverbose=false\n", Url));
            // Process.Start of the map page goes to xdg-open, which then runs this "browser".
            Environment.SetEnvironmentVariable("BROWSER", "true");
            block = MemoryMappedFile.CreateOrOpen("MumbleLink", 5460);
            link = block.CreateViewAccessor();
        }

        /// <summary>The web API as the tests know it; the record server takes every record.</summary>
        public static void ResetAnswer()
        {
            Answer = (path, body) =>
            {
                if (path.StartsWith("/v1/maps.json?map_id=15") || path.StartsWith("/v1/maps.json?map_id=38")) return Tuple.Create(200, Maps);
                if (path.StartsWith("/v2/continents")) return Tuple.Create(200, "{\"id\":1,\"name\":\"Tyria\"}");
                if (path == "/v2/account?access_token=KNOWN-KEY") return Tuple.Create(200, "{\"name\":\"Known.1234\"}");
                if (path.StartsWith("/record")) return Tuple.Create(200, "{\"success\":true}");
                return Tuple.Create(path.StartsWith("/v2/account") ? 401 : 404, "{\"text\":\"no\"}");
            };
            lock (Requests) Requests.Clear();
        }

        private static void Reply(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string path = context.Request.Url.PathAndQuery;
            lock (Requests) Requests.Add(path + (body.Length > 0 ? " " + body : ""));
            Tuple<int, string> answer = Answer(path, body);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer.Item2);
            context.Response.StatusCode = answer.Item1;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static string[] RequestsTo(string path)
        {
            lock (Requests) return Requests.Where(r => r.StartsWith(path)).ToArray();
        }

        /// <summary>A new Plotty.db as the program creates it, then the given SQL.</summary>
        public static void FreshDb(params string[] sql)
        {
            File.Delete(Path.Combine(Dir, "Plotty.db"));
            var db = new PlottyDB();
            foreach (string command in sql) db.command(command);
            db.close();
        }

        /// <summary>A MainForm over a fresh database with a player, shown: its poll runs.</summary>
        public static MainForm StartedForm(params string[] sql)
        {
            ResetAnswer();
            FreshDb(new[] { "UPDATE options SET data = 'Tester' WHERE field = 'player_name';" }.Concat(sql).ToArray());
            var form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>Closes the form after its splash has hidden, as a user would.</summary>
        public static void Close(Form form)
        {
            Until(() => !form.Visible);
            form.Close();
        }

        /// <summary>Writes the game's MumbleLink block: position in metres, context and identity.</summary>
        public static void WriteLink(uint mapId, float x, float z, string identity, byte[] sockaddr)
        {
            link.WriteArray(8, new[] { x, 0f, z, 1f, 0f, 0f }, 0, 6);
            link.WriteArray(568, new[] { 0f, 0f, 1f }, 0, 3);
            char[] chars = (identity + "\0").ToCharArray();
            link.WriteArray(592, chars, 0, chars.Length);
            link.WriteArray(1108, sockaddr, 0, sockaddr.Length);
            link.Write(1108 + 28, mapId);
        }

        /// <summary>Pumps the window messages until the condition holds, at most ten seconds.</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>When a dialog of type T shows, hands it to answer (which closes it).</summary>
        public static void OnDialog<T>(Action<T> answer) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }
    }
}
