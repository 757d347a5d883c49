/*
 * Adapts a TcpClient to IInput so a network device can be read line by line and sent commands.
 * Encoding, terminator and cancellation token are fixed at construction. Reads and writes go
 * through shared Utility helpers on the client's network stream, so the client must already be
 * connected when they run. The interface timeouts map onto the socket's send and receive timeouts.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex {
    public class TcpClientInput : TcpClient, IInput {
        readonly int terminator;

        readonly CancellationToken ctsToken;

        readonly Encoding encoding;

        /// <summary>
        /// Termination Character, usually an ASCII value like 3
        /// </summary>
        public int Terminator {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return terminator;
            }
        }
        /// <summary>
        /// Cancellation token to cancel read and write
        /// </summary>
        public CancellationToken CtsToken {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ctsToken;
            }
        }
        /// <summary>
        /// get Encoding
        /// </summary>
        public Encoding Encoding {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return encoding;
            }
        }
        /// <summary>
        /// get and set write timeout
        /// </summary>
        int IInput.WriteTimeout {
            // Explicit implementation, so this is reachable only through IInput; it reads and
            // writes the socket's SendTimeout in milliseconds.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return SendTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SendTimeout = value;
            }
        }
        /// <summary>
        /// read timeout
        /// </summary>
        public int ReadTimeout {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ReceiveTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                ReceiveTimeout = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected TcpClientInput() {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TcpClientInput(Encoding encoding, string terminator, CancellationToken ctsToken) : base() {
            // The terminator arrives as text: "3" is stored as 3, while "ETX" or an empty string
            // fails to parse and is stored as -1, which is then handed to Utility.ReadNextLine
            // unchanged.
            if (!int.TryParse(terminator, out int result))
                result = -1;
            this.terminator = result;
            this.ctsToken = ctsToken;
            this.encoding = encoding;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Line> ReadLineAsync() {
            // The read runs as a thread-pool task, and the same token goes both to Task.Run and to
            // ReadNextLine. Task.Run only uses it to skip starting when it is already cancelled,
            // so cancelling a read that is in progress depends on ReadNextLine.
            return await Task.Run(() => Utility.ReadNextLine(GetStream(), Terminator, Encoding, CtsToken), CtsToken).ConfigureAwait(false);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Connect() {
            throw new NotImplementedException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string StatusMessage() {
            return Connected ? "Network Interface Connected" : "Network Interface Not Connected";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void CommandTimerTickAsync(object state) {
            State st = (State)state;
            try {
                await Utility.SendCommandAsync(GetStream(), st.Command).ConfigureAwait(false);
                // An empty DisplayCommand suppresses the progress report. Otherwise the command
                // text is reported as a Line stamped with local time and a third argument of
                // false, where lines from TestInput reads use true.
                if (st.DisplayCommand.Length != 0) st.Progress.Report(new ProgressReport(new Line(DateTime.Now, st.DisplayCommand, false)));
            } catch (Exception e) {
                st.Context.Post(st.Callback, e);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SendCommandAsync(byte[] command) {
            await Utility.SendCommandAsync(GetStream(), command).ConfigureAwait(false);
        }
        /// <summary>
        /// Just a helper function
        /// </summary>
        bool IInput.Connected {
            // Explicit interface implementation that forwards to TcpClient.Connected, which
            // reflects the socket's state as of its last operation.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return Connected;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IInput.Close() {
            Close();
        }
    }
}
