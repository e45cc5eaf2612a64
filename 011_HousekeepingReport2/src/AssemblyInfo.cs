using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("6b7d49e9-857b-4ccd-af23-c94a50ec9c1f")]
