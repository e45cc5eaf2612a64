/*
 * Stores simple string settings as flat XML files with one element per key, and passes a single
 * guestSN value through GuestSN.xml, which is deleted once it has been read. Every method catches
 * all exceptions: readers return an empty or partial result and writers return false, so callers
 * cannot tell a missing file from a malformed one.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace DalsaRix
{
    public class Helper
    {
        public static Dictionary<string, string> ReadConfig(string filename)
        {
            Dictionary<string, string> readConfig = new Dictionary<string, string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities that the
                // file references.
                doc.XmlResolver = null;
                doc.Load(filename);
                // Any root element name is accepted, and each direct child becomes an entry with
                // its element name as the key and its inner text as the value, so nested elements
                // are flattened into their concatenated text.
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    // Add throws on a repeated element name, and the catch then stops reading, so
                    // a file with children A, B, A yields only A and B.
                    readConfig.Add(node.Name, node.InnerText);
                }
            }
            catch { }
            return readConfig;
        }
        public static bool WriteConfig(Dictionary<string, string> dic, string filename)
        {
            try
            {
                var file = filename;
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // XmlWriter.Create overwrites an existing file, and a key that is not a valid XML
                // name throws, making the method return false.
                using (XmlWriter writer = XmlWriter.Create(file, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Settings");
                    foreach (var pair in dic)
                    {
                        writer.WriteElementString(pair.Key, pair.Value);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static bool WriteGuestSN(string guestSN)
        {
            try
            {
                // This relative path is resolved against the process's current directory and is
                // the same file that ReadGuestSN reads.
                var file = "GuestSN.xml";
                
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = XmlWriter.Create(file, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Settings");
                    writer.WriteElementString("guestSN", guestSN);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                    writer.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string ReadGuestSN()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load("GuestSN.xml");
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if(node.Name == "guestSN")
                    {
                        try
                        {
                            // If this delete succeeds the stored value can be read only once; a
                            // failed delete is ignored and the value is still returned.
                            System.IO.File.Delete("GuestSN.xml");
                        }
                        catch
                        { }
                        return node.InnerText;
                    }
                }
            }
            catch { }
            // This is reached when the file is missing or unreadable or has no guestSN child, and
            // in those cases nothing is deleted.
            return "";
        }
    }
}
