/*
 * Turns a MumbleLink snapshot, which its own parse must refresh first, into the player's fields.
 * Position is scaled from metres to inches, and the first and third parts of the avatar and camera
 * front vectors are kept. The map id and IPv4 server address come from the context bytes, and
 * name, world and commander come from the identity JSON when it is present.
 */
using System;
using log4net;
using Newtonsoft.Json;

namespace GW2Plotty.Interface
{
    /// <summary>
    /// The player's state as MainForm uses it, taken from the MumbleLink block.
    /// </summary>
    public class Player
    {
        /// <summary>The game reports metres; the web API's map rectangles are in inches.</summary>
        public const float InchesPerMetre = 39.3701f;

        private ILog Log { get { return LogManager.GetLogger(GetType()); } }

        public float x, y, z;
        public float rotationX, rotationY;
        public float camRotationX, camRotationY;
        public double rotationDegrees;
        public long mapID;
        public long worldID;
        public bool commander;
        public string identity = string.Empty;
        public string serverAddress = string.Empty;

        public unsafe void parse(MumbleLink link)
        {
            x = link.fAvatarPosition[0] * InchesPerMetre;
            y = link.fAvatarPosition[1] * InchesPerMetre;
            z = link.fAvatarPosition[2] * InchesPerMetre;
            rotationX = link.fAvatarFront[0];
            rotationY = link.fAvatarFront[2];
            camRotationX = link.fCameraFront[0];
            camRotationY = link.fCameraFront[2];

            MumbleContext.MemoryMap context = new MumbleContext().ToMap(link.context);
            mapID = context.mapId;
            // A sockaddr: family in bytes 0-1; for IPv4 (2) the address is in bytes 4-7.
            byte* address = context.serverAddress;
            serverAddress = (address[0] | address[1] << 8) == 2
                ? string.Format("{0}.{1}.{2}.{3}", address[4], address[5], address[6], address[7])
                : string.Empty;

            // Without identity text, identity, worldID and commander keep their earlier values.
            if (string.IsNullOrEmpty(link.identity)) return;
            try
            {
                dynamic json = JsonConvert.DeserializeObject(link.identity);
                identity = json.name;
                worldID = json.world_id;
                commander = json.commander;
            }
            catch (Exception ex)
            {
                Log.Error("Could not read the MumbleLink identity: " + link.identity, ex);
            }
        }
    }
}
