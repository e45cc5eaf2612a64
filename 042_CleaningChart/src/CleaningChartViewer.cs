using FastReport;

namespace CleaningChart
{
    /// <summary>
    /// Preview window of a report returned by CleaningChart.Report.
    /// </summary>
    public class CleaningChartViewer : TorsaLin.ReportViewer
    {
        public CleaningChartViewer(Report report)
            : base(report, CleaningChartReport.T("CleaningChartReport"))
        {
        }
    }
}
