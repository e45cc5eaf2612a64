using System.Runtime.InteropServices;

[assembly: Guid("ef99fda6-925d-4a07-b9fb-59d25b2a7910")]

// ExportDataGridToExel is built here once for the grid reports that export with it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ReservationsSettledIncorrectly")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevenueReportNetto")]
