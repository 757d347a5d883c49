/*
 * Checks that a string survives a round trip through the given encoding, meaning each of its
 * characters can be represented there.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace DraroNex.SettingsHelper
{
    public static class RemoveCharactersString
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValid(string text, Encoding encoding)
        {
            if (string.IsNullOrEmpty(text))                                 //null, empty
            {
                return true;
            }

            // UTF-16 is treated as able to hold any text, so the round trip is skipped.
            if (encoding.Equals(Encoding.Unicode))
            {
                return true;
            }

            return (encoding.GetString(encoding.GetBytes(text)) == text);
        }
    }
}
