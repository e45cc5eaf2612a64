using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Gus")]
[assembly: ComVisible(false)]
[assembly: Guid("a3030eb3-5601-4395-b8d0-3e2b2aade38b")]
[assembly: AssemblyVersion("1.0.0.0")]
