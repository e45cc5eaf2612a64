using System.Runtime.InteropServices;

[assembly: Guid("41edbc6b-5fe7-474c-a39f-f8787ca98dfa")]
