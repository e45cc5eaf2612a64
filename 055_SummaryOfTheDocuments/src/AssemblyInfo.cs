using System.Runtime.InteropServices;

[assembly: Guid("28986047-70c8-4341-811b-b80993b5df38")]
