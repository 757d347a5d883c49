/*
 * Fixed list of the time-column format choices, where "None" means no time column, handed out
 * through Values.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class TimeFormat
    {
        static readonly string[] _values = { "None", "HH:mm:ss", "HH:mm:ss.fff", "T" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
