using System.Runtime.InteropServices;

[assembly: Guid("ad3151f9-a7e5-49f4-b6c7-4736de250650")]
