namespace SaleCanceled
{
    /// <summary>The report's preview window: the documents summary's viewer.</summary>
    public class SaleCanceledViewer : SummaryOfTheDocuments.SummaryOfTheDocumentsViewer
    {
        public SaleCanceledViewer(FastReport.Report report) : base(report)
        {
        }
    }
}
