// Stand-in for the game: writes the MumbleLink shared memory block (5460 bytes) every 50 ms, with
// uiTick counting up and the player walking east at a steady step. Mono keeps a named memory map
// inside one process, so this process also runs the program itself: GW2Plotty.exe in an AppDomain
// of its own, with the program's folder and configuration file, on an STA thread.
// Usage: Gw2-64.exe <program folder> <map id> <character> <world id> <x m> <y m> <z m>
//                   <step m/s> <commander true|false> <server a.b.c.d:port>
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Net;
using System.Text;
using System.Threading;

namespace Gw2
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length < 10)
            {
                Console.WriteLine("Usage: Gw2-64.exe <program folder> <map id> <character> <world id> <x> <y> <z> <step m/s> <commander> <server a.b.c.d:port>");
                Environment.Exit(2);
            }
            // As on Windows, the program's base directory ends with a separator.
            string folder = Path.GetFullPath(args[0]).TrimEnd('/') + "/";
            uint mapId = uint.Parse(args[1]);
            string character = args[2];
            long worldId = long.Parse(args[3]);
            float x = float.Parse(args[4]), y = float.Parse(args[5]), z = float.Parse(args[6]), step = float.Parse(args[7]);
            bool commander = bool.Parse(args[8]);
            string[] server = args[9].Split(':');

            MemoryMappedFile block = MemoryMappedFile.CreateOrOpen("MumbleLink", 5460);
            MemoryMappedViewAccessor link = block.CreateViewAccessor();
            link.Write(0, 2u);
            WriteText(link, 44, "Guild Wars 2");
            WriteText(link, 592, string.Format(
                "{{\"name\":\"{0}\",\"profession\":1,\"race\":0,\"map_id\":{1},\"world_id\":{2},\"team_color_id\":0,\"commander\":{3},\"fov\":0.873}}",
                character.Replace("\"", "\\\""), mapId, worldId, commander ? "true" : "false"));
            link.Write(1104, 48u);
            // The context: a sockaddr_in (family 2, port big-endian, address), then mapId at 28.
            link.Write(1108, (ushort)2);
            link.Write(1110, (byte)(ushort.Parse(server[1]) >> 8));
            link.Write(1111, (byte)ushort.Parse(server[1]));
            link.WriteArray(1112, IPAddress.Parse(server[0]).GetAddressBytes(), 0, 4);
            link.Write(1108 + 28, mapId);

            var writer = new Thread(() =>
            {
                DateTime start = DateTime.UtcNow;
                for (uint tick = 1; ; tick++)
                {
                    float walked = step * (float)(DateTime.UtcNow - start).TotalSeconds;
                    link.WriteArray(8, new[] { x + walked, y, z, 1f, 0f, 0f, 0f, 1f, 0f }, 0, 9);
                    link.WriteArray(556, new[] { x + walked - 5f, y + 2f, z, 1f, 0f, 0f, 0f, 1f, 0f }, 0, 9);
                    link.Write(4, tick);
                    Thread.Sleep(50);
                }
            }) { IsBackground = true };
            writer.Start();
            Console.WriteLine("Game stand-in: map {0}, {1} walking east at {2} m/s from {3},{4},{5}", mapId, character, step, x, y, z);

            AppDomain domain = AppDomain.CreateDomain("GW2Plotty", null, new AppDomainSetup
            {
                ApplicationBase = folder,
                ConfigurationFile = Path.Combine(folder, "GW2Plotty.exe.config")
            });
            var program = new Thread(() => domain.ExecuteAssembly(Path.Combine(folder, "GW2Plotty.exe")));
            program.SetApartmentState(ApartmentState.STA);
            program.Start();
            program.Join();
            // The name lives as long as the block: a collected block would leave the program an empty one.
            GC.KeepAlive(block);
        }

        private static void WriteText(MemoryMappedViewAccessor link, long position, string text)
        {
            char[] chars = (text + "\0").ToCharArray();
            link.WriteArray(position, chars, 0, chars.Length);
        }
    }
}
