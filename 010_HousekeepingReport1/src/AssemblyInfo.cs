using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("68d350cc-0e50-4b1c-b4d5-6356026d9bbc")]
