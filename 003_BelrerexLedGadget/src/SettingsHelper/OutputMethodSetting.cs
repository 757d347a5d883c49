/*
 * Maps option keys to output method names. IsValid accepts only values, so "text" passes and the
 * key "textunicode" does not.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class OutputMethodSetting
    {
        static readonly Dictionary<string, string> _outputMethod = new Dictionary<string, string>()
        {
            {"default", "default" },
            {"textunicode", "text" }
        };

        public static Dictionary<string, string> OutputMethod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _outputMethod;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string test) => OutputMethod.Values.Contains(test);
    }
}
