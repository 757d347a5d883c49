/*
 * Maps display labels to encoding body names, and accepts a setting value only if it equals one of
 * those body names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace DraroNex.SettingsHelper
{
    public static class EncodingSetting
    {
        static readonly Dictionary<string, string> _encodings = new Dictionary<string, string>()
        {
            {"ISO-8859-1", Encoding.Default.BodyName },
            {"ASCII", Encoding.ASCII.BodyName },
            {"Unicode", Encoding.Unicode.BodyName }
        };

        public static Dictionary<string, string> Encodings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _encodings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test) => Encodings.Values.Contains(test);
    }
}
