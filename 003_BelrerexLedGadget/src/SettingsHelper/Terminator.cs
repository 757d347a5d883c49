/*
 * Lists the choices for the line terminator, as no terminator or a byte value, and checks the
 * TERMINATOR setting before it changes.
 */
using System.Configuration;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class Terminator
    {
        static readonly string[] _values = { "", "3", "10", "13" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }

        /// <summary>
        /// Empty (no terminator) or a byte value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test)
        {
            // The byte range limits accepted numbers to 0–255, so "255" passes while "256" and a
            // name such as "LF" fail.
            return test.Length == 0 || byte.TryParse(test, out byte _);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingChanging(object sender, SettingChangingEventArgs e)
        {
            // Other settings are left alone, and Cancel is only ever set and never cleared, so a
            // refusal by another handler on the same event still holds.
            if ((e.SettingName == "TERMINATOR") && !IsValid(e.NewValue.ToString()))
            {
                e.Cancel = true;
            }
        }
    }
}
