/*
 * Reads and writes string settings in one shared settings.ini in the application's base directory,
 * with "Main" as the default section. The integer getter turns unreadable values into a
 * caller-chosen default.
 */
using com.aldedex.ini;
using GW2Plotty.Database;
using GW2Plotty.Interface;
using GW2Plotty.Utilities;
using log4net;
using System;
using System.Windows.Forms;

namespace GW2Plotty
{
    static public class IniSettings
    {
        static private IniFile iniFile = new IniFile(string.Format("{0}\\settings.ini", AppDomain.CurrentDomain.BaseDirectory));
        static public string defaultUsername = "Player.1234";

        public static bool SetValue(string key, string value, string section = "Main")
        {
            return iniFile.SetValue(key, value, section);
        }

        public static string GetValue(string key, string section = "Main")
        {
            return iniFile.GetValue(key, section);
        }

        public static int GetValueAsInt(string key, string section = "Main", int def = 0)
        {
            int output = def;
            if (!int.TryParse(iniFile.GetValue(key, section), out output))
                output = def;
            return output;
        }
    }
}
