/*
 * Simulates an IInput that produces readings without any hardware. Connect and Close only toggle a
 * flag, and ReadLineAsync throws IOException while that flag is false. Each read waits ReadDelay
 * milliseconds and then returns either the fixed StringReply or a text built from MeasuringValue
 * and Unit, after which MeasuringValue moves by IncreaseEveryLoop. A MaxTestLoops above zero
 * limits how many reads are allowed before a TaskCanceledException ends the run.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex {
    public class TestInput : IInput {
        readonly Encoding encoding;

        readonly int terminator;

        readonly CancellationToken ctsToken;

        bool connected;

        int writeTimeout;

        int readTimeout;

        /// <summary>
        /// Counts ReadLineAsync calls, but only while MaxTestLoops is above zero. Nothing in this
        /// class resets it, so once the limit is passed every later read throws on the same
        /// instance.
        /// </summary>
        int testLoops;

        /// <summary>
        /// When this is non-null and non-empty it takes precedence, and MeasuringValue is then
        /// neither reported nor advanced.
        /// </summary>
        string stringReply;

        decimal measuringValue;

        decimal increaseEveryLoop;

        string unit;

        /// <summary>
        /// Milliseconds handed to Task.Delay: -1 waits until cancellation, and other negative
        /// values make the read throw ArgumentOutOfRangeException.
        /// </summary>
        int readDelay;
        int maxTestLoops;

        /// <summary>
        /// Get encoding of this input
        /// </summary>
        public Encoding Encoding {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return encoding;
            }
        }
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
        /// Cancellation Token to cancel read and write operations
        /// </summary>
        public CancellationToken CtsToken {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ctsToken;
            }
        }
        /// <summary>
        /// To set and to check the status manually
        /// </summary>
        public bool Connected {
            // Setting this to true directly has the same effect on reads as calling Connect.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return connected;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                connected = value;
            }
        }
        /// <summary>
        /// Write Timeout
        /// </summary>
        public int WriteTimeout {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return writeTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                writeTimeout = value;
            }
        }
        /// <summary>
        /// Read Timeout
        /// </summary>
        public int ReadTimeout {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return readTimeout;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                readTimeout = value;
            }
        }
        /// <summary>
        /// The StringReply contains an answer which is used in the ReadLineAsync method
        /// </summary>
        public string StringReply {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return stringReply;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                stringReply = value;
            }
        }
        /// <summary>
        /// The Measuring Value is used num the ReadLineAsync method to create the result lines
        /// </summary>
        public decimal MeasuringValue {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return measuringValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                measuringValue = value;
            }
        }
        /// <summary>
        /// Crement or decrement the measuring value every itearion of the ReadLineAsync method
        /// </summary>
        public decimal IncreaseEveryLoop {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return increaseEveryLoop;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                increaseEveryLoop = value;
            }
        }
        /// <summary>
        /// Output Unit
        /// </summary>
        public string Unit {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return unit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                unit = value;
            }
        }
        /// <summary>
        /// Read Delay to simulate slow repsonse times
        /// </summary>
        public int ReadDelay {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return readDelay;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                readDelay = value;
            }
        }
        /// <summary>
        /// Maximum iterations of the ReadLineAsync method until it will throw a TaskCanceledException
        /// </summary>
        public int MaxTestLoops {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return maxTestLoops;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                maxTestLoops = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Line> ReadLineAsync() {
            Line l;
            // The limit check comes before the connection check, so reads on a disconnected input
            // also count. With MaxTestLoops 3, calls one to three go on, and the fourth raises the
            // count to 4 and throws.
            if (MaxTestLoops > 0) {
                testLoops++;
                if (testLoops > MaxTestLoops) throw new TaskCanceledException($"End reached after {MaxTestLoops} loops");
            }
            if (!Connected)
                throw new System.IO.IOException("Not Connected");
            // The delay observes CtsToken, so cancelling ends the wait with a
            // TaskCanceledException, and no line is produced or value advanced.
            await Task.Delay(ReadDelay, CtsToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(StringReply))
                l = new Line(DateTime.Now, StringReply, true);
            else {
                // The text uses the current culture, so 1.5 with unit "V" reads "1.5 V" or "1,5
                // V". The value advances after formatting, so the first read reports the starting
                // value. Starting at 10 with a step of 0.5 yields "10 V", "10.5 V", then "11.0 V",
                // since decimal addition keeps the larger scale. A null Unit leaves a trailing
                // space.
                string val = $"{MeasuringValue} {Unit}";
                MeasuringValue += IncreaseEveryLoop;
                l = new Line(DateTime.Now, val, true);
            }
            return l;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Connect() {
            // Reads fail with IOException until this or the Connected setter has set the flag.
            Connected = true;
            return "Test Data Generator Started";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close() {
            Connected = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string StatusMessage() {
            return $"Test Data Generator: Connected == {Connected}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CommandTimerTickAsync(object state) {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task SendCommandAsync(byte[] command) {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestInput() {
            // Only ReadDelay gets a non-default start value. Everything else begins as zero or
            // null, and the input starts disconnected with no loop limit.
            ReadDelay = 1;
        }
    }
}
