using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.ComponentModel;


namespace DraroNex
{
    /// <summary>
    /// Encapsulates COM port name and friendly display string.
    /// </summary>
    [Guid("91CDD19F-B2A7-41E8-89C6-682AC1E58952")]
    public class ComPort : IComparable
    {
        /// <summary>
        /// Port display.
        /// </summary>
        public string Display { get; private set; }

        /// <summary>
        /// Port name of the card.
        /// </summary>
        public string Port { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ComPort(string display, string port)
        {
            Display = display;
            Port = port;
        }

        /// <summary>
        /// A numeric comparison is made first if parsing an
        /// integer value suceeded. Otherwise use Ordinal string comparison.
        /// </summary>
        /// <param name="obj">An adapter object.</param>
        /// <returns>Negative, zero, or postive for less than, equal to or greater than.</returns>
        public int CompareTo(object obj)
        {
            var ap = obj as ComPort;
            try
            {
                // Numeric ordering applies only when Display starts with "COM". For example, COM2
                // sorts before COM10 (2 < 10), where ordinal order would put COM10 first. Any
                // failure falls through to the ordinal Port comparison below, and the catch
                // swallows it. Failures include a Display shorter than three characters, text
                // after the first three characters that does not parse, or obj not being a
                // ComPort.
                if (Display.IndexOf("COM", StringComparison.Ordinal) == 0)
                {
                    var thisValue = Int32.Parse(Display.Substring(3, Display.Length - 3));
                    var value = Int32.Parse(ap.Display.Substring(3, ap.Display.Length - 3));

                    if (thisValue < value)
                    {
                        return -1;
                    }
                    else if (thisValue == value)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            catch { }
            // The numeric path compares Display, but this fallback compares Port.
            return string.CompareOrdinal(Port, ap?.Port);
        }

        /// <summary>
        /// Helper function to check to be sure the port is in the list.
        /// </summary>
        /// <param name="port">The name of the port to look for.</param>
        /// <returns>True if it is.</returns>
        public static bool IsValid(string port, BindingList<ComPort> list)
        {
            // Exact, case-sensitive match on Port; an empty list gives false.
            return list.Any(comPort => comPort.Port.Equals(port));
        }

        /// <summary>
        /// Used to compare adapters based on port value.
        /// </summary>
        /// <param name="obj">Null or an adapter object.</param>
        /// <returns>True if their port values are equal.</returns>
        public override bool Equals(object obj) => obj is ComPort other &&
                   Port == other.Port;

        /// <summary>
        /// Hash code based on the port.
        /// </summary>
        /// <returns>Hashcode on port</returns>
        public override int GetHashCode()
        {
            // Only Port feeds the hash, matching Equals, and a null Port adds zero. unchecked lets
            // the constant product wrap instead of failing to compile.
            return unchecked(823604163 * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Port);
        }
    }
}
