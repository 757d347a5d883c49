/*
 * Holds a device's default serial-port settings as read-only values set once in the constructor;
 * Handshake is None when not given, and Terminator is kept as an int.
 */
using System.IO.Ports;

namespace DraroNex
{
    /// <summary>
    /// A device's default port settings.
    /// </summary>
    public class ComParameters
    {
        public int BitRate { get; }
        public int DataBits { get; }
        public StopBits StopBits { get; }
        public Parity Parity { get; }
        public int Terminator { get; }
        public Handshake Handshake { get; }

        public ComParameters(int bitRate, int dataBits, StopBits stopBits, Parity parity, int terminator, Handshake handshake = Handshake.None)
        {
            BitRate = bitRate;
            DataBits = dataBits;
            StopBits = stopBits;
            Parity = parity;
            Terminator = terminator;
            Handshake = handshake;
        }
    }
}
