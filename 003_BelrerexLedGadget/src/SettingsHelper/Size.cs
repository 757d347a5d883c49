/*
 * Validates the maximum file size setting as an integer from 1 to 1048576. The change handler also
 * allows an empty value and cancels any other invalid one.
 */
using System.Configuration;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class Size
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test, bool emptyAllowed = false)
        {
            if (emptyAllowed && (test == string.Empty))
            {
                return true;
            }

            // int.TryParse uses the current culture and allows surrounding whitespace, so " 5"
            // passes, while "0" and "1048577" parse but fall outside the range.
            if (int.TryParse(test, out int _i))
            {
                if (_i < 1 || _i > 1048576)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingChanging(object sender, SettingChangingEventArgs e)
        {
            // Only this setting is checked, with empty allowed: "" is kept, while "abc" or "0"
            // cancels the change.
            if ((e.SettingName == "_maxFileSizeMb") && !IsValid(e.NewValue.ToString(), true))
            {
                e.Cancel = true;
            }
        }
    }
}
