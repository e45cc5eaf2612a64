using System.Collections.Generic;
using System.Linq;
using CKWSQL;

namespace SummaryOfSelectedTerm
{
    /// <summary>
    /// Date range of the summary; OK opens the report for the hotel and template folder in the
    /// parameters.
    /// </summary>
    public class ConfigForm : TorsaLin.PeriodForm
    {
        public ConfigForm(CAbstractDataBase context, List<KeyValuePair<string, object>> parameters)
            : base(SummaryOfSelectedTerm.T("SummaryOfSelectedTerm"), SummaryOfSelectedTerm.T("DateFrom"), SummaryOfSelectedTerm.T("DateTo"), SummaryOfSelectedTerm.T("OK"), SummaryOfSelectedTerm.T("Cancel"))
        {
            btnOK.Click += (o, e) =>
            {
                int hotel_id = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value).DefaultIfEmpty(1).First();
                string path = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString()).DefaultIfEmpty("").First();
                new ReportForm(context, dtpFrom.Value.Date, dtpTo.Value.Date, hotel_id, path).ShowDialog();
            };
        }
    }
}
