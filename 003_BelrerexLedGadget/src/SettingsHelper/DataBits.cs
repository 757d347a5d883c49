/*
 * Lists the serial data-bit counts 5 to 8 as strings; Values returns the same shared array each
 * call.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class DataBits
    {
        static readonly string[] _values = { "5", "6", "7", "8" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
