using System;
using System.Diagnostics;
using System.Net;
using GW2Plotty.Database;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GW2Plotty.Utilities
{
    /// <summary>
    /// Static helpers shared by the whole app: game process detection plus calls to the game's web
    /// API, with endpoints and settings read from the ini file.
    /// </summary>
    public class GuildWars2Api
    {
        static String process_name = String.Empty;
        private static DateTime processCheckTime;
        private static Boolean processCheckWait = false;

        private static ILog Log
        {
            get { return LogManager.GetLogger(typeof(GuildWars2Api)); }
        }

        private static void verbose(String str)
        {
            // The setting is read again on every call, so verbose logging can be turned on without
            // restarting.
            if (IniSettings.GetValue("verbose", "Logging").ToLower().Equals("true"))
                Log.Debug(str);
        }

        private static void verbose(String str, Exception e)
        {
            if (IniSettings.GetValue("verbose", "Logging").ToLower().Equals("true"))
                Log.Error(str, e);
        }

        public static Boolean GameRunning()
        {
            var sProcessTargets = IniSettings.GetValue("process_names", "Game");

            // With no configured names the game is always treated as running and no scan is done.
            if (string.IsNullOrEmpty(sProcessTargets)) return true;

            // Wait for more than a second in between process checks. 
            if (processCheckWait)
            {
                // processCheckTime was set one second ahead, and this compares against one second
                // ago, so the pause lasts about two seconds; a failed check at 10:00:00 keeps
                // returning false until about 10:00:02.
                if (processCheckTime >= DateTime.UtcNow.AddSeconds(-1d))
                {
                    // While paused, no processes are scanned and the game is reported as not
                    // running.
                    return false;
                }
                verbose("Process monitor waited a second.");
                processCheckWait = false;
            }

            // if there is no process name cached, need to hunt for it.
            if (string.IsNullOrEmpty(process_name))
            {
                verbose("Process name has not been cached. Searching for the process with a name like: " + sProcessTargets);
                // Entries are not trimmed, so "a, b" tries " b" with a leading space. Empty entries
                // are dropped, as every file name would contain one.
                String[] sProcesses = sProcessTargets.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                // The process list is fetched again for every target; targets are tried in
                // configured order and the first match wins.
                foreach (var sTarget in sProcesses)
                {
                    // Update browser process handle
                    var procs = Process.GetProcesses();
                    foreach (var proc in procs)
                    {
                        // Under Mono the name is read on first use and throws for a process that ended
                        // after the list was taken; such a process is skipped.
                        try { verbose("Process name: " + proc.ProcessName); } catch (InvalidOperationException) { continue; }

                        // Skip any process whose name contains "plotty".
                        if (proc.ProcessName.ToLower().Contains("plotty"))
                        {
                            verbose("The process is Plotty, so ingoring.");
                            continue;
                        }

                        // First going with just name matches.
                        if (proc.ProcessName.ToLower().Equals(sTarget.ToLower()))
                        {
                            verbose("Matched Process name on whole name");
                            // Caches the real process name, not the configured target, so later
                            // checks use an exact name lookup.
                            process_name = proc.ProcessName;
                            return true;
                        }
                        else
                        {
                            // Reading MainModule can throw for processes this one may not inspect;
                            // the error is only logged and the scan moves on.
                            try
                            {
                                verbose("Couldn't find a name match. Trying a Filename check using the module.");
                                // Process of last resort: Look for filenames that contain names - this process sucks because of process exclusions.  
                                if (proc.MainModule.FileName.ToLower().Equals("plotty"))
                                {
                                    verbose("The module is Plotty. Ignoring.");
                                    continue;
                                }
                                if (proc.MainModule.FileName.ToLower().Contains(sTarget.ToLower()))
                                {
                                    verbose("Matched Filename by name alone");
                                    process_name = proc.ProcessName;
                                    return true;
                                }
                            }
                            catch (Exception e)
                            {
                                verbose("Exception thrown whilst pulling process info", e);
                            }

                            verbose(String.Format("Process {0} does not match target {1}", proc.ProcessName, sTarget));
                        }
                    }
                }
            }
            else
            {
                verbose("Process name cached. Looking for: " + process_name);
                //If we have processes matching the cached name, return true;
                if (Process.GetProcessesByName(process_name).Length > 0)
                {
                    verbose("Found the target process " + process_name + " in memory.");
                    return true;
                }
                verbose("Could not find the process " + process_name + " in memory.");
            }
            // Set a flag to wait a second before checking processes again.
            processCheckWait = true;
            processCheckTime = DateTime.UtcNow.AddSeconds(1d);
            return false;
        }

        private static String GetJsonFromApi(String url)
        {
            using (var wc = new WebClient())
            {
                var db = new PlottyDB();
                // A user agent stored in the database takes precedence; the ini value is only a
                // fallback.
                var options = db.getOptionsAsDictionary("");

                if (!options.ContainsKey("user_agent"))
                {
                    options.Add("user_agent", IniSettings.GetValue("user_agent", "GW2API"));
                }

                wc.Headers.Add("user-agent", options["user_agent"]);
                // Throws on network or HTTP errors; each public caller catches these and returns
                // an empty string.
                return wc.DownloadString(url);
            }

        }

        public static String GetContinentName(Int32 id)
        {
            var sName = string.Empty;

            try
            {
                var json = GetJsonFromApi(String.Format("{0}?id={1}", IniSettings.GetValue("api_v2_continents", "GW2API"), id));
                if (!string.IsNullOrEmpty(json))
                {
                    dynamic dyn = JsonConvert.DeserializeObject(json);
                    // Expects a top-level "name" field; any other shape throws and is logged,
                    // leaving the empty name.
                    sName = dyn.name.Value.ToString();
                }
            }
            catch (Exception e)
            {
                Log.Error("Exception thrown getting Continent Name for id:" + id, e);
            }

            return sName;
        }

        /// <summary>
        /// Use the GW2 Api to get the map data for a particular
        /// region (as determined by the provided map id)
        /// </summary>
        /// <returns></returns>
        public static String GetMapData(Int64 mapId)
        {
            try
            {
                // The configured URL must contain an {id} placeholder for the map id.
                return GetJsonFromApi(IniSettings.GetValue("api_v1_maps", "GW2API").Replace("{id}",mapId.ToString()));
            }
            catch (Exception e)
            {
                Log.Error("Exception calling GW2 API for Map Data.", e);
                return string.Empty;
            }
        }

        public static String GetAccountForApiKey(String key)
        {
            try
            {
                // The configured URL must contain a {token} placeholder, which is replaced with
                // the key as given.
                return GetJsonFromApi(IniSettings.GetValue("api_v2_account", "GW2API").Replace("{token}", key));
            }
            catch (Exception e)
            {
                Log.Error("Exception thrown trying to get the API Key info.", e);
                return string.Empty;
            }
        }
    }
}
