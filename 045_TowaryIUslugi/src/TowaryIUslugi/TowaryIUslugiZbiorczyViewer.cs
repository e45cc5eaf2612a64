using FastReport;

namespace TowaryIUslugiZbiorczy
{
    /// <summary>
    /// Preview of the goods and services summary.
    /// </summary>
    public class TowaryIUslugiZbiorczyViewer : TorsaLin.ReportViewer
    {
        public TowaryIUslugiZbiorczyViewer(Report report)
            : base(report, "Goods and services")
        {
        }
    }
}
