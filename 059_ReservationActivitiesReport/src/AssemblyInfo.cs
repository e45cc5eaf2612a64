using System.Runtime.InteropServices;

[assembly: Guid("5f0c1d4e-2b7a-4c59-9e1f-7a3d8c6b2e41")]
