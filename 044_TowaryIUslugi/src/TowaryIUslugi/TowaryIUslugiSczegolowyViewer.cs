using FastReport;

namespace TowaryIUslugi
{
    /// <summary>
    /// Preview of the detailed goods and services report.
    /// </summary>
    public class TowaryIUslugiSczegolowyViewer : TorsaLin.ReportViewer
    {
        public TowaryIUslugiSczegolowyViewer(Report report)
            : base(report, "Goods and services")
        {
        }
    }
}
