/*
 * Lists the names of the five System.IO.Ports.Parity members as strings; Values returns one shared
 * array.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class Parity
    {
        static readonly string[] _values = { "None", "Odd", "Even", "Mark", "Space" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
