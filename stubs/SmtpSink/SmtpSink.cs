// Stand-in for the mail server (SMTP sink): a small mail server on 127.0.0.1 that takes every message it is given and keeps it,
// as received (with Return-Path and Delivered-To lines for the envelope), in a file <folder>/<time>-<n>.eml.
// It relays nothing and asks for no login. Start: SmtpSink.exe [port=2525] [folder=mail]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpSink
{
    public class SmtpSink
    {
        private readonly TcpListener listener;
        private readonly string folder;
        private int count;

        public SmtpSink(int port, string folder)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.folder = folder;
        }

        public static void Main(string[] args)
        {
            var sink = new SmtpSink(args.Length > 0 ? int.Parse(args[0]) : 2525, args.Length > 1 ? args[1] : "mail");
            sink.Start();
            Console.WriteLine("SmtpSink listening on 127.0.0.1:" + (args.Length > 0 ? args[0] : "2525"));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            Directory.CreateDirectory(folder);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, new UTF8Encoding(false));
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 127.0.0.1 SMTP sink ready");
                var envelope = new StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    // Commands are told apart by their first four letters only and are taken in
                    // any order, so a malformed MAIL or RCPT line still gets 250, and DATA with no
                    // MAIL or RCPT before it still keeps a message; a standard SMTP server answers
                    // 501 to bad syntax and 503 to a command out of sequence.
                    switch (verb)
                    {
                        case "EHLO": writer.WriteLine("250-127.0.0.1"); writer.WriteLine("250 8BITMIME"); break;
                        case "HELO": writer.WriteLine("250 127.0.0.1"); break;
                        case "MAIL": envelope.Clear().Append("Return-Path: ").Append(Address(line)).Append("\r\n"); writer.WriteLine("250 OK"); break;
                        case "RCPT": envelope.Append("Delivered-To: ").Append(Address(line)).Append("\r\n"); writer.WriteLine("250 OK"); break;
                        case "DATA":
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var message = new StringBuilder(envelope.ToString());
                            while ((line = reader.ReadLine()) != null && line != ".")
                                message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                            var file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Interlocked.Increment(ref count) + ".eml");
                            File.WriteAllText(file, message.ToString());
                            writer.WriteLine("250 OK kept in " + Path.GetFileName(file));
                            break;
                        case "RSET": envelope.Clear(); writer.WriteLine("250 OK"); break;
                        case "NOOP": writer.WriteLine("250 OK"); break;
                        case "QUIT": writer.WriteLine("221 Bye"); return;
                        default: writer.WriteLine("502 Command not implemented"); break;
                    }
                }
            }
        }

        private static string Address(string line)
        {
            int colon = line.IndexOf(':');
            return colon < 0 ? "" : line.Substring(colon + 1).Trim();
        }
    }
}
