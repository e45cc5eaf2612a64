using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("a6ae73e8-8f61-4a6e-b52a-505437055958")]
