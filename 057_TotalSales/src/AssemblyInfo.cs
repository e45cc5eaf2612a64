using System.Runtime.InteropServices;

[assembly: Guid("c6f1d134-2b5b-45c6-83f1-f2628a8b0d32")]
