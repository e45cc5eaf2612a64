using System.Runtime.InteropServices;

[assembly: Guid("cb5110f9-f48f-4924-beb3-ee2abda42a9d")]
