// Replacement for the hotel program's log helper (KajWare.IxvaTo.KWLogs), which is not available here.
using System;
using System.IO;

namespace KajWare.IxvaTo
{
    /// <summary>Day files Logs/&lt;name&gt;_yyyy-MM-dd.log beside the program.</summary>
    public static class KWLogs
    {
        static readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

        public static void SaveLog(string logName, string text)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, logName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                DateTime.Now.ToString("HH:mm:ss") + " " + text + Environment.NewLine);
        }

        /// <summary>Deletes the log files older than the given number of days.</summary>
        public static void DeleteLog(int days)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.log"))
                if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-days))
                    File.Delete(file);
        }
    }
}
