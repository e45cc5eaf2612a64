/*
 * Turns a pipe-separated terminal message into the Response subclass chosen by its seven-character
 * message id, or null for an unknown id. Each response receives every split field, id included, as
 * its parameter list, so subclasses read fields at fixed indexes. It also appends request,
 * response and error lines to a log file when logging is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LANRANIX.responses
{
    public class ResponseFactory
    {
        public static Response Create(string message)
        {
            string[] temp = message.Split('|');

            if (temp.Length == 0)
                return null;

            // The id is normally the second field, and the first field is used only when the
            // second is not seven characters long but the first is. Example: "2840000|0|..." has
            // "0" at index 1, so the id is taken from index 0.
            string _id = temp[1];
            if ((_id.Length != 7) && (temp[0].Length == 7))
                _id = temp[0];

            switch (_id)
            {
                // PosHello
                case "2840000":
                    {
                        responses.PosHello response = new responses.PosHello(ExtractParameters(temp));
                        return response;
                    }
                // PinpadWait
                case "2830110":
                    {
                        responses.PinpadWait response = new responses.PinpadWait(ExtractParameters(temp));
                        return response;
                    }
                // PinpadDisplay
                case "2820010":
                    {
                        responses.PinpadDisplay response = new responses.PinpadDisplay(ExtractParameters(temp));
                        return response;
                    }
                // PosFinish
                case "2810000":
                    {
                        responses.PosFinish response = new responses.PosFinish(ExtractParameters(temp));
                        return response;
                    }
                // PinpadStopDisplay
                case "2820110":
                    {
                        responses.PinpadStopDisplay response = new responses.PinpadStopDisplay(ExtractParameters(temp));
                        return response;
                    }
                // PosError
                case "2830010":
                    {
                        responses.PosError response = new responses.PosError(ExtractParameters(temp));
                        return response;
                    }
            }

            return null;
        }

        private static List<string> ExtractParameters(string[] p)
        {
            List<string> parameters = new List<string>();
            // Copies every field, including the id, so response indexes count from the start of
            // the raw message.
            foreach (string i in p) parameters.Add(i);

            return parameters;
        }

        /// <summary>
        /// Does nothing when logging is off. Each call opens logTerminal.txt in the working
        /// directory for appending, writes one line prefixed with &lt;&lt;&lt; and closes the file,
        /// and write failures are ignored.
        /// </summary>
        public static void LogResponse(string logMessage) {
            if (!USBControler.settings.Logs) {
                return;
            }
            
            try {
                using (StreamWriter w = File.AppendText("logTerminal.txt")) {
                    w.WriteLine("<<< {0}", logMessage);
                }
            } catch { }
        }

        /// <summary>
        /// Same as LogResponse, but the line is prefixed with &gt;&gt;&gt;.
        /// </summary>
        public static void LogRequest(string logMessage) {
            if (!USBControler.settings.Logs) {
                return;
            }
            
            try {
                using (StreamWriter w = File.AppendText("logTerminal.txt")) {
                    w.WriteLine(">>> {0}", logMessage);
                }
            } catch { }
        }

        public static void LogError(string logMessage) {
            // Messages that contain this fixed text are skipped as well.
            if (!USBControler.settings.Logs ||
                logMessage.Contains("ERROR: Trwało przerywanie wątku.")) {
                return;
            }
            
            try {
                using (StreamWriter w = File.AppendText("logTerminal.txt")) {
                    w.WriteLine("ERROR: {0}", logMessage);
                }
            } catch { }
        }
    }
}
