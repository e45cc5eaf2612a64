using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CKWSQL;

namespace Reports.Tests
{
    /// <summary>Runs a report as the host does and reads what its preview shows.</summary>
    static class Preview
    {
        /// <summary>
        /// Calls the report's interactive Generate; the settings dialog it opens is handed to fill
        /// and then confirmed with its OK button. Returns the text of the preview that follows.
        /// </summary>
        public static string Run(Action generate, Action<Form> fill)
        {
            string text = null;
            Exception error = null;
            var seen = new HashSet<Form>();
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // A form is handled from the tick after the one that first sees it shown.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Add(f)).ToList())
                    {
                        var preview = form.Controls.OfType<FastReport.Preview.PreviewControl>().FirstOrDefault();
                        if (preview == null)
                        {
                            fill(form);
                            ((Button)form.AcceptButton).PerformClick();
                        }
                        else if (preview.PreparedText != "")
                        {
                            text = preview.PreparedText;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                try { generate(); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join(60000);
            if (error != null)
                throw new Exception("Generate failed", error);
            return text;
        }

        /// <summary>Sets a control of the dialog, found by its name.</summary>
        public static void Set(Form form, string control, object value)
        {
            var c = form.Controls.Find(control, true).Single();
            if (c is DateTimePicker) ((DateTimePicker)c).Value = (DateTime)value;
            else if (c is ComboBox) ((ComboBox)c).SelectedValue = value;
            else if (c is CheckBox) ((CheckBox)c).Checked = (bool)value;
            else c.Text = (string)value;
        }

        /// <summary>The text that Start prints for a report returned by the dated Generate.</summary>
        public static string Text(FastReport.Report report)
        {
            var text = new MemoryStream();
            new FastReport.Export.Text.TextExport().Export(report, text);
            return System.Text.Encoding.UTF8.GetString(text.ToArray());
        }

        /// <summary>The rows of one data source, cells joined by spaces, numbers without trailing zeros.</summary>
        public static List<string> Rows(string text, string source)
        {
            return text.Replace("\r", "").Split('\n').SkipWhile(l => l != "[" + source + "]").Skip(2).TakeWhile(l => !l.StartsWith("("))
                .Select(l => string.Join(" ", l.Split('\t').Select(c =>
                {
                    decimal d;
                    return decimal.TryParse(c, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d.ToString("0.####", CultureInfo.InvariantCulture) : c;
                }))).ToList();
        }

        /// <summary>Runs an INSERT and returns the id it gave.</summary>
        public static int Id(CAbstractDataBase db, string insert)
        {
            return Convert.ToInt32(db.ExecuteScalar(insert + "; SELECT LAST_INSERT_ID()"));
        }

        public static List<KeyValuePair<string, object>> Parameters(int hotel, int user = 0)
        {
            return new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("hotel_id", hotel),
                new KeyValuePair<string, object>("user_id", user),
                new KeyValuePair<string, object>("langPath", Db.ReportsFullPath)
            };
        }
    }
}
