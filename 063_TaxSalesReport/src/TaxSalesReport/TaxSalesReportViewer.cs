using FastReport;

namespace TaxSalesReport
{
    /// <summary>
    /// Preview window of the VAT sales register.
    /// </summary>
    public class TaxSalesReportViewer : TorsaLin.ReportViewer
    {
        public TaxSalesReportViewer(Report report)
            : base(report, TaxSalesReport.T("TaxSalesReport"))
        {
        }
    }
}
