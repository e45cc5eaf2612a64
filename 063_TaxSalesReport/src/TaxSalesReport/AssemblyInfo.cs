using System.Runtime.InteropServices;

[assembly: Guid("0b8e6a57-3c1d-4f2e-a9b4-6d5c7e8f9a10")]
