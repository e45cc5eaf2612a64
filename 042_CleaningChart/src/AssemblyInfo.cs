using System.Runtime.InteropServices;

// The report's GUID property reads this.
[assembly: Guid("47fe8bae-0ea9-407d-8578-b140276f8f36")]
