using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LocalTax")]
[assembly: ComVisible(false)]
[assembly: Guid("5fcb7644-689a-4fd9-8209-bdfd32b52c32")]
[assembly: AssemblyVersion("1.0.0.0")]
