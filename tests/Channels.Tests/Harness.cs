/*
 * Starts a ChannelServer with the handlers from ChannelService.Program.AllHandlers() on a free
 * loopback port, one server per test. It also offers reflection helpers that set private controls
 * and call private event handlers on WinForms forms as a user's click would. Tests read the
 * server's per-channel ChannelState to see what the plugins sent. Parallel test runs are switched
 * off for the assembly because the tests share the static Settings and the open forms.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using ApiRezOnLine;
using ChannelService;
using KajWare.IxvaTo.PluginApiInterface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Channels.Tests
{
    /// <summary>A replacement channel service of its own on a free port of 127.0.0.1, and the tester form driven through its handlers.</summary>
    public sealed class Harness : IDisposable
    {
        public readonly ChannelServer Server;
        public readonly string Base;

        public Harness()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped so that the server
            // can bind that port next.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new ChannelServer(port, ChannelService.Program.AllHandlers());
            Server.Start();
            Base = "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Gives the per-channel state for its key; tests fill Accounts and lists here before the
        /// plugin reaches the server.
        /// </summary>
        public ChannelState State(string channel) { return Server.States[channel]; }

        /// <summary>
        /// Stopping the server frees the port.
        /// </summary>
        public void Dispose() { Server.Stop(); }

        /// <summary>The tester shown, its boxes filled in and Test plugin pressed; Settings.Glowne.hotelID stands for Setting.ini.</summary>
        public static btnKonf Tester(string dll, string url, string user, string password, int hotelID)
        {
            btnKonf form = new btnKonf();
            form.Show();
            Settings.Glowne.hotelID = hotelID;
            // The DLL path is made absolute from the test binaries' folder.
            Get<TextBox>(form, "tbDll").Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll);
            Get<TextBox>(form, "tbURL").Text = url;
            Get<TextBox>(form, "tbLogin").Text = user;
            Get<TextBox>(form, "tbHaslo").Text = password;
            Click(form, "btnTestPlugin_Click");
            return form;
        }

        public static T Get<T>(object o, string field)
        {
            // Type.GetField does not return private fields declared on a base type, so the loop
            // climbs the hierarchy until a type declares the field.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(field);
        }

        public static void Click(object o, string handler)
        {
            // The handler must be a non-public instance method; it receives a null sender and
            // EventArgs.Empty.
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs the action, closing the modal window it opens; returns that window.</summary>
        public static Form Modal(Action action)
        {
            Form seen = null;
            // A WinForms Timer ticks on the UI thread. ShowDialog inside the action runs a nested
            // message loop, so a tick can find and close the dialog while the action is still
            // waiting on it.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal)
                    {
                        seen = f;
                        timer.Stop();
                        f.Close();
                        return;
                    }
            };
            timer.Start();
            action();
            // If the action opened no modal form, seen stays null.
            timer.Stop();
            return seen;
        }
    }
}
