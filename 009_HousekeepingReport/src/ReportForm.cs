using FastReport;

namespace HousekeepingReport
{
    /// <summary>
    /// Preview window of a report returned by CleaningReport.Generate.
    /// </summary>
    public class ReportForm : TorsaLin.ReportViewer
    {
        public ReportForm(Report report)
            : base(report, HousekeepingReport.T("HousekeepingReport"))
        {
        }
    }
}
