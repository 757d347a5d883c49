using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DraroNex
{
    public static class Utility
    {
        /// <summary>
        /// Fills the list in place with the serial ports of this machine, sorted.
        /// </summary>
        public static void GetComPorts(ref BindingList<ComPort> comPorts)
        {
            // Distinct drops repeated port names; Sort relies on ComPort's own ordering.
            var ports = SerialPort.GetPortNames().Distinct().Select(name => new ComPort(name, name)).ToList();
            ports.Sort();
            // The list is cleared and refilled, not replaced, so controls bound to it see the new
            // ports.
            comPorts.Clear();
            foreach (var port in ports)
            {
                comPorts.Add(port);
            }
        }

        /// <summary>
        /// Makes control characters visible as their bytes in the encoding, e.g. "&lt;0D&gt;".
        /// </summary>
        public static string TransformControlChars(string text, Encoding encoding)
        {
            var sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsControl(c))
                {
                    // Several bytes show as one group, e.g. "<0D-0A>". ASCII "S\r\n" gives
                    // "S<0D><0A>".
                    sb.Append('<').Append(BitConverter.ToString(encoding.GetBytes(new[] { c }))).Append('>');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Binding Format handler: byte[] to hex text such as "0D 0A".
        /// </summary>
        public static void ByteArrayToHexString(object sender, ConvertEventArgs e)
        {
            // Anything but a byte[], null included, shows as an empty string. {0x53, 0x0D, 0x0A}
            // gives "53 0D 0A".
            e.Value = e.Value is byte[] bytes ? BitConverter.ToString(bytes).Replace('-', ' ') : string.Empty;
        }

        /// <summary>
        /// Binding Parse handler: hex text, spaces allowed, to byte[]. Throws FormatException on invalid hex.
        /// </summary>
        public static void HexStringToByteArray(object sender, ConvertEventArgs e)
        {
            // Null parses as "" and gives an empty array. Whitespace anywhere is dropped, so "53
            // 0d 0A" gives three bytes.
            string hex = new string((e.Value as string ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
            // An odd digit count is refused, as in "0D0", and so is any non-hex character, as in
            // "0G".
            if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit))
            {
                throw new FormatException("Invalid hex string: " + e.Value);
            }
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            e.Value = bytes;
        }

        public static void SendCommand(SerialPort port, byte[] command)
        {
            port.Write(command, 0, command.Length);
        }

        public static Task SendCommandAsync(Stream stream, byte[] command)
        {
            return stream.WriteAsync(command, 0, command.Length);
        }

        public static Line ReadNextLine(SerialPort port, int terminator, Encoding encoding, CancellationToken ctsToken)
        {
            return ReadNextLine(() =>
            {
                // Under Mono a read without timeout does not end when the port is closed: wait for data until stopped.
                while (port.ReadTimeout == SerialPort.InfiniteTimeout && !ctsToken.IsCancellationRequested && port.BytesToRead == 0)
                {
                    Thread.Sleep(20);
                }
                // This exception is caught by the cancellation filter below and leaves as
                // IOException.
                ctsToken.ThrowIfCancellationRequested();
                return port.ReadByte();
            }, terminator, encoding, ctsToken);
        }

        public static Line ReadNextLine(Stream stream, int terminator, Encoding encoding, CancellationToken ctsToken)
        {
            return ReadNextLine(stream.ReadByte, terminator, encoding, ctsToken);
        }

        /// <summary>
        /// Reads the bytes up to the terminator byte (left out of the line). A read timeout ends
        /// the line when something has been read; with no terminator (-1) that is the only end.
        /// A read that fails once logging is stopped ends with an IOException: the input was closed.
        /// </summary>
        private static Line ReadNextLine(Func<int> readByte, int terminator, Encoding encoding, CancellationToken ctsToken)
        {
            var bytes = new List<byte>();
            while (true)
            {
                int b;
                try
                {
                    // The cancellation filter must stay first. Otherwise a read that times out
                    // after a stop would be retried for ever.
                    b = readByte();
                }
                catch (Exception ex) when (ctsToken.IsCancellationRequested)
                {
                    throw new IOException("The input was closed.", ex);
                }
                catch (Exception ex) when (IsTimeout(ex))
                {
                    // A timeout before any byte keeps waiting. "||12.5 g|" with no terminator
                    // gives "12.5 g".
                    if (bytes.Count == 0)
                    {
                        continue;
                    }
                    break;
                }
                // A stream end with bytes pending returns them as a line. The next call then
                // throws.
                if (b < 0)
                {
                    if (bytes.Count == 0)
                    {
                        throw new EndOfStreamException("The device closed the connection.");
                    }
                    break;
                }
                // A terminator of -1 never matches, because b < 0 was handled above. With
                // terminator 10, "12.5 g\r\n" gives "12.5 g\r".
                if (b == terminator)
                {
                    break;
                }
                bytes.Add((byte)b);
            }
            // The bytes are decoded together, so a character split across reads stays whole.
            // DateTime is the time the line ended.
            return new Line(DateTime.Now, encoding.GetString(bytes.ToArray()), true);
        }

        private static bool IsTimeout(Exception ex)
        {
            // SerialPort throws TimeoutException. A socket stream with a receive timeout throws
            // IOException over SocketException TimedOut or WouldBlock.
            return ex is TimeoutException || (ex is IOException && ex.InnerException is SocketException se
                && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock));
        }

        /// <summary>
        /// Group 1 where the pattern has one, else the whole match; "" for no match.
        /// </summary>
        public static string MatchFirst(string text, Regex rx)
        {
            Match match = rx.Match(text);
            if (!match.Success)
            {
                return string.Empty;
            }
            // GetGroupNumbers counts group 0, so more than 1 means the pattern has a group.
            // "ST,GS,   12.5 g" with "([-+]? *\d+...)" gives "   12.5", spaces kept.
            return rx.GetGroupNumbers().Length > 1 ? match.Groups[1].Value : match.Value;
        }

        public static MatchCollection Matches(string text, Regex rx)
        {
            return rx.Matches(text);
        }

        /// <summary>
        /// The date and time columns, each followed by the separator; "None" leaves a column out.
        /// </summary>
        public static string GetDateTimeCsv(DateTime dateTime, string dateFormat, string timeFormat, DateTimeFormatInfo dtfi, char separator)
        {
            var sb = new StringBuilder();
            // Each column gets its separator, so "yyyy-MM-dd" and "HH:mm:ss" with ';' give
            // "2020-09-22;13:45:07;". Both "None" give "".
            foreach (string format in new[] { dateFormat, timeFormat })
            {
                if (format != "None")
                {
                    sb.Append(dateTime.ToString(format, dtfi)).Append(separator);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The line number and the comment columns, each followed by the separator.
        /// </summary>
        public static string GetAdditionalInfo(BigInteger lineNo, bool addLineNo, char separator, string comment)
        {
            string info = addLineNo ? $"{lineNo}{separator}" : string.Empty;
            // A null or empty comment leaves its column out. 12, true, '\t', "A" gives "12\tA\t".
            return string.IsNullOrEmpty(comment) ? info : $"{info}{comment}{separator}";
        }
    }
}
