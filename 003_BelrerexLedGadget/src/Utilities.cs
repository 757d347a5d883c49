/*
 * Holds only an empty static constructor and an empty non-inlined static method.
 */
using System.Runtime.CompilerServices;

namespace DraroNex
{
    internal class Utilities
    {
        static Utilities() { }
        /// <summary>
        /// NoInlining keeps the JIT from inlining calls to this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void MyMethod() { }
    }
}
