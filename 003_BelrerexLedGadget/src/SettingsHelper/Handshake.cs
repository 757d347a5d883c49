/*
 * Lists the names of the four System.IO.Ports.Handshake members as strings; Values returns one
 * shared array.
 */
using System.Runtime.CompilerServices;

namespace DraroNex.SettingsHelper
{
    public static class Handshake
    {
        static readonly string[] _values = { "None", "XOnXOff", "RequestToSend", "RequestToSendXOnXOff" };

        public static string[] Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _values;
        }
    }
}
