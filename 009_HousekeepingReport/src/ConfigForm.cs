using System;

namespace HousekeepingReport
{
	/// <summary>
	/// Date range of the cleaning report; after an OK result callers read from and to.
	/// </summary>
	public class ConfigForm : TorsaLin.PeriodForm
	{
		public DateTime from, to;

		public ConfigForm()
			: base(HousekeepingReport.T("HousekeepingReport"), HousekeepingReport.T("DateFrom"), HousekeepingReport.T("DateTo"), HousekeepingReport.T("OK"), HousekeepingReport.T("Cancel"))
		{
			btnOK.Click += (o, e) => { from = dtpFrom.Value.Date; to = dtpTo.Value.Date; };
		}
	}
}
