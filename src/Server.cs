/*
 * Talks to two HTTP endpoints. send pushes one History position record to ServerUrl as a GET query
 * and tallies the outcome. sendStatistics posts an encrypted, hand-built JSON object of OS, CPU
 * and GPU WMI properties to UpdateUrl. checkupdate asks UpdateUrl whether a newer build exists.
 * The public properties are shared state that callers set before calling: ServerUrl, SaveTag and
 * PlayerName feed send, while UpdateUrl, BuildVersion and PlayerName feed the other two. Each
 * method catches its own exceptions and logs them, so callers learn of failure only through return
 * values.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Text;
using System.Web;

using GW2Plotty.Database.ORM;

using log4net;

using Newtonsoft.Json;

#endregion Using Directives

namespace GW2Plotty
{
    public class Server
    {
        public string ServerUrl { get; set; }
        public string SaveTag { get; set; }
        public string UpdateUrl { get; set; }
        public string BuildVersion { get; set; }
        public string PlayerName { get; set; }

        /// <summary>
        /// Resolved on every access rather than cached; the logger is keyed by the runtime type, so
        /// a subclass logs under its own name.
        /// </summary>
        ILog Log { get { return LogManager.GetLogger(GetType()); } }

        public Server()
        {
        }

        /// <summary>
        /// Returns a fresh tally with keys pass, fail and dup. At most one of them is raised to 1,
        /// so a caller can add several results together. If the request itself throws, all three
        /// stay 0. May set history.player as a side effect.
        /// </summary>
        public Dictionary<string, int> send(History history)
        {
            Dictionary<string, int> response = new Dictionary<string, int>();
            response.Add("pass", 0);
            response.Add("fail", 0);
            response.Add("dup", 0);

            try
            {
                // A record that names another player is refused before any network call and counts
                // as one fail; the comparison ignores case, so "Bob" and "bob" match.
                if (!String.IsNullOrEmpty(history.player) && PlayerName.ToLower() != history.player.ToLower())
                {
                    response["fail"] = response["fail"] + 1;
                    return response;
                }

                // A record with no player is claimed for the current PlayerName, which changes the
                // caller's History object and is the value sent.
                if (String.IsNullOrEmpty(history.player))
                {
                    history.player = PlayerName;
                }

                // Only the text fields are URL-encoded; numeric and flag fields are written with
                // their invariant string form. An empty server_ip is sent as an empty parameter, not
                // left out.
                String url = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}?continent={1}&world={2}&key={3}&map={4}&player={5}&character={6}&x={7}&y={8}&z={9}&rotation={10}&commander={11}&created={12}&server={13}",
                                           ServerUrl,
                                           history.continentid,
                                           history.worldid,
                                           HttpUtility.UrlEncode(SaveTag),
                                           history.mapid,
                                           HttpUtility.UrlEncode(history.player),
                                           HttpUtility.UrlEncode(history.name),
                                           history.x,
                                           history.y,
                                           history.z,
                                           history.camera,
                                           history.commander,
                                           history.created,
                                           HttpUtility.UrlEncode(String.IsNullOrEmpty(history.server_ip) ? "" : history.server_ip)
                );

                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";

                String responseFromServer = String.Empty;
                // GetResponse throws for error HTTP statuses and network failures; those reach the
                // outer catch, which leaves every count at zero.
                using (var _response = (HttpWebResponse)request.GetResponse())
                {
                    using (var dataStream = _response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(dataStream))
                        {
                            responseFromServer = reader.ReadToEnd();
                        }
                    }

                    #region Command Processing
                    try
                    {
                        dynamic responseJson = JsonConvert.DeserializeObject(responseFromServer);
                        // success is compared as text, so JSON false and the string "False" both
                        // count as failure, and anything else, including true, counts as a pass. A
                        // missing success field makes the dynamic ToString call throw, which lands
                        // in the catch below as a fail.
                        if(responseJson.success.ToString().ToLower().Equals("false"))
                        {
                            Log.ErrorFormat("SendToServer send returned: {0}", responseJson.error);
                            // A failed reply counts as a duplicate only if duplicate is present
                            // and reads true as text; for example {success:false, duplicate:true}
                            // gives dup=1, while {success:false} gives fail=1.
                            dynamic duplicate = responseJson.duplicate != null && responseJson.duplicate.ToString().ToLower().Equals("true");

                            if (duplicate)
                            {
                                response["dup"] = response["dup"] + 1;
                            }
                            else
                            {
                                response["fail"] = response["fail"] + 1;
                            }
                        }
                        else
                        {
                            response["pass"] = response["pass"] + 1;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("SendToServer send JSON Exception", e);
                        response["fail"] = response["fail"] + 1;
                    }
                    #endregion Command Processing
                }
            }
            catch (Exception e)
            {
                Log.Error("SendToServer send General Exception", e);
            }

            return response;
        }


        public void sendStatistics()
        {
            // Builds the inside of a JSON object by hand, without the outer braces, which are
            // added once all sections are done. Every later entry starts with a comma, so time has
            // to be appended first.
            StringBuilder send = new StringBuilder();
            send.AppendFormat("\"time\":\"{0}\"", Utilities.Common.ToUnixTime(DateTime.UtcNow));
            send.AppendFormat(",\"player\":\"{0}\"", PlayerName);
            send.AppendFormat(",\"build\":\"{0}\"",BuildVersion);

            try
            {
                // Only the first WMI instance is read, so with several processors or video
                // controllers the rest are ignored. If the query fails or returns nothing, First
                // throws, and only that section is logged and dropped while the others still run.
                ManagementObject os = new ManagementObjectSearcher("select * from Win32_OperatingSystem").Get().Cast<ManagementObject>().First();
                foreach (PropertyData property in os.Properties)
                {
                    if (property.Value != null)
                    {
                        // Keys become os_ plus the lower-cased property name with spaces turned to
                        // underscores, and properties with null values are skipped. Names and
                        // values are URL-encoded here inside the plaintext, apart from the later
                        // encoding of the encrypted whole.
                        send.AppendFormat(",\"os_{0}\":\"{1}\"", HttpUtility.UrlEncode(property.Name.ToLower().Replace(" ", "_")), HttpUtility.UrlEncode(property.Value.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception getting OS stats", ex);
            }

            try
            {
                ManagementObject cpu = new ManagementObjectSearcher("select * from Win32_Processor").Get().Cast<ManagementObject>().First();
                foreach (PropertyData property in cpu.Properties)
                {
                    if (property.Value != null)
                    {
                        send.AppendFormat(",\"cpu_{0}\":\"{1}\"", HttpUtility.UrlEncode(property.Name.ToLower().Replace(" ", "_")), HttpUtility.UrlEncode(property.Value.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception getting CPU stats", ex);
            }

            try
            {
                ManagementObject gpu = new ManagementObjectSearcher("select * from Win32_VideoController").Get().Cast<ManagementObject>().First();
                foreach (PropertyData property in gpu.Properties)
                {
                    if (property.Value != null)
                    {
                        send.AppendFormat(",\"gpu_{0}\":\"{1}\"", HttpUtility.UrlEncode(property.Name.ToLower().Replace(" ", "_")), HttpUtility.UrlEncode(property.Value.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception getting GPU stats", ex);
            }

            // The doubled braces in the format string emit a literal { and }, which wrap the
            // collected pairs into one object.
            string send_data = string.Format("{{{0}}}", send.ToString());
            // The plaintext is encrypted before sending, with a key obtained by passing a fixed
            // string through GetMD5.
            send_data = Utilities.Cryptography.Encrypt(send_data, Utilities.Cryptography.GetMD5("STATISTICS_KEY_PLACEHOLDER"));

            String url = String.Format("{0}/0/stats", UpdateUrl);
            // The ciphertext is URL-encoded as the single form field data, matching the form
            // content type set below.
            String post = String.Format("data={0}", HttpUtility.UrlEncode(send_data));

            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // UploadString sends a POST by default. Any failure is only logged, so
                    // statistics are best effort and the method gives the caller no result.
                    client.UploadString(url, post);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error thrown whilst doing upload. ", ex);
            }

        }

        /// <summary>
        /// Returns true only when the server reports success and its update field reads available
        /// as text, case ignored. Any error, refusal or parse failure yields false.
        /// </summary>
        public bool checkupdate()
        {
            bool update = false;
            try
            {
                // The current build is part of the path; for example, BuildVersion 1.2 requests
                // UpdateUrl followed by /1.2/json.
                String url = String.Format("{0}/{1}/json", UpdateUrl, BuildVersion);
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";

                String responseFromServer = String.Empty;
                using (var _response = (HttpWebResponse)request.GetResponse())
                {
                    using (var dataStream = _response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(dataStream))
                        {
                            responseFromServer = reader.ReadToEnd();
                        }
                    }

                    #region Command Processing
                    try
                    {
                        dynamic responseJson = JsonConvert.DeserializeObject(responseFromServer);
                        // As in send, success is matched as text. A false reply is logged with its
                        // error field and leaves update false.
                        if(responseJson.success.ToString().ToLower().Equals("false"))
                        {
                            Log.ErrorFormat("SendToServer update returned: {0}", responseJson.error);
                        }
                        else
                        {
                            if (responseJson.update != null && responseJson.update.ToString().ToLower().Equals("available"))
                            {
                                update = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("SendToServer update JSON Exception", e);
                    }
                    #endregion Command Processing
                }
            }
            catch (Exception e)
            {
                Log.Error("SendToServer update General Exception", e);
            }

            return update;
        }

    }
}
