/*
 * Reads and writes values in one INI file through the Windows profile-string API, creating the
 * file's folder at construction and the file itself on the first write.
 */
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace com.aldedex.ini
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    public class IniFile   
    {
        private string path;
        /// <summary>
        /// Set once in the constructor and again by SetValue; a file created by other code later is
        /// not noticed.
        /// </summary>
        private bool iniExists;

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// This class will be used to assist in setting and getting Ini settings.
        /// </summary>
        /// <param name="INIPath">Relative path to the ini file.</param>
        public IniFile(string INIPath)
        {
            // The path resolves against the current directory and is stored in full, so later
            // calls do not depend on that directory.
            FileInfo file = new FileInfo(INIPath);
            this.path = file.FullName;
            this.iniExists = File.Exists(path);

            if (!Directory.Exists(file.DirectoryName))
                Directory.CreateDirectory(file.DirectoryName);
        }

        public bool SetValue(string Key, string Value, string Section = "Main")
        {
            // A missing file is first created with a [Main] header, which overwrites nothing
            // because the file did not exist.
            if (!this.iniExists)
            {
                File.WriteAllText(this.path, "[Main]\r\n");
                this.iniExists = true;
            }

            // Always returns true; the API result is ignored.
            WritePrivateProfileString(Section, Key, Value, this.path);
            return true;
        }

        public string GetValue(string Key, string Section = "Main")
        {
            // A file that did not exist yields an empty string for every key.
            if (!this.iniExists) return string.Empty;

            var retVal = new StringBuilder(255);
            // Missing keys return the "" default; values longer than the 255-character buffer come
            // back truncated.
            GetPrivateProfileString(Section, Key, "", retVal, 255, this.path);
            return retVal.ToString();
        }
    }
}
