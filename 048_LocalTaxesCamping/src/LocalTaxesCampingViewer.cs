using FastReport;

namespace LocalTaxesCamping
{
    /// <summary>
    /// Preview window of a report built by LocalTaxesCamping.Report.
    /// </summary>
    public class LocalTaxesCampingViewer : TorsaLin.ReportViewer
    {
        public LocalTaxesCampingViewer(Report report)
            : base(report, LocalTaxesCampingReport.T("LocalTaxesCampingReport"))
        {
        }
    }
}
