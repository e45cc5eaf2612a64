/*
 * Period dialog of the reservation changes report: its OK button becomes Generate, which builds
 * the report from the start of the From day to the end of the To day and shows it, while the
 * dialog stays open for another run.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CKWSQL;

namespace ReservationActivitiesReport
{
    /// <summary>
    /// Period of the reservation changes report; Generate shows the report for whole days.
    /// </summary>
    public class StartForm : TorsaLin.PeriodForm
    {
        public StartForm(CAbstractDataBase context, int hotel_id, string path)
            : base(ReservationsActivities.T("ReservationChanges"), ReservationsActivities.T("From"), ReservationsActivities.T("To"), ReservationsActivities.T("Generate"), ReservationsActivities.T("Cancel"))
        {
            // Without this the OK button would close the dialog after a single report.
            btnOK.DialogResult = DialogResult.None;
            btnOK.Click += (o, e) =>
            {
                var report = new ReservationsActivities { Parameters = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("langPath", path) } };
                // From 3 May and To 5 May give 3 May 00:00:00 up to 5 May 23:59:59.
                FastReport.Report r = report.Generate(context, dtpFrom.Value.Date, dtpTo.Value.Date.AddDays(1).AddSeconds(-1), report.Parameters, hotel_id);
                if (r != null)
                    r.Show();
            };
            btnCancel.Click += (o, e) => Close();
        }
    }
}
