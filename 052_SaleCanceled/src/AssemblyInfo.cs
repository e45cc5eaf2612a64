using System.Runtime.InteropServices;

[assembly: Guid("4894511e-1126-4228-a486-b64f21e0fec9")]
