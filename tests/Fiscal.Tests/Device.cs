using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using KWKasiarz2;

namespace Fiscal.Tests
{
    /// <summary>A stand-in printer behind a socat pty, and a Kasiarz set up for it.</summary>
    public sealed class Device : IDisposable
    {
        static int count;
        readonly Process socat;
        public readonly string Pty, Printout;

        public Device(string dialect)
        {
            string dir = Path.Combine(Path.GetTempPath(), "fiscal-" + Process.GetCurrentProcess().Id + "-" + Interlocked.Increment(ref count));
            Directory.CreateDirectory(dir);
            Pty = Path.Combine(dir, "tty");
            Printout = Path.Combine(dir, "printout.txt");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ThermalPrinter.exe");
            socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + Pty + ",raw,echo=0 \"EXEC:mono " + exe + " " + Printout + " " + dialect + "\"") { UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 100 && !File.Exists(Pty); i++) Thread.Sleep(50);
            Thread.Sleep(300);
        }

        public string Text { get { return File.Exists(Printout) ? File.ReadAllText(Printout) : ""; } }

        public Kasiarz Kasiarz(byte till, string model, bool payments)
        {
            Kasiarz k = new Kasiarz(till);
            k.Settings.Port.PortName = Pty;
            k.Settings.Port.Handshake = System.IO.Ports.Handshake.None;
            k.Settings.Option.Model = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, model);
            k.Settings.Option.DrukPlatnosc = payments;
            return k;
        }

        public string Err() { socat.WaitForExit(500); return socat.HasExited ? socat.StandardError.ReadToEnd() : "running"; }

        public void Dispose()
        {
            try { socat.Kill(); } catch { }
        }
    }
}
