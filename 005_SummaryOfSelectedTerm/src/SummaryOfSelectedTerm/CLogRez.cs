namespace SummaryOfSelectedTerm
{
    /// <summary>
    /// Texts of the reservation history notes (CLogRez.resx): "Log" + code is a format string over
    /// the note's tab-separated fields, the code first.
    /// </summary>
    public class CLogRez
    {
    }
}
