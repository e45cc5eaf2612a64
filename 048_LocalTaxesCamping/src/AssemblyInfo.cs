using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LocalTaxesCamping")]
[assembly: ComVisible(false)]
[assembly: Guid("14d81dd7-5816-48ca-a131-64af97f6d12a")]
[assembly: AssemblyVersion("1.0.0.0")]
