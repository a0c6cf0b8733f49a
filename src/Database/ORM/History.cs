/*
 * Turns one History record into a column list and a matching quoted value list for building SQL
 * insert text. getFields returns the comma-joined column names and getValues returns the values in
 * the same order, so callers pair the two strings by position. Both methods must test the same
 * conditions in the same sequence. If one changes without the other, every later value shifts into
 * the wrong column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GW2Plotty.Database.ORM
{
    public class History
    {
        /// <summary>
        /// id is never emitted by getFields or getValues.
        /// </summary>
        public int id { get; set; }
        public int continentid { get; set; }
        public long worldid { get; set; }
        public long mapid { get; set; }
        public string continentname { get; set; }
        public string mapname { get; set; }
        public string player { get; set; }
        public string name { get; set; }
        public long created { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public float z { get; set; }
        public double camera { get; set; }
        public short commander { get; set; }
        public short favourite { get; set; }

        public string server_ip { get; set; }

        /// <summary>
        /// The numeric fields are value types, so their null tests pass and they are always listed.
        /// Only the five strings can drop out, when they are null or empty. For example, with name
        /// as the only string set, the result is
        /// continentid,worldid,mapid,name,created,x,y,z,camera,commander,favourite.
        /// </summary>
        public string getFields()
        {
            List<string> fields = new List<string>();
            if (continentid != null) { fields.Add("continentid"); }
            if (worldid != null) { fields.Add("worldid"); }
            if (mapid != null) { fields.Add("mapid"); }
            if (!string.IsNullOrEmpty(server_ip)) { fields.Add("server_ip"); }
            if (!string.IsNullOrEmpty(continentname)) { fields.Add("continentname"); }
            if (!string.IsNullOrEmpty(mapname)) { fields.Add("mapname"); }
            if (!string.IsNullOrEmpty(player)) { fields.Add("player"); }
            if (!string.IsNullOrEmpty(name)) { fields.Add("name"); }
            if (created != null) { fields.Add("created"); }
            if (x != null) { fields.Add("x"); }
            if (y != null) { fields.Add("y"); }
            if (z != null) { fields.Add("z"); }
            if (camera != null) { fields.Add("camera"); }
            if (commander != null) { fields.Add("commander"); }
            if (favourite != null) { fields.Add("favourite"); }
            return string.Join(",", fields);
        }

        /// <summary>
        /// Each value is wrapped in single quotes and joined with "','", so the values 1, 2 and 7
        /// come out as '1','2','7'. In strings each apostrophe is doubled, so O'Neil becomes
        /// 'O''Neil'.
        /// </summary>
        public string getValues()
        {
            List<string> fields = new List<string>();
            if (continentid != null) { fields.Add(continentid.ToString()); }
            if (worldid != null) { fields.Add(worldid.ToString()); }
            if (mapid != null) { fields.Add(mapid.ToString()); }
            if (!string.IsNullOrEmpty(server_ip)) { fields.Add(server_ip.Replace("'", "''")); }
            if (!string.IsNullOrEmpty(continentname)) { fields.Add(continentname.Replace("'", "''")); }
            if (!string.IsNullOrEmpty(mapname)) { fields.Add(mapname.Replace("'", "''")); }
            if (!string.IsNullOrEmpty(player)) { fields.Add(player.Replace("'", "''")); }
            if (!string.IsNullOrEmpty(name)) { fields.Add(name.Replace("'", "''")); }
            if (created != null) { fields.Add(created.ToString()); }
            // Invariant culture keeps the decimal separator a dot, so 1.5 stays 1.5 instead of
            // becoming 1,5 under a culture that uses a comma.
            if (x != null) { fields.Add(x.ToString(CultureInfo.InvariantCulture)); }
            if (y != null) { fields.Add(y.ToString(CultureInfo.InvariantCulture)); }
            if (z != null) { fields.Add(z.ToString(CultureInfo.InvariantCulture)); }
            if (camera != null) { fields.Add(camera.ToString(CultureInfo.InvariantCulture)); }
            if (commander != null) { fields.Add(commander.ToString()); }
            if (favourite != null) { fields.Add(favourite.ToString()); }
            return string.Format("'{0}'", string.Join("','", fields));
        }
    }
}
