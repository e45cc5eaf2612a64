/*
 * Defines the attribute that C# extension methods such as RemoveNumber are marked with, for
 * targets whose libraries lack it.
 */
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExtensionAttribute : Attribute { }
}
