using System.Runtime.InteropServices;

// DayPersonReport.GUID reads this attribute.
[assembly: Guid("60966164-be28-4297-abaf-986e52376baf")]
