/*
 * Lists the selectable serial bit rates, 300 to 115200, as strings; Values returns the same shared
 * array each call.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class BitRate
    {
        static readonly string[] _values = { "300", "600", "1200", "2400", "4800", "9600", "14400", "19200", "38400", "57600", "115200" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
