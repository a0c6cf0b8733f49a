/*
 * Builds a JavaScript settings file for a Leaflet map from a list of recorded positions. Run
 * collects the points along with the map and continent of the last record. It then loads that
 * map's metadata, either from a cached maps.json or from GuildWars2Api when the cache is missing
 * or at least 12 hours old. Next it renders one tile layer per floor and writes every value as a
 * JavaScript variable to Web\js\generated.data.js. The owning HistoryForm is told of success
 * through FinishedMapCreation and receives any error through MessageParent, and StopRunning is
 * polled between records and between floors to end the run early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GW2Plotty.Utilities;
using Newtonsoft.Json;

namespace GW2Plotty.Forms {
    public class MapRunner {
        #region Variables

        /// <summary>
        /// Form that is notified when the script is written or when generation fails.
        /// </summary>
        private readonly HistoryForm _parent;

        #endregion

        #region Getters/Setters

        /// <summary>
        /// log4net Logging
        /// </summary>
        private log4net.ILog Log {
            get { return log4net.LogManager.GetLogger(GetType()); }
        }

        /// <summary>
        /// Guards Run against being started again while a run is in progress.
        /// </summary>
        public bool CurrentlyRunning {
            get;
            set;
        }

        public bool StopRunning {
            get;
            set;
        }

        public List<Database.ORM.History> Records {
            get;
            set;
        }

        public Dictionary<string, string> options {
            get;
            set;
        }

        #endregion

        #region Constructors

        public MapRunner(HistoryForm theParent) {
            _parent = theParent;
            StopRunning = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// If Records is null, the foreach throws and the outer catch hands the error to the parent
        /// form.
        /// </summary>
        public void Run() {
            if (CurrentlyRunning) {
                return;
            }
            CurrentlyRunning = true;
            try {
                string paths;
                // Defaults used when Records is empty: map 50, continent 1, floor 1.
                int defaultFloor = 1, continent = 1;
                long map_id = 50;
                int min_zoom = 3, max_zoom = 7, useZoom = 5;
                List<string> exploredPaths = new List<string>();
                foreach (var record in Records) {
                    if (StopRunning) {
                        return;
                    }
                    // Invariant culture keeps number formatting independent of the machine's
                    // locale, so records (10,20) and (30,40) give "[10,20]" and "[30,40]".
                    exploredPaths.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0},{1}]", record.x, record.y));
                    // Each record overwrites these, so the last record decides which map and
                    // continent are used.
                    continent = record.continentid;
                    map_id = record.mapid;
                }
                paths = string.Format("[{0}]", string.Join(",", exploredPaths));

                // Continent 2 tiles stop one zoom level earlier, so its maximum zoom drops from 7
                // to 6.
                if (continent == 2) {
                    max_zoom = 6;
                }

                List<int> floors = new List<int>();
                List<int> southWest = new List<int>();
                List<int> northEast = new List<int>();
                try {
                    bool doDownload = false;
                    string webMapLocation = string.Format("{0}\\Web\\js\\json\\maps.json",
                        AppDomain.CurrentDomain.BaseDirectory);
                    if (File.Exists(webMapLocation)) {
                        FileInfo fi = new FileInfo(webMapLocation);
                        // A cache file whose last write is 12 or more hours old counts as stale
                        // and is fetched again.
                        if (fi.LastWriteTimeUtc <= DateTime.UtcNow.AddHours(-12)) {
                            doDownload = true;
                        }
                    }
                    else {
                        doDownload = true;
                    }
                    string webMaps = string.Empty;
                    if (doDownload) {
                        webMaps = GuildWars2Api.GetMapData(map_id);
                    }
                    else {
                        webMaps = File.ReadAllText(webMapLocation);
                    }
                    // If anything here fails, the error goes to the window and no script is written.
                    dynamic mapjson = JsonConvert.DeserializeObject(webMaps);
                    // The map id is used as a string key into the "maps" object; a missing key
                    // makes these lines throw, and the rethrow below sends the error to the outer
                    // catch.
                    defaultFloor = mapjson.maps[map_id.ToString()].default_floor;
                    floors = mapjson.maps[map_id.ToString()].floors.ToObject<List<int>>();
                    southWest = mapjson.maps[map_id.ToString()].continent_rect[0].ToObject<List<int>>();
                    northEast = mapjson.maps[map_id.ToString()].continent_rect[1].ToObject<List<int>>();
                }
                catch (Exception ex) {
                    Log.Error("Could not parse Map Data JSON", ex);
                    throw;
                }

                string foundLayers = string.Empty;
                try {
                    // Doubled braces survive formatting as Leaflet's {s}, {z}, {x} and {y}
                    // placeholders. For floor 1 on continent 1 the URL becomes
                    // tiles{s}.guildwars2.com/1/1/{z}/{x}/{y}.jpg, with the continent placed
                    // before the floor.
                    foundLayers = "var layer_{0} = L.tileLayer('https://tiles{{s}}.guildwars2.com/{1}/{0}/{{z}}/{{x}}/{{y}}.jpg', {{ id: 'layer_{0}', minZoom: {2}, maxZoom: {3}, attribution: attribution, subdomains: ['1','2','3','4'] }});\r\n";
                    StringBuilder sbLayers = new StringBuilder();
                    string floorLayerName = string.Empty;
                    List<string> layerNameDetails = new List<string>();
                    for (int i = 0; i < floors.Count; i++) {
                        if (StopRunning) {
                            return;
                        }
                        sbLayers.AppendFormat(foundLayers, floors[i], continent, min_zoom, max_zoom);
                        // The layer matching the map's default floor becomes the one listed in
                        // "layers".
                        if (floors[i] == defaultFloor) {
                            floorLayerName = string.Format("layer_{0}", floors[i]);
                        }
                        layerNameDetails.Add(string.Format("\"Floor {0}\": layer_{0}", floors[i]));
                    }
                    // If no listed floor matches the default floor, the default floor's layer name
                    // is used anyway.
                    if (string.IsNullOrEmpty(floorLayerName))
                        floorLayerName = string.Format("layer_{0}", defaultFloor);
                    foundLayers = string.Format(
                        "var defaultZoom = {3};\r\n{0}var layers = [{1}];\r\nvar layerNames = {{{2}}};\r\n",
                        sbLayers.ToString(), floorLayerName,
                        string.Join(",", layerNameDetails), useZoom);
                }
                catch (Exception ex) {
                    Log.Error("Error generating layer info", ex);
                    // On failure, a single fixed layer for floor 1 on continent 1 with zoom 3 to 7
                    // is written instead.
                    foundLayers =
                        "var defaultZoom = 5;\r\nvar layer_1 = L.tileLayer('https://tiles{s}.guildwars2.com/1/1/{z}/{x}/{y}.jpg', { id: 'layer_1', minZoom: 3, maxZoom: 7, attribution: attribution, subdomains: ['1','2','3','4'] });\r\nvar layers = [layer_1];\r\nvar layerNames = {\"Floor 1\": layer_1};\r\n";
                }

                var javascriptConfigData =
                    "var floor = {0};\r\nvar floors = {1};\r\nvar continent = {2};\r\nvar min_zoom = {3};\r\nvar max_zoom = {4};\r\n{5}var paths = [{6}];\r\nvar southWest = {7};\r\nvar northEast = {8};\r\n\r\n";
                // The floor list and both corners of the continent rectangle are serialized to
                // JSON arrays, for example [1,2] for the floors.
                javascriptConfigData = string.Format(javascriptConfigData, defaultFloor,
                    JsonConvert.SerializeObject(floors),
                    continent, min_zoom, max_zoom, foundLayers, paths,
                    JsonConvert.SerializeObject(southWest),
                    JsonConvert.SerializeObject(northEast));

                string generatedData = string.Format("{0}Web\\js\\generated.data.js", AppDomain.CurrentDomain.BaseDirectory);
                System.IO.File.WriteAllText(generatedData, javascriptConfigData);
                // The parent is notified only after the file has been written.
                _parent.FinishedMapCreation();
            }
            catch (Exception ex) {
                _parent.MessageParent("There was an error whilst generating map data.", ex);
            }
            CurrentlyRunning = false;
        }

        #endregion
    }
}
