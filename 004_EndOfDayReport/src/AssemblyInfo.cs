using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("EndOfDayReport")]
[assembly: ComVisible(false)]
[assembly: Guid("16f1bf4c-8101-4842-ad15-6199a2b0c68f")]
[assembly: AssemblyVersion("1.0.0.0")]
