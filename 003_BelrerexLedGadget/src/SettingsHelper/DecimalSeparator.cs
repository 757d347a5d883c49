/*
 * Lists the two decimal separator names, Dot and Comma; Values returns the same shared array each
 * call.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class DecimalSeparator
    {
        static readonly string[] _values = { "Dot", "Comma" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
