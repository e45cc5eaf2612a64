using System.Runtime.InteropServices;

[assembly: Guid("a581ce3f-c6a6-4ffa-b14f-4ba8489649e5")]
