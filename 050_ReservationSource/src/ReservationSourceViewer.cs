namespace ReservationSource
{
    /// <summary>The report's preview window: the documents summary's viewer.</summary>
    public class ReservationSourceViewer : SummaryOfTheDocuments.SummaryOfTheDocumentsViewer
    {
        public ReservationSourceViewer(FastReport.Report report) : base(report)
        {
        }
    }
}
