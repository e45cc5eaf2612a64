using System;
using System.Windows.Forms;

namespace HousekeepingReport
{
	/// <summary>
	/// Date range of the cleaning report; after an OK result callers read from and to.
	/// </summary>
	public class ConfigForm : Form
	{
		public DateTime from, to;
		private DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150 };
		private DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 42), Width = 150 };

		public ConfigForm()
		{
			Text = HousekeepingReport.T("HousekeepingReport");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(260, 115);
			Button btnOK = new Button { Text = HousekeepingReport.T("OK"), DialogResult = DialogResult.OK, Location = new System.Drawing.Point(84, 78) };
			Button btnCancel = new Button { Text = HousekeepingReport.T("Cancel"), DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 78) };
			btnOK.Click += (o, e) => { from = dtpFrom.Value.Date; to = dtpTo.Value.Date; };
			Controls.AddRange(new Control[] {
				new Label { Text = HousekeepingReport.T("DateFrom"), Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpFrom,
				new Label { Text = HousekeepingReport.T("DateTo"), Location = new System.Drawing.Point(12, 46), AutoSize = true }, dtpTo,
				btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}
	}
}
