using System.Runtime.InteropServices;

[assembly: Guid("e7fdd22a-72a9-4ffe-9f2f-4c02078bc71b")]
