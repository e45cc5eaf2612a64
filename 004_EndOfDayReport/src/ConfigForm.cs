/*
 * Small fixed dialog built in code: a date picker, OK and Cancel. OK does not close the window; it
 * opens a modal ReportForm on the shared database context for the chosen day. The picker can then
 * be changed and the report run again until Cancel or Escape closes the dialog.
 */
using System;
using System.Windows.Forms;
using CKWSQL;

namespace EndOfDayReport
{
    /// <summary>
    /// Day of the report, yesterday at first; OK opens the report of hotel 1 for that day.
    /// </summary>
    public class ConfigForm : Form
    {
        /// <summary>
        /// Opens on the day before today, so on the 10th it shows the 9th.
        /// </summary>
        private DateTimePicker dtpDay = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150, Value = DateTime.Today.AddDays(-1) };

        public ConfigForm(CMySQL context)
        {
            Text = EndOfDayReport.T("EndOfDayReport");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(260, 85);
            Button btnOK = new Button { Text = EndOfDayReport.T("OK"), Location = new System.Drawing.Point(84, 48) };
            Button btnCancel = new Button { Text = EndOfDayReport.T("Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 48) };
            // The report always gets hotel 1, an empty template path and fullPayment false, and
            // Value.Date drops the time of day.
            btnOK.Click += (o, e) => new ReportForm(context, dtpDay.Value.Date, 1, "", false).ShowDialog();
            // Cancel's DialogResult ends a modal showing; Close also covers a modeless one.
            btnCancel.Click += (o, e) => Close();
            Controls.AddRange(new Control[] {
                new Label { Text = EndOfDayReport.T("Day"), Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpDay,
                btnOK, btnCancel });
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
