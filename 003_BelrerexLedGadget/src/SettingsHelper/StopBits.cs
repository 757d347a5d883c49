/*
 * Fixed list of the three stop-bit names, handed out by reference through Values.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class StopBits
    {
        static readonly string[] _values = { "One", "OnePointFive", "Two" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
