using System.Runtime.InteropServices;

[assembly: Guid("f953bfe6-5dbf-43d8-a289-79ab06da07bd")]
