using FastReport;

namespace LocalTax
{
    /// <summary>
    /// Preview window of a report built by LocalTax.Report.
    /// </summary>
    public class LocalTaxViewer : TorsaLin.ReportViewer
    {
        public LocalTaxViewer(Report report)
            : base(report, LocalTaxReport.T("LocalTaxReport"))
        {
        }
    }
}
