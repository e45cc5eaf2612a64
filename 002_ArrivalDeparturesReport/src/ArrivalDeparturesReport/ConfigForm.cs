using System;
using System.Windows.Forms;

namespace ArrivalDeparturesReport
{
    /// <summary>
    /// Date range of the report; after an OK result callers read dateFrom and dateTo.
    /// </summary>
    public class ConfigForm : Form
    {
        public DateTime dateFrom, dateTo;
        private DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150 };
        private DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 42), Width = 150 };

        public ConfigForm()
        {
            Text = ArrivalDeparturesReport.T("ArrivalDeparturesReport");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(260, 115);
            Button btnOK = new Button { Text = ArrivalDeparturesReport.T("OK"), DialogResult = DialogResult.OK, Location = new System.Drawing.Point(84, 78) };
            Button btnCancel = new Button { Text = ArrivalDeparturesReport.T("Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 78) };
            btnOK.Click += (o, e) => { dateFrom = dtpFrom.Value.Date; dateTo = dtpTo.Value.Date; };
            Controls.AddRange(new Control[] {
                new Label { Text = ArrivalDeparturesReport.T("DateFrom"), Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = ArrivalDeparturesReport.T("DateTo"), Location = new System.Drawing.Point(12, 46), AutoSize = true }, dtpTo,
                btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
