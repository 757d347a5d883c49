/*
 * Validates the IP port setting, accepting only whole numbers from 1 to 65535; as a
 * SettingChanging handler it cancels an invalid new IPPORT value, so the previous value stays.
 */
using System.Configuration;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class IpPort
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test)
        {
            return int.TryParse(test, out int _i) && _i >= 1 && _i <= 65535;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingChanging(object sender, SettingChangingEventArgs e)
        {
            if ((e.SettingName == "IPPORT") && !IsValid(e.NewValue.ToString()))
            {
                e.Cancel = true;
            }
        }
    }
}
