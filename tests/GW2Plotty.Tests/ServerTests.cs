/*
 * Tests Server against the HTTP stub in Env. send posts one history record to ServerUrl and
 * returns counts under "pass", "fail" and "dup", checkupdate queries UpdateUrl with the build, and
 * sendStatistics posts an encrypted payload. NewServer resets the stub reply and fixes the player,
 * tag and build that the requests must carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using GW2Plotty.Database.ORM;
using GW2Plotty.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GW2Plotty.Tests
{
    public class ServerTests
    {
        private static Server NewServer()
        {
            Env.ResetAnswer();
            return new Server { ServerUrl = Env.Url + "record", SaveTag = "Tag", PlayerName = "Bob", UpdateUrl = Env.Url + "update", BuildVersion = "2017.5" };
        }

        private static History Record(string player)
        {
            return new History { continentid = 1, mapid = 15, worldid = 1008, player = player, name = "Some+Char", created = 1500000000, x = 1.5f, y = 2.5f };
        }

        /// <summary>
        /// Formats the three counts as pass/fail/dup, for example "1/0/0".
        /// </summary>
        private static string Counts(Dictionary<string, int> result)
        {
            return string.Format("{0}/{1}/{2}", result["pass"], result["fail"], result["dup"]);
        }

        [Fact]
        public void SendCountsPassDuplicateAndFailure()
        {
            Server server = NewServer();
            // Replies are used in order, one per request that reaches the stub.
            var answers = new Queue<string>(new[] { "{\"success\":true}", "{\"success\":false,\"duplicate\":true,\"error\":\"dup\"}", "{\"success\":false,\"error\":\"no\"}" });
            Env.Answer = (path, body) => Tuple.Create(200, answers.Dequeue());

            Assert.Equal("1/0/0", Counts(server.send(Record("Bob"))));
            // "bob" differs from PlayerName only in case, yet it is still sent and gets the
            // duplicate reply.
            Assert.Equal("0/0/1", Counts(server.send(Record("bob"))));
            Assert.Equal("0/1/0", Counts(server.send(Record("Bob"))));
            // "Alice" is not the configured player, so the record counts as a failure without a
            // request, which leaves three requests for four sends.
            Assert.Equal("0/1/0", Counts(server.send(Record("Alice"))));
            Assert.Equal(3, Env.RequestsTo("/record").Length);
            // Fixes the query order and encoding: key carries SaveTag, the plus sign in the name
            // becomes %2b, and unset z, rotation and commander go out as 0.
            Assert.StartsWith("/record?continent=1&world=1008&key=Tag&map=15&player=Bob&character=Some%2bChar&x=1.5&y=2.5&z=0&rotation=0&commander=0&created=1500000000&server=", Env.RequestsTo("/record")[0]);
        }

        [Fact]
        public void SendTakesThePlayerForAnUnnamedRecordAndCountsBadRepliesOnly()
        {
            Server server = NewServer();
            History record = Record(null);
            // A record without a player takes PlayerName, and the record itself is changed.
            Assert.Equal("1/0/0", Counts(server.send(record)));
            Assert.Equal("Bob", record.player);

            Env.Answer = (path, body) => Tuple.Create(200, "not json");
            // An unparsable reply with status 200 counts as a failure.
            Assert.Equal("0/1/0", Counts(server.send(Record("Bob"))));

            server.ServerUrl = Env.Url + "missing";
            Env.Answer = (path, body) => Tuple.Create(500, "{}");
            // A reply with status 500 lands in no bucket, giving 0/0/0.
            Assert.Equal("0/0/0", Counts(server.send(Record("Bob"))));
        }

        [Fact]
        public void CheckUpdateIsTrueOnlyForAnAvailableUpdate()
        {
            Server server = NewServer();
            string reply = "{\"success\":true,\"update\":\"Available\"}";
            Env.Answer = (path, body) => Tuple.Create(200, reply);
            // Only success true together with update "Available" gives true; the build travels in
            // the path, as in /update/2017.5/json.
            Assert.True(server.checkupdate());
            Assert.Equal("/update/2017.5/json", Env.RequestsTo("/update").Single());

            reply = "{\"success\":true,\"update\":\"none\"}";
            Assert.False(server.checkupdate());
            reply = "{\"success\":false,\"update\":\"available\"}";
            Assert.False(server.checkupdate());
        }

        [Fact]
        public void StatisticsArePostedEncryptedWithTheStatisticsKey()
        {
            Server server = NewServer();
            server.sendStatistics();

            // The recorded request's form body follows the first space, and its data field is
            // Base64.
            string post = Env.RequestsTo("/update/0/stats").Single().Split(' ')[1];
            byte[] sent = Convert.FromBase64String(HttpUtility.ParseQueryString(post)["data"]);
            string key = Cryptography.GetMD5("STATISTICS_KEY_PLACEHOLDER");
            // Decrypts with AES, using as key the ASCII bytes of the MD5 text of the key string
            // and as IV the first 16 sent bytes; the remaining bytes hold a JSON object.
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(Encoding.ASCII.GetBytes(key), sent.Take(16).ToArray()))
            {
                var stats = JObject.Parse(Encoding.UTF8.GetString(decryptor.TransformFinalBlock(sent, 16, sent.Length - 16)));
                Assert.Equal("Bob", (string)stats["player"]);
                Assert.Equal("2017.5", (string)stats["build"]);
                // time must be a Unix time from within the last 60 seconds.
                Assert.InRange(long.Parse((string)stats["time"]), Common.ToUnixTime(DateTime.UtcNow) - 60, Common.ToUnixTime(DateTime.UtcNow));
            }
        }
    }
}
