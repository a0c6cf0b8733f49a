using System;
using GW2Plotty.Utilities;
using log4net;
using Newtonsoft.Json;

namespace GW2Plotty.Interface
{
    /// <summary>
    /// The current map from the web API: its rectangle in map inches (m*) and in continent
    /// coordinates (c*), and the player's last position and rotations on it.
    /// </summary>
    public class Map
    {
        private ILog Log { get { return LogManager.GetLogger(GetType()); } }

        public long currentID;
        public long worldID;
        public int continentId;
        public string currentName = string.Empty;
        public string continentName = string.Empty;
        public float mLeft, mTop, mWidth, mHeight;
        public float cLeft, cTop, cWidth, cHeight;
        public float playerPosX, playerPosY;
        public double cameraRotation, facingRotation;

        /// <summary>
        /// Loads map id from the v1 maps answer. When the answer fails or lacks the map, the map
        /// keeps what it had.
        /// </summary>
        public void GetData(long id)
        {
            try
            {
                dynamic data = JsonConvert.DeserializeObject(GuildWars2Api.GetMapData(id));
                dynamic map = data.maps[id.ToString()];
                dynamic mapRect = map.map_rect, continentRect = map.continent_rect;
                string name = map.map_name;
                int continent = map.continent_id;
                float[] m = { mapRect[0][0], mapRect[0][1], mapRect[1][0], mapRect[1][1] };
                float[] c = { continentRect[0][0], continentRect[0][1], continentRect[1][0], continentRect[1][1] };

                currentName = name;
                continentId = continent;
                mLeft = m[0]; mTop = m[1]; mWidth = m[2] - m[0]; mHeight = m[3] - m[1];
                cLeft = c[0]; cTop = c[1]; cWidth = c[2] - c[0]; cHeight = c[3] - c[1];
                continentName = GuildWars2Api.GetContinentName(continentId);
                currentID = id;
            }
            catch (Exception ex)
            {
                Log.Error("Could not read the map data for map " + id, ex);
            }
        }

        public void UpdateCoordinate(double camera, double facing)
        {
            cameraRotation = camera;
            facingRotation = facing;
        }
    }
}
