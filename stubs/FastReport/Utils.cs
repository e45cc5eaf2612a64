// Part of the plain report-engine stand-in (see Report.cs): the namespace FastReport.Utils that the
// parts import; they call none of its members.
namespace FastReport.Utils
{
    public static class Config { }
}
