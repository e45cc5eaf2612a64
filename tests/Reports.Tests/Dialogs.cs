using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Reports.Tests
{
    /// <summary>
    /// Answers the windows a report opens, as a user would: the period dialog gets its dates and
    /// OK, each other window is handed to the test and then closed.
    /// </summary>
    static class Dialogs
    {
        public static void Run(Action report, DateTime from, DateTime to, Action<Form> window)
        {
            var seen = new HashSet<Form>();
            Exception failure = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    if (form.Visible && seen.Add(form))
                        // Answered outside the tick, so that a window it opens is answered too.
                        form.BeginInvoke((Action)delegate
                        {
                            try
                            {
                                Control[] start = form.Controls.Find("dtpStart", true);
                                if (start.Length > 0)
                                {
                                    ((DateTimePicker)start[0]).Value = from;
                                    ((DateTimePicker)form.Controls.Find("dtpEnd", true)[0]).Value = to;
                                    ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                                    return;
                                }
                                window(form);
                            }
                            catch (Exception e)
                            {
                                failure = failure ?? e;
                            }
                            form.Close();
                        });
            };
            timer.Start();
            try
            {
                report();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
                throw new Exception("In a report window", failure);
        }

        /// <summary>Answers a save dialog with the path; false for any other window.</summary>
        public static bool SaveAs(Form form, string path)
        {
            Button save = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Save");
            if (save == null)
                return false;
            form.Controls.OfType<ComboBox>().First(c => c.Top == save.Top).Text = path;
            save.PerformClick();
            return true;
        }

        /// <summary>The rows of the window's grid named name, each as its cells' text.</summary>
        public static List<string> Rows(Form form, string name = "dgvRaport")
        {
            var grid = (DataGridView)form.Controls.Find(name, true)[0];
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue))).ToList();
        }
    }
}
