using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex
{
    /// <summary>
    /// Encapsulates creation and management of a Windows COM port.
    /// </summary>
    public class ComInput : SerialPort, IInput
    {
        #region Private variables

        /// <summary>
        /// When this ASCII value is found in the input stream, it is used to delineate, or terminate
        /// the end of a command. It can be any value, but to provide some standardization, the default
        /// should be the carriage return. When using a PLC, this must match the same in the ladder.
        /// </summary>
        private readonly int terminator;

        private readonly CancellationToken ctsToken;

        #endregion
        #region Public fields
        /// <summary>
        /// When this ASCII value is found in the input stream, it is used to delineate, or terminate
        /// the end of a command. It can be any value, but to provide some standardization, the default
        /// should be the carriage return. When using a PLC, this must match the same in the ladder.
        /// </summary>
        public int Terminator => terminator;
        /// <summary>
        /// Allows tasks to stop asynchronously.
        /// </summary>
        public CancellationToken CtsToken => ctsToken;
        #endregion
        #region Constructor
        /// <summary>
        /// Boilerplate that the compiler needs to access the constructor.
        /// </summary>
        protected ComInput()
        {
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ComInput(Encoding encoding, string terminator, CancellationToken ctsToken)
        {
            // A terminator that does not parse as an integer becomes -1, which StatusMessage shows
            // as none. Null and empty strings also fail to parse. For example, "13" gives 13 and
            // "CR" gives -1.
            if (!int.TryParse(terminator, out int result))
            {
                result = -1;
            }
            this.terminator = result;
            this.ctsToken = ctsToken;
            Encoding = encoding;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the port parameters and open it.
        /// </summary>
        /// <param name="comPort">Windows COM port card name.</param>
        /// <param name="bitRate">Port bit rate.</param>
        /// <param name="parity">Port parity state.</param>
        /// <param name="dataBits">Number of bits in data.</param>
        /// <param name="stopBits">Number of stop bits.</param>
        /// <param name="handshake">Handshake value.</param>
        /// <param name="dtrEnable">Usually not true.</param>
        /// <param name="rtsEnable">Can only be true with no handshake or RTS handshake.</param>
        /// <param name="writeTimeout">In milliseconds or negative for infinite.</param>
        /// <param name="readTimeout">Usually -1 for infinite, but can be used to provide a delay between characters.</param>
        /// <returns>An empty string, or a warning when the RTS setting is ignored.</returns>
        public string Connect(string comPort, int bitRate, string parity, int dataBits, string stopBits, string handshake, bool dtrEnable, bool rtsEnable, int writeTimeout, string readTimeout)
        {
            string message = string.Empty;
            PortName = comPort;
            BaudRate = bitRate;
            // Enum.Parse throws when the name is not a member of the enum. The match is
            // case-sensitive, so "None" parses but "none" throws.
            Parity = (Parity)Enum.Parse(typeof(Parity), parity);
            DataBits = dataBits;
            StopBits = (StopBits)Enum.Parse(typeof(StopBits), stopBits);
            DtrEnable = dtrEnable;
            Handshake = (Handshake)Enum.Parse(typeof(Handshake), handshake);
            WriteTimeout = writeTimeout;
            // RtsEnable is applied only under handshakes that leave the RTS line free. Under the
            // RTS handshakes SerialPort drives RTS itself, so the request is only reported.
            if (Handshake == Handshake.None || Handshake == Handshake.XOnXOff)
            {
                RtsEnable = rtsEnable;
            }
            else if(rtsEnable)
            {
                message = "RtsEnable ignored since the handshake is set to RequestToSend.";
            }
            // A read timeout that does not parse leaves ReadTimeout at its current value.
            if (int.TryParse(readTimeout, out int result))
            {
                ReadTimeout = result;
            }
            // Open comes last so every parameter is set before the port opens. If Open throws, the
            // RTS warning is not returned.
            Open();
            return message;
        }

        /// <summary>
        /// Open the port with the parameters already set.
        /// </summary>
        /// <returns>An empty string.</returns>
        public string Connect()
        {
            Open();
            return string.Empty;
        }

        /// <summary>
        /// Gets a formatted message of the port settings for display.
        /// </summary>
        /// <returns>The status message.</returns>
        public string StatusMessage()
        {
            // Shows n/a under the RTS handshakes, following the same rule as Connect.
            string rtsEnable = Handshake == Handshake.None || Handshake == Handshake.XOnXOff ? RtsEnable ? "true" : "false" : "n/a";
            // For example, COM3 at 9600 baud with 8 data bits, one stop bit and no handshake gives
            // "COM3: 9600 8N parity:none, handshake:none, ...". With two stop bits the text reads
            // "8two stop bits".
            return string.Format("{0}: {1} {2}{3} ", PortName, BaudRate, DataBits,
                StopBits == StopBits.One ? "N" : StopBits.ToString().ToLower() + " stop bits") +
                "parity:" + Parity.ToString().ToLower() + ", handshake:" + Handshake.ToString().ToLower() + ", terminator:" +
                (Terminator >= 0 ? Terminator.ToString() : "none") + ", read timeout:" +
                (ReadTimeout == InfiniteTimeout ? "none" : ReadTimeout.ToString() + " ms") + ", dtr:" +
                (DtrEnable ? "true" : "false") + ", dsr:" + (DsrHolding ? "true" : "false") +
                ", rts:" + rtsEnable + ", CTS:" + (CtsHolding ? "true" : "false") + ".";
        }

        /// <summary>
        /// Send the command of the given state from a timer callback. We ignore the warnings
        /// against usage of async void because we must
        /// set the qualifier to a timer Tick event hander.
        /// </summary>
        /// <param name="state">Boilerplace for the callback.</param>
        /// <returns>Void for Tick method.</returns>
        public async void CommandTimerTickAsync(object state)
        {
            // The cast is outside the try, so a state that is not a State is not posted to
            // Callback.
            var inState = (State)state;
            try
            {
                await Task.Run(() => Utility.SendCommand(this, inState.Command)).ConfigureAwait(false);
                // If this command originated from the console, the echo from the string will be empty
                // since we don't want a separate reply on the HMI.
                if(inState.DisplayCommand.Length != 0)
                {
                    inState.Progress.Report(new ProgressReport(new Line(DateTime.Now, inState.DisplayCommand, false)));
                }
            }
            catch (Exception ex)
            {
                // An async void method has no task to carry the exception, so it is posted to the
                // captured context instead.
                inState.Context.Post(inState.Callback, ex);
            }
        }

        /// <summary>
        /// See CommandTimerTickAsync() above.
        /// </summary>
        /// <param name="command">A series of ASCII values terminated by CR.</param>
        /// <returns>A task that completes when the command has been sent.</returns>
        public async Task SendCommandAsync(byte[] command)
        {
            // The token only stops a send that has not yet started; Task.Run does not interrupt a
            // send already running.
            await Task.Run(() => Utility.SendCommand(this, command), CtsToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Occasionally, for throttling or testing, it is necessary to find out the
        /// state of any open device.
        /// </summary>
        public bool Connected => IsOpen;

        /// <summary>
        /// Reads one command from the serial buffer with the comand processor running in a thread.
        /// </summary>
        /// <returns>The line that was read.</returns>
        public async Task<Line> ReadLineAsync()
        {
            // A token that is already cancelled cancels the task without reading. ReadNextLine
            // also receives the token.
            return await Task.Run(() => ReadNextLine(), CtsToken).ConfigureAwait(false);
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Disable the port and release system resources, from application Tasks.
        /// </summary>
        public new void Close()
        {
            // DiscardInBuffer throws on a port that is not open, so this Close must run while the
            // port is open. Because this method hides the base method with new, calls through a
            // SerialPort reference reach base.Close and skip these steps.
            DiscardInBuffer();
            DiscardOutBuffer();
            Handshake = Handshake.None;
            base.Close();
        }

        /// <summary>
        /// From interface, encoding of this comm channel.
        /// </summary>
        Encoding IInput.Encoding => Encoding;

        /// <summary>
        /// From interface, for setting the time for I/O activity.
        /// </summary>
        int IInput.WriteTimeout { get => WriteTimeout; set => WriteTimeout = value; }

        /// <summary>
        /// From interface, for setting the time for I/O activity.
        /// </summary>
        int IInput.ReadTimeout { get => ReadTimeout; set => ReadTimeout = value; }

        /// <summary>
        /// Read one command from the serial buffer.
        /// </summary>
        /// <returns>Null when port is closed, or when no command is present.</returns>
        private Line ReadNextLine()
        {
            return Utility.ReadNextLine(this, Terminator, Encoding, CtsToken);
        }
        #endregion
    }
}
