using System.Runtime.InteropServices;

[assembly: Guid("dadc70d7-3a13-4870-ad47-58f770722416")]
