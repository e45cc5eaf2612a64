/*
 * Drives a serial link to the card device. SetPort or SetDefaultPort opens a port and hooks
 * DataReceivedHandler, and SendMessage writes frames such as those Support builds. Incoming bytes
 * collect in recived across events until both 0x02 and 0x03 have arrived. The handler then sends
 * an ACK byte and a 127 byte and passes the text to ExtractResponse, which shows a read-card
 * result or stores a status char and message in the static FDUResponse fields. When settings.Logs
 * is on, traffic and errors are appended to log.txt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;

namespace NorveTo
{
    public class USBControler
    {
        /// <summary>
        /// Shared by all instances and reloaded by every constructor call; the Logs switch and
        /// default port values come from it.
        /// </summary>
        public static Settings settings = new Settings();

        /// <summary>
        /// Static and written from the serial event thread; holds the status character of the last
        /// response that is not a read-card reply.
        /// </summary>
        public static string FDUResponse = "";
        public static string FDUResponseMessage = "";
        public SerialPort port;

        public bool Logs
        {
            get
            {
                return settings.Logs;
            }
        }
        /// <summary>
        /// Holds a partial frame between DataReceived events; cleared when an ACK or NAK lead byte
        /// arrives or after a frame is extracted.
        /// </summary>
        private string recived = "";
        public USBControler()
        {
            settings.Read();
        }

        public bool CheckConnection()
        {
            if (port == null)
                return false;
            else if (!port.IsOpen)
            {
                try
                {
                    // Reopening sets both timeouts to 5000 ms, replacing the values SetPort or the
                    // settings gave; a port that is already open returns true untouched.
                    port.ReadTimeout = 5000;
                    port.WriteTimeout = 5000;
                    port.Open();
                    port.DiscardOutBuffer();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.InnerException + ex.Message);
                    return false;
                }
            }
            return true;
        }

        public bool SetPort(string portName, int BaudRate, Parity parity, int dataBits, StopBits stopBits, Handshake handShake, int ReadTimeout, int WriteTimeOut)
        {
            try
            {
                // Each call puts a new SerialPort in the field; if Open fails, the field still
                // holds the unopened port, so CheckConnection can try again.
                port = new SerialPort();
                port.BaudRate = BaudRate;
                port.Parity = parity;
                port.DataBits = dataBits;
                port.StopBits = stopBits;
                port.Handshake = handShake;
                port.PortName = portName;
                port.ReadTimeout = ReadTimeout;
                port.WriteTimeout = WriteTimeOut;
                port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
                port.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerException + ex.Message);
                return false;
            }
            return true;
        }

        public void Disconnect()
        {
            if (port != null)
            {
                port.Close();
            }
        }
        public void SetDefaultPort()
        {
            try
            {
                port = new SerialPort();
                port.BaudRate = settings.BaudRate;
                port.Parity = Parity.None;
                port.DataBits = settings.DataBits;
                port.StopBits = StopBits.One;
                port.Handshake = Handshake.None;
                port.PortName = settings.PortName;
                port.ReadTimeout = settings.ReadTimeout;
                port.WriteTimeout = settings.WriteTimeout;
                port.DataReceived += DataReceivedHandler;
                port.Open();
            }
            catch
            {
            }
        }

        public void DataReceivedHandler(
                    object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort sp = (SerialPort)sender;

                byte[] tmp = new byte[1];
                sp.Read(tmp, 0, 1);
                // This first byte is decoded as ASCII, so a value above 127 becomes '?', while the
                // rest of the read is decoded as UTF-8.
                string data = ASCIIEncoding.ASCII.GetString(tmp);
                recived += data;

                byte[] readBuffer = new byte[sp.ReadBufferSize];
                if (!sp.IsOpen)
                    sp.Open();
                // Read blocks until at least one byte arrives; if none comes within ReadTimeout it
                // throws TimeoutException, which the catch logs, with the first byte already kept
                // in recived.
                var numBytes = sp.Read(readBuffer, 0, sp.ReadBufferSize);

                recived += Encoding.UTF8.GetString(readBuffer, 0, numBytes);
                LogResponse(recived);

                // 6 is ACK and 21 is NAK. The test looks at the first byte of the second read, and
                // a match discards everything collected, including the byte read above.
                if (readBuffer[0] == 21 || readBuffer[0] == 6)
                    recived = "";
                
                // The markers may sit anywhere in the buffer. ACK and sign-off go out before
                // parsing, so a frame is acknowledged even if ExtractResponse throws.
                if (recived.Contains((char)0x02) && recived.Contains((char)0x03))
                {
                    SendConfirmation(true);
                    SendSignOff();
                    ExtractResponse(recived);
                }
            }
            catch (Exception ex)
            {
                LogError(ex.InnerException + "\r\n" + ex.Message);
            }
        }
        private void ExtractResponse(string recived)
        {
            // Drops bytes before the first 0x02, which the caller's Contains check guarantees
            // exists.
            if (recived[0] != 0x02)
                recived = recived.Substring(recived.IndexOf((char)0x02));

            string DATA = "";
            //[read card response]
            if (recived[1] == '3')
            {

                foreach (var item in recived.Split((char)0x1C))
                {

                    // Split gives an empty entry between adjacent separators; such entries are
                    // skipped.
                    if (item.Length == 0)
                        continue;
                    // Fields '"' + "101" and '$' + date give "Room: 101; Check out date: <date>;
                    // ". Fields with any other lead character are ignored.
                    switch (item[0])
                    {
                        case (char)0x22: //ROOM
                            DATA += "Room: " + item.Substring(1) + "; ";
                            break;
                        case (char)0x24: //Check out date
                            DATA += "Check out date: " + item.Substring(1) + "; ";
                            break;
                    }
                }

                MessageBox.Show(DATA);
            }
            else
            {
                // Index 6 follows the start byte (0), code (1) and length digits (2 to 5). A frame
                // shorter than 7 chars throws here, outside the inner try, and reaches the
                // handler's catch.
                FDUResponse = recived[6].ToString();
                try { 
                    // Runs from index 7 to the first 0x1C; with no 0x1C it takes the rest of the
                    // frame, including 0x03 and the LRC.
                    FDUResponseMessage = recived.Substring(7).Split((char)0x1C)[0];
                }
                catch (Exception ex)
                {
                    LogError(ex.InnerException + "\r\n" + ex.Message);
                }
            }

            // The parameter shadows the field, so this. is needed to clear the shared buffer.
            this.recived = "";
        }
        public void SendMessage(string message)
        {
            try
            {                
                LogRequest(message);
                port.DiscardOutBuffer();
                // Each char is cut to its low 8 bits, so the LRC char from CalculateLRC goes out
                // as that byte value.
                var bytes = message.Select(b => (byte)b).ToArray();

                string all = "";
                foreach (var item in bytes.Select(s => "$" + s.ToString()))
                {
                    all += item;
                }

                List<byte> buf = new List<byte>();
                buf.AddRange(bytes);

                port.Write(buf.ToArray(), 0, buf.ToArray().Length);
            }
            catch (Exception ex)
            {
                // A null port also ends here, as a NullReferenceException.
                MessageBox.Show("Send error.\r\n" + ex.Message + "\r\n" + ex.InnerException);
            }

        }
        public void SendConfirmation(bool ACK)
        {
            LogRequest("ACK");
            // No try here: a write failure goes to the caller, which for DataReceivedHandler is
            // its catch.
            port.DiscardOutBuffer();
            if (ACK)
                port.Write(new byte[1] { 6 }, 0, 1); //ACK
            else
                port.Write(new byte[1] { 0x15 }, 0, 1); //NACK
        }
        public void SendSignOff()
        {
            LogRequest("SOF");
            port.DiscardOutBuffer();
            port.Write(new byte[1] { 127 }, 0, 1);
        }

        public static void LogResponse(string logMessage)
        {
            if (!settings.Logs) return;
            try
            {
                // The path is relative to the working directory; the file is opened and closed on
                // each call, and any I/O error is ignored.
                using (StreamWriter w = File.AppendText("log.txt"))
                {
                    w.WriteLine("<<< {0}", logMessage);
                }
            }
            catch
            {

            }            
        }
        public static void LogRequest(string logMessage)
        {
            if (!settings.Logs) return;
            try
            {
                using (StreamWriter w = File.AppendText("log.txt"))
                {
                    w.WriteLine(">>> {0}", logMessage);
                }
            }
            catch
            {

            }            
        }
        public static void LogError(string logMessage)
        {
            // Besides the Logs switch, any message containing the exact text in this check is not
            // written.
            if (!settings.Logs || logMessage.Contains("ERROR: Trwało przerywanie wątku."))
                return;
            try
            {
                using (StreamWriter w = File.AppendText("log.txt"))
                {
                    w.WriteLine("ERROR: {0}", logMessage);
                }
            }
            catch { }
        }
    }
}
