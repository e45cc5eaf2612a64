using System;

namespace ArrivalDeparturesReport
{
    /// <summary>
    /// Date range of the report; after an OK result callers read dateFrom and dateTo.
    /// </summary>
    public class ConfigForm : TorsaLin.PeriodForm
    {
        public DateTime dateFrom, dateTo;

        public ConfigForm()
            : base(ArrivalDeparturesReport.T("ArrivalDeparturesReport"), ArrivalDeparturesReport.T("DateFrom"), ArrivalDeparturesReport.T("DateTo"), ArrivalDeparturesReport.T("OK"), ArrivalDeparturesReport.T("Cancel"))
        {
            btnOK.Click += (o, e) => { dateFrom = dtpFrom.Value.Date; dateTo = dtpTo.Value.Date; };
        }
    }
}
