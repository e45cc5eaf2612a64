/*
 * Loads and saves the serial-port and option settings in an INI file stored beside the executable.
 * A _Settings object holds a _Port and an _Option, each starting with built-in defaults. Read
 * replaces every field with the file's value, passing the current value as the fallback. Write
 * stores the same fields under the same section and key names. The register number given to the
 * constructor selects which file both methods use.
 */
using System;
using System.Windows.Forms;
using KWKasiarzPlugin;

namespace KWKasiarz2
{
    /// <summary>
    /// Klasa odpowiada za ustawiania programu
    /// </summary>
    public class _Settings
    {
        private byte _nrWieleKas = 1;
        public _Port Port = new _Port();
        public _Option Option = new _Option();

        /// <summary>
        /// The number decides the file name: 0 and 1 both use the unsuffixed file, and higher
        /// numbers get their own file.
        /// </summary>
        public _Settings(byte nrWieleKas)
        {
            _nrWieleKas = nrWieleKas;
        }

        /// <summary>
        /// Metoda odczytuje ustawienia programu
        /// </summary>
        public void Read()
        {
            string ext = ""; // rozszerzenie pliku ustawień
            // Digits are appended after the existing "2" in the base name, so a value of 3 gives
            // KWKasiarz23.ini, not KWKasiarz3.ini.
            if (_nrWieleKas > 1)
            {
                ext = _nrWieleKas.ToString();
            }
            // Building the path from Application.StartupPath ties the file to the executable's
            // folder rather than the current working directory.
            IniFile ini = new IniFile(System.IO.Path.Combine(Application.StartupPath, "KWKasiarz2" + ext + ".ini"));

            // Each field's current value is passed as the default, so a key missing from the file
            // leaves that field unchanged. On a fresh object, this means the class defaults are
            // kept.
            Port.PortName = ini.ReadValue("Port", "PortName", Port.PortName);
            Port.BaudRate = ini.ReadValue("Port", "BaudRate", Port.BaudRate);
            Port.DataBits = ini.ReadValue("Port", "DataBits", Port.DataBits);
            // Enums are stored as their names by ToString and parsed back with a case-sensitive
            // Enum.Parse. An unknown name throws ArgumentException and aborts the rest of Read,
            // leaving the fields already read updated.
            Port.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), ini.ReadValue("Port", "Parity", Port.Parity.ToString()));
            Port.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), ini.ReadValue("Port", "StopBits", Port.StopBits.ToString()));
            Port.Handshake = (System.IO.Ports.Handshake)Enum.Parse(typeof(System.IO.Ports.Handshake), ini.ReadValue("Port", "Handshake", Port.Handshake.ToString()));

            Option.Model = ini.ReadValue("Option", "Model", Option.Model);
            Option.Nazwa = ini.ReadValue("Option", "Nazwa", Option.Nazwa);
            Option.Numer = ini.ReadValue("Option", "Numer", Option.Numer);
            // Boolean.Parse accepts "True" or "False" in any case and throws FormatException for
            // other text. Such an exception stops Read part-way, like a bad enum value.
            Option.LoginKasjer = Boolean.Parse(ini.ReadValue("Option", "LoginKasjer", Option.LoginKasjer.ToString()));
            Option.DrukujParagon = Boolean.Parse(ini.ReadValue("Option", "DrukujParagon", Option.DrukujParagon.ToString()));
            Option.DrukAutomat = Boolean.Parse(ini.ReadValue("Option", "DrukAutomat", Option.DrukAutomat.ToString()));
            Option.DrukPlatnosc = Boolean.Parse(ini.ReadValue("Option", "DrukPlatnosc", Option.DrukPlatnosc.ToString()));
            Option.DrukujFakture = Boolean.Parse(ini.ReadValue("Option", "DrukujFakture", Option.DrukujFakture.ToString()));
            Option.DrukujRachunek = Boolean.Parse(ini.ReadValue("Option", "DrukujRachunek", Option.DrukujRachunek.ToString()));
            Option.TrybTestowy = Boolean.Parse(ini.ReadValue("Option", "TrybTestowy", Option.TrybTestowy.ToString()));
            Option.BezZamykania = Boolean.Parse(ini.ReadValue("Option", "BezZamykania", Option.BezZamykania.ToString()));
            Option.Logi = Boolean.Parse(ini.ReadValue("Option", "Logi", Option.Logi.ToString()));

            // The field is named tekst, but the key in the file is "Tekst".
            Option.tekst = ini.ReadValue("Option", "Tekst", Option.tekst.ToString());

        }

        /// <summary>
        /// Metoda zapisuje ustawienia programu
        /// </summary>
        public void Write()
        {
            // This file name must be built exactly as in Read so that a Write is picked up by a
            // later Read.
            string ext = ""; // rozszerzenie pliku ustawień
            if (_nrWieleKas > 1)
            {
                ext = _nrWieleKas.ToString();
            }
            IniFile ini = new IniFile(System.IO.Path.Combine(Application.StartupPath, "KWKasiarz2" + ext + ".ini"));

            // Sections, keys and formats mirror Read one for one. A key added to only one of the
            // two methods will not round-trip.
            ini.WriteValue("Port", "PortName", Port.PortName);
            ini.WriteValue("Port", "BaudRate", Port.BaudRate);
            ini.WriteValue("Port", "DataBits", Port.DataBits);
            ini.WriteValue("Port", "Parity", Port.Parity.ToString());
            ini.WriteValue("Port", "StopBits", Port.StopBits.ToString());
            ini.WriteValue("Port", "Handshake", Port.Handshake.ToString());

            ini.WriteValue("Option", "Model", Option.Model);
            ini.WriteValue("Option", "Nazwa", Option.Nazwa);
            ini.WriteValue("Option", "Numer", Option.Numer);
            ini.WriteValue("Option", "LoginKasjer", Option.LoginKasjer.ToString());
            ini.WriteValue("Option", "DrukujParagon", Option.DrukujParagon.ToString());
            ini.WriteValue("Option", "DrukAutomat", Option.DrukAutomat.ToString());
            ini.WriteValue("Option", "DrukPlatnosc", Option.DrukPlatnosc.ToString());
            ini.WriteValue("Option", "DrukujFakture", Option.DrukujFakture.ToString());
            ini.WriteValue("Option", "DrukujRachunek", Option.DrukujRachunek.ToString());
            ini.WriteValue("Option", "TrybTestowy", Option.TrybTestowy.ToString());
            ini.WriteValue("Option", "BezZamykania", Option.BezZamykania.ToString());
            ini.WriteValue("Option", "Logi", Option.Logi.ToString());

            ini.WriteValue("Option", "Tekst", Option.tekst.ToString());
        }

        /// <summary>
        /// Klasa odpowiada ustawienia portu 
        /// </summary>
        public class _Port
        {
            public string PortName = "COM0";
            public int BaudRate = 9600;
            public int DataBits = 8;
            /// <summary>
            /// With no initializer, this is the enum's zero value, Parity.None.
            /// </summary>
            public System.IO.Ports.Parity Parity;
            public System.IO.Ports.StopBits StopBits = System.IO.Ports.StopBits.One;
            public System.IO.Ports.Handshake Handshake = System.IO.Ports.Handshake.XOnXOff;
        }

        /// <summary>
        /// Klasa odpowiada ustawienia opcijach 
        /// </summary>
        public class _Option
        {
            public string Model = "Posnet Thermal";
            public string Nazwa = "Drukarka fiskalna";
            public string Numer = "001";
            /// <summary>
            /// These flags start false, so any key absent from the file reads as false on a fresh
            /// object.
            /// </summary>
            public bool LoginKasjer;
            public bool DrukujParagon;
            public bool DrukAutomat;
            public bool DrukPlatnosc;
            public bool DrukujFakture;
            public bool DrukujRachunek;
            public bool TrybTestowy;
            public bool BezZamykania;
            public bool Logi;
            public string tekst = "";
        }
    }
}
