/*
 * Drives the game-link path: Env.WriteLink fills the block with a map id, position, identity JSON
 * and a server socket address, MumbleLink.parse reads it, and Player.parse turns it into player
 * values. A started MainForm then either saves each position as a history row or posts it to
 * /record, depending on the option set by SQL before start. Tests poll with Until before closing
 * the form and asserting. Map lookup and game-process detection are also checked on their own.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GW2Plotty.Database.ORM;
using GW2Plotty.Interface;
using GW2Plotty.Utilities;
using Xunit;

namespace GW2Plotty.Tests
{
    public class PositionTests
    {
        /// <summary>
        /// Supplies the name, map, world and commander flag; the name is stored as "Some+Char".
        /// </summary>
        private const string Identity = "{\"name\":\"Some Char\",\"profession\":1,\"map_id\":15,\"world_id\":1008,\"commander\":true}";
        // sockaddr_in: family 2, port 6112 big-endian, address 203.0.113.7
        private static readonly byte[] Server = { 2, 0, 0x17, 0xE0, 203, 0, 113, 7 };

        [Fact]
        public void MonitorPositionWritesTheGamePositionAsAContinentRow()
        {
            // Position 0,0 on map 15 is expected to come out as continent coordinates 11648, 12928
            // in the saved row.
            Env.WriteLink(15, 0f, 0f, Identity, Server);
            MainForm form = Env.StartedForm("UPDATE options SET data = 'True' WHERE field = 'save_position';");
            Env.Until(() => form.db.getHistory("SELECT * FROM history;").Any());
            Env.Close(form);

            History row = form.db.getHistory("SELECT * FROM history;").First();
            Assert.Equal(11648f, row.x);
            Assert.Equal(12928f, row.y);
            Assert.Equal(15, row.mapid);
            Assert.Equal("Queensdale", row.mapname);
            Assert.Equal(1, row.continentid);
            Assert.Equal("Tyria", row.continentname);
            Assert.Equal(1008, row.worldid);
            Assert.Equal("Some+Char", row.name);
            Assert.Equal("Tester", row.player);
            Assert.Equal("203.0.113.7", row.server_ip);
            Assert.Equal(1, row.commander);
            // With only save_position set, nothing is posted.
            Assert.Empty(Env.RequestsTo("/record"));
        }

        [Fact]
        public void RecordToServerSendsEachPositionWithoutStoringIt()
        {
            Env.WriteLink(15, 0f, 0f, Identity, Server);
            MainForm form = Env.StartedForm("UPDATE options SET data = 'True' WHERE field = 'post_server';");
            Env.Until(() => Env.RequestsTo("/record").Any());
            Env.Close(form);

            string record = Env.RequestsTo("/record").First();
            // The plus sign of the stored name is URL-encoded as %2b in the query.
            Assert.Contains("map=15&player=Tester&character=Some%2bChar&x=11648&y=12928", record);
            Assert.Contains("&server=203.0.113.7", record);
            // With only post_server set, history stays empty.
            Assert.Empty(form.db.getHistory("SELECT * FROM history;"));
        }

        [Fact]
        public void HotKeyMarksOnlyTheNextRowAsFavourite()
        {
            Env.WriteLink(15, 0f, 0f, Identity, Server);
            // save_delay 0 keeps rows arriving quickly, so a later row without the flag shows up
            // soon after the hot key.
            MainForm form = Env.StartedForm(
                "UPDATE options SET data = 'True' WHERE field = 'save_position';",
                "UPDATE options SET data = '0' WHERE field = 'save_delay';",
                "UPDATE options SET data = 'True' WHERE field = 'hotkey_on';",
                "UPDATE options SET data = '116' WHERE field = 'hotkey_character';");
            Env.Until(() => form.db.getHistory("SELECT * FROM history;").Any());
            // 0x0312 is WM_HOTKEY; passing it to WndProc with id 1 simulates a press of the
            // registered key.
            Env.Call(form, "WndProc", Message.Create(form.Handle, 0x0312, (IntPtr)1, IntPtr.Zero));
            // Waits until a favourite exists and the newest row is not one, so the
            // single-favourite check covers at least one row written after the press.
            Env.Until(() => form.db.getHistory("SELECT * FROM history WHERE favourite = 1;").Any()
                && form.db.getHistory("SELECT * FROM history;").Last().favourite == 0);
            Env.Close(form);

            Assert.Single(form.db.getHistory("SELECT * FROM history WHERE favourite = 1;"));
        }

        [Fact]
        public void AnEmptyEntryInTheProcessListMatchesNoProcess()
        {
            string ini = Path.Combine(Env.Dir, "settings.ini");
            string settings = File.ReadAllText(ini);
            // The trailing comma leaves an empty entry after NoSuchGame; GameRunning must stay
            // false, which shows that the empty name does not match every process.
            File.WriteAllText(ini, settings.Replace("process_names=\n", "process_names=NoSuchGame,\n"));
            // finally puts settings.ini back for the tests that follow.
            try { Assert.False(GuildWars2Api.GameRunning()); }
            finally { File.WriteAllText(ini, settings); }
        }

        [Fact]
        public void PlayerTakesInchesAndTheIPv4ServerFromTheBlock()
        {
            Env.WriteLink(15, 2f, -1f, Identity, Server);
            var link = new MumbleLink();
            var player = new Player();
            link.parse();
            player.parse(link);
            // The link position is in metres and Player scales it by 39.3701 to inches, so 2
            // becomes 78.7402 and -1 becomes -39.3701, compared to three decimals.
            Assert.Equal(2f * 39.3701f, player.x, 3);
            Assert.Equal(-39.3701f, player.z, 3);
            Assert.Equal("203.0.113.7", player.serverAddress);
            Assert.Equal(15, player.mapID);
            Assert.Equal("Some Char", player.identity);
            Assert.True(player.commander);

            // Family 23 is not the IPv4 family 2, so no server address is read and the value is
            // empty.
            Env.WriteLink(15, 0f, 0f, Identity, new byte[] { 23, 0, 0, 0, 1, 2, 3, 4 });
            link.parse();
            player.parse(link);
            Assert.Equal("", player.serverAddress);
        }

        [Fact]
        public void MapKeepsWhatItHadWhenTheAnswerFails()
        {
            Env.ResetAnswer();
            var map = new Map();
            // Map 15 loads, and map 99 gets no usable answer after ResetAnswer; the asserts check
            // that every value stays at map 15's.
            map.GetData(15);
            map.GetData(99);
            Assert.Equal(15, map.currentID);
            Assert.Equal("Queensdale", map.currentName);
            Assert.Equal(-43008f, map.mLeft);
            Assert.Equal(86016f, map.mWidth);
            Assert.Equal(2432f, map.cHeight);
        }
    }
}
