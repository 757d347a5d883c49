/*
 * Lists date-column choices as strings: None, three fixed patterns and the culture's short date
 * pattern d, in one shared array.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class DateFormat
    {
        static readonly string[] _values = { "None", "yyyy-MM-dd", "dd.MM.yyyy", "MM/dd/yyyy", "d" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
