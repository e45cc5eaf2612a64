using FastReport;

namespace ArrivalDeparturesReport
{
    /// <summary>
    /// Preview window of a report returned by DataLayer.Generate.
    /// </summary>
    public class ReportForm : TorsaLin.ReportViewer
    {
        public ReportForm(Report report)
            : base(report, ArrivalDeparturesReport.T("ArrivalDeparturesReport"))
        {
        }
    }
}
