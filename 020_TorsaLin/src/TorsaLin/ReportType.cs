namespace TorsaLin
{
    /// <summary>
    /// Kind of report answered by IReport.Type; the history kind is the one every report here
    /// answers (1).
    /// </summary>
    public enum ReportType
    {
        HistoryReport = 1
    }
}
