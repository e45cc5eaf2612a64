using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("0dc2a1a8-222c-412f-b5b6-23d5590f5007")]
