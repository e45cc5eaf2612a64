using System.Runtime.InteropServices;

[assembly: Guid("52ed74df-15aa-4a59-8c54-26d577b60b14")]
