using System.Runtime.InteropServices;

[assembly: Guid("c3a9e1f7-6b2d-4e8a-91c5-2f7d3b6a8e04")]
