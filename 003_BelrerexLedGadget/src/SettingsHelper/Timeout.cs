/*
 * Checks the TIMEOUT setting before it changes: it must be empty or a positive number of
 * milliseconds.
 */
using System.Configuration;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class Timeout
    {
        /// <summary>
        /// Empty (no read timeout) or a positive number of milliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test)
        {
            // Zero and negatives are refused, and so is any text that does not parse as an int,
            // such as a number above int.MaxValue.
            return test.Length == 0 || (int.TryParse(test, out int _i) && _i > 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingChanging(object sender, SettingChangingEventArgs e)
        {
            if ((e.SettingName == "TIMEOUT") && !IsValid(e.NewValue.ToString()))
            {
                e.Cancel = true;
            }
        }
    }
}
