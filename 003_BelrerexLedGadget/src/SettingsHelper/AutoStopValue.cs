/*
 * Validates the two auto-stop thresholds as canonical invariant-culture decimals, and cancels any
 * settings change that would store another form.
 */
using System.Configuration;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class AutoStopValue
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test)
        {
            if (test.Length == 0)
            {
                return true;
            }
            if (decimal.TryParse(test, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal _i))
            {
                // The round trip rejects forms that TryParse accepts but ToString would not write
                // back, such as "1,000", "+5" or " 5". "5.0" passes because decimal keeps its
                // scale.
                return (test == _i.ToString(CultureInfo.InvariantCulture));
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingChanging(object sender, SettingChangingEventArgs e)
        {
            if ((e.SettingName == "AUTOSTOPLESSTHAN") || (e.SettingName == "AUTOSTOPGREATERTHAN"))
            {
                if (!IsValid(e.NewValue.ToString()))
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
