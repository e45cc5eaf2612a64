using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CKWSQL;

namespace SummaryOfSelectedTerm
{
    /// <summary>
    /// Date range of the summary; OK opens the report for the hotel and template folder in the
    /// parameters.
    /// </summary>
    public class ConfigForm : Form
    {
        private DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150 };
        private DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 42), Width = 150 };

        public ConfigForm(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters)
        {
            Text = SummaryOfSelectedTerm.T("SummaryOfSelectedTerm");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(260, 115);
            Button btnOK = new Button { Text = SummaryOfSelectedTerm.T("OK"), DialogResult = DialogResult.OK, Location = new System.Drawing.Point(84, 78) };
            Button btnCancel = new Button { Text = SummaryOfSelectedTerm.T("Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 78) };
            btnOK.Click += (o, e) =>
            {
                int hotel_id = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value).DefaultIfEmpty(1).First();
                string path = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString()).DefaultIfEmpty("").First();
                new ReportForm(context, dtpFrom.Value.Date, dtpTo.Value.Date, hotel_id, path).ShowDialog();
            };
            Controls.AddRange(new Control[] {
                new Label { Text = SummaryOfSelectedTerm.T("DateFrom"), Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = SummaryOfSelectedTerm.T("DateTo"), Location = new System.Drawing.Point(12, 46), AutoSize = true }, dtpTo,
                btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
