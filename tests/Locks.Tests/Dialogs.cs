using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalsaRix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Locks.Tests
{
    /// <summary>
    /// Runs every test in the output folder (plug-ins, settings and card files are relative to
    /// it) and answers the dialogs the plug-ins open, in this process or, through xdotool, in
    /// PluginRunner's.
    /// </summary>
    static class Dialogs
    {
        static Dialogs()
        {
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Dialogs).Assembly.Location));
        }

        public static void InOutputFolder() { }

        /// <summary>Loads a plug-in in this process as DalvaBex does in a 32-bit process.</summary>
        public static ALNOVIAZamek Direct(string system, string subsystem)
        {
            InOutputFolder();
            return (ALNOVIAZamek)typeof(DalvaBex).GetMethod("LoadPluginByDll", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { system, subsystem });
        }

        /// <summary>
        /// Calls act while a timer hands each form that opens, newest first, to the answers in
        /// turn; the text of every message box is collected into messages.
        /// </summary>
        public static T Answer<T>(Func<T> act, out string messages, params Action<Form>[] answers)
        {
            int next = 0;
            string shown = "";
            var seen = new System.Collections.Generic.HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !seen.Contains(f));
                if (form == null)
                    return;
                seen.Add(form);
                if (form.GetType().Name == "MessageBoxForm")
                {
                    shown += form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form) + "\n";
                    form.Close();
                }
                else if (next < answers.Length)
                {
                    // Answered from the message loop, so the timer goes on ticking while the
                    // answer opens further dialogs.
                    Action<Form> answer = answers[next++];
                    form.BeginInvoke((Action)(() => answer(form)));
                }
                else
                    form.Close();
            };
            timer.Start();
            try
            {
                return act();
            }
            finally
            {
                timer.Stop();
                messages = shown;
            }
        }

        /// <summary>
        /// Starts xdotool pressing keys every second, until the process is killed: in a window of
        /// PluginRunner named title (a regular expression) while one is there, focused first, as
        /// other windows on a busy display may take the focus; with no title (a message box has
        /// none) in whatever has the focus.
        /// </summary>
        public static Process InRunner(string title, string keys)
        {
            string script = title == null ? "while sleep 1; do xdotool key " + keys + "; done"
                : "while sleep 1; do for w in $(xdotool search --name '" + title + "' | head -1); do xdotool windowfocus $w; sleep 0.3; xdotool key " + keys + "; done; done";
            return Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
        }

        public static void Set(Form form, string name, string text)
        {
            Control control = form.Controls.Find(name, true).Single();
            if (control is NumericUpDown)
                ((NumericUpDown)control).Value = decimal.Parse(text);
            else if (control is ComboBox)
            {
                ComboBox combo = (ComboBox)control;
                if (!combo.Items.Contains(text))
                    combo.Items.Add(text);
                combo.SelectedItem = text;
            }
            else
                control.Text = text;
        }

        public static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, true).Single()).PerformClick();
        }
    }
}
