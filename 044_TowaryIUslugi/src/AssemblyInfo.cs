using System.Runtime.InteropServices;

[assembly: Guid("bdc3f629-4b44-410c-bb5b-e4dc5254f0bb")]
