/*
 * Fixed list of the three value-separator names, handed out by reference through Values, in the
 * order the window's combo box uses.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class ValueSeparator
    {
        static readonly string[] _values = { "Comma", "Semicolon", "Tab" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
