using FastReport;

namespace CashRegister
{
    /// <summary>
    /// Preview window of a report returned by CashRegister1.Report.
    /// </summary>
    public class CashRegister1Viewer : TorsaLin.ReportViewer
    {
        public CashRegister1Viewer(Report report)
            : base(report, CashRegister1Report.T("CashRegister1"))
        {
        }
    }
}
