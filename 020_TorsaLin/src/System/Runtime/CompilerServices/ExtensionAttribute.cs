/*
 * Declares the attribute the C# compiler attaches to extension methods, so that Constants.Where
 * can compile as one.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute()
        {
        }
    }
}
