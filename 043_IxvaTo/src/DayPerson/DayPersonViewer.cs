using FastReport;

namespace DayPerson
{
    /// <summary>
    /// Preview window of the report that DayPerson.Report builds.
    /// </summary>
    public class DayPersonViewer : TorsaLin.ReportViewer
    {
        public DayPersonViewer(Report report)
            : base(report, DayPerson.T("DayPersonReport"))
        {
        }
    }
}
