/*
 * One account's options in a plain ini file, ./<qq>/<qq>.ini, read and written with ini-parser.
 */
using System.IO;
using IniParser;
using IniParser.Model;

namespace com.pelnedor.util
{
    class QQIniProperties
    {
        /// <summary>
        /// Null when the file, the section or the key is missing.
        /// </summary>
        public static string getValue(string qq, string section, string key)
        {
            string path = "./" + qq + "/" + qq + ".ini";
            if (!File.Exists(path))
            {
                return null;
            }
            KeyDataCollection keys = new FileIniDataParser().ReadFile(path)[section];
            return keys == null ? null : keys[key];
        }

        /// <summary>
        /// Writes one value and keeps every other; creates the folder and the file when missing.
        /// </summary>
        public static void setValue(string qq, string section, string key, string value)
        {
            string path = "./" + qq + "/" + qq + ".ini";
            Directory.CreateDirectory("./" + qq);
            FileIniDataParser parser = new FileIniDataParser();
            IniData data = File.Exists(path) ? parser.ReadFile(path) : new IniData();
            data.Sections.AddSection(section);
            data[section][key] = value;
            parser.WriteFile(path, data);
        }
    }
}
