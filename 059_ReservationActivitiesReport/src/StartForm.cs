using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace ReservationActivitiesReport
{
    /// <summary>
    /// Period of the reservation changes report; Generate shows the report for whole days.
    /// </summary>
    public class StartForm : Form
    {
        private DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150 };
        private DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 42), Width = 150 };

        public StartForm(CAbstractDataBase context, int hotel_id, string path)
        {
            Text = ReservationsActivities.T("ReservationChanges");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(260, 115);
            Button btnGenerate = new Button { Text = ReservationsActivities.T("Generate"), Location = new System.Drawing.Point(84, 78) };
            Button btnCancel = new Button { Text = ReservationsActivities.T("Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 78) };
            btnGenerate.Click += (o, e) =>
            {
                var report = new ReservationsActivities { Parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", path) } };
                FastReport.Report r = report.Generate(context, dtpFrom.Value.Date, dtpTo.Value.Date.AddDays(1).AddSeconds(-1), report.Parameters, hotel_id);
                if (r != null)
                    r.Show();
            };
            btnCancel.Click += (o, e) => Close();
            Controls.AddRange(new Control[] {
                new Label { Text = ReservationsActivities.T("From"), Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = ReservationsActivities.T("To"), Location = new System.Drawing.Point(12, 46), AutoSize = true }, dtpTo,
                btnGenerate, btnCancel });
            AcceptButton = btnGenerate;
            CancelButton = btnCancel;
        }
    }
}
