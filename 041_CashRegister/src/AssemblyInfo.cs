using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("22155509-13a9-4018-ad6d-21d9627b3fce")]
