using System.Runtime.InteropServices;

[assembly: Guid("257fff68-78e4-4337-b966-695b5e65433f")]
