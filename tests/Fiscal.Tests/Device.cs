/*
 * Gives each fiscal test its own printer endpoint for the Kasiarz broker, chosen by the dialect
 * string. "innovax" writes straight to a printout file. "elzab" uses a COM port name plus a
 * printout file in the working folder. Any other dialect starts socat, which creates a pty running
 * ThermalPrinter.exe under mono. Test parallelization is off for the whole assembly, and Dispose
 * stops socat.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using KWKasiarz2;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fiscal.Tests
{
    /// <summary>
    /// A printer for the broker: the ESC P stand-in behind a socat pty (dialect df1 or
    /// thermal), or a port name that the driver stand-ins print to.
    /// </summary>
    public sealed class Device : IDisposable
    {
        /// <summary>
        /// Shared by every Device; each constructor increments it for a unique temp folder, and the
        /// elzab case uses it again for its COM number.
        /// </summary>
        static int count;
        readonly Process socat;
        public readonly string Port, Printout;

        public Device(string dialect)
        {
            // The folder name joins the process id and the counter, for example fiscal-1234-1, so
            // no two devices share a printout file.
            string dir = Path.Combine(Path.GetTempPath(), "fiscal-" + Process.GetCurrentProcess().Id + "-" + Interlocked.Increment(ref count));
            Directory.CreateDirectory(dir);
            Printout = Path.Combine(dir, "printout.txt");
            // The port is the printout file itself, and no process is started, so socat stays
            // null.
            if (dialect == "innovax") { Port = Printout; return; }
            // The port is named COM41, COM42 and so on from the counter. Its printout file lies in
            // the working folder, and that file and its ".day" file are deleted first so older
            // output is not read.
            if (dialect == "elzab") { Port = "COM" + (40 + count); Printout = Path.GetFullPath("elzabdr_" + Port + ".txt"); File.Delete(Printout); File.Delete(Printout + ".day"); return; }
            Port = Path.Combine(dir, "tty");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ThermalPrinter.exe");
            // socat links a raw, no-echo pty at dir/tty and runs ThermalPrinter.exe with the
            // printout path and the dialect as arguments.
            socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + Port + ",raw,echo=0 \"EXEC:mono " + exe + " " + Printout + " " + dialect + "\"") { UseShellExecute = false, RedirectStandardError = true });
            // Polls up to 100 × 50 ms (5 s) for the pty link and then waits 300 ms more; if the
            // link never appears, nothing is thrown here.
            for (int i = 0; i < 100 && !File.Exists(Port); i++) Thread.Sleep(50);
            Thread.Sleep(300);
        }

        /// <summary>
        /// Returns an empty string until something has been printed.
        /// </summary>
        public string Text { get { return File.Exists(Printout) ? File.ReadAllText(Printout) : ""; } }

        /// <summary>The broker as the program creates it, pointed at this printer.</summary>
        public Kasiarz Kasiarz(string model, bool payments = true)
        {
            // Port name, no handshake, model file from the test output folder and the DrukPlatnosc
            // flag from payments: the broker is set up to talk to this device.
            Kasiarz k = new Kasiarz(1);
            k.Settings.Port.PortName = Port;
            k.Settings.Port.Handshake = System.IO.Ports.Handshake.None;
            k.Settings.Option.Model = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, model);
            k.Settings.Option.DrukPlatnosc = payments;
            return k;
        }

        public void Dispose()
        {
            // socat is null in the innovax and elzab cases; any error from Kill, such as the
            // process having already exited, is ignored.
            if (socat != null) try { socat.Kill(); } catch { }
        }
    }
}
