/*
 * Holds application settings in the static fields of Glowne and moves them to and from Setting.ini
 * in the program's startup folder, under the section Glowne. Read and Write each build a new
 * IniFile for the same path, so no file state is kept between calls.
 */
using System.Windows.Forms;

namespace ApiRezOnLine
{
    public class Settings
    {
        /// <summary>
        /// Each field starts with a built-in value, so code that reads it before Read runs gets
        /// that value.
        /// </summary>
        public class Glowne
        {
            public static string nazwa = "IxvaTo Default API";
            public static string dll = "PluginKWHDefault.dll";
            public static string url = "http://";
            public static string login = "";
            public static string haslo = "";
            public static int hotelID = 0;
            public static string rateID = "0";
        }

        public static void Read()
        {
            IniFile _ini = new IniFile(Application.StartupPath + @"\Setting.ini");
            // The current field value goes in as the third argument of each ReadValue call.
            Settings.Glowne.nazwa = _ini.ReadValue("Glowne", "nazwa", Glowne.nazwa);
            Settings.Glowne.dll = _ini.ReadValue("Glowne", "dll", Glowne.dll);
            Settings.Glowne.url = _ini.ReadValue("Glowne", "url", Glowne.url);
            Settings.Glowne.login = _ini.ReadValue("Glowne", "login", Glowne.login);
            Settings.Glowne.haslo = _ini.ReadValue("Glowne", "haslo", Glowne.haslo);
            // hotelID is the only int field, while rateID stays a string.
            Settings.Glowne.hotelID = _ini.ReadValue("Glowne", "hotelID", Glowne.hotelID);
            Settings.Glowne.rateID = _ini.ReadValue("Glowne", "rateID", Glowne.rateID);
        }

        public static void Write()
        {
            IniFile _ini = new IniFile(Application.StartupPath + @"\Setting.ini");
            // Every field is written back, so calling Write after Read rewrites all seven keys.
            _ini.WriteValue("Glowne", "nazwa", Glowne.nazwa);
            _ini.WriteValue("Glowne", "dll", Glowne.dll);
            _ini.WriteValue("Glowne", "url", Glowne.url);
            _ini.WriteValue("Glowne", "login", Glowne.login);
            _ini.WriteValue("Glowne", "haslo", Glowne.haslo);
            _ini.WriteValue("Glowne", "hotelID", Glowne.hotelID);
            _ini.WriteValue("Glowne", "rateID", Glowne.rateID);
        }
    }
}
