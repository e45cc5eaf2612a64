using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SummaryOfSelectedTerm")]
[assembly: ComVisible(false)]
[assembly: Guid("3e92865c-370c-44a4-857f-73d01faa712c")]
[assembly: AssemblyVersion("1.0.0.0")]
