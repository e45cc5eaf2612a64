using System.Runtime.InteropServices;

[assembly: Guid("9a604888-a552-47dc-91b9-6265309e2b90")]
