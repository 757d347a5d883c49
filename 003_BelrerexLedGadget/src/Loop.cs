/*
 * Runs a read-and-forward loop until cancellation. On each pass it can send a polling command
 * after a delay, then reads a line from the input and takes the first regex match from it. It can
 * strip characters from that match and reformat it as a number, reports the line to the progress
 * sink, and writes the result to the output. Callers inside the assembly set the properties first,
 * then call ComplexReadWriteLoop, which reads them on every pass.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex
{
    public class Loop
    {
        #region Private fields

        private IInput input;
        private IOutput output;
        private CancellationTokenSource cts;
        private Regex rx;
        private bool pollingEnabled;
        private bool pollingUseTimer;
        private int pollingDelay;
        private byte[] command;
        private bool removeCharacters;
        private char[] charsToRemove;
        private bool formatData;
        private bool useComma;
        private bool eventLogEnabled;
        private State state;
        private IProgress<ProgressReport> progress;
        private bool ignoreEmptyLines;

        #endregion Private fields

        #region Protected internal properties
        
        /// <summary>
        /// Any type in the assembly, or a derived type, can set these, but only derived types can
        /// read them back.
        /// </summary>
        protected internal IInput Input { protected get { return input; } set { input = value; } }
        protected internal IOutput Output { protected get { return output; } set { output = value; } }
        protected internal CancellationTokenSource Cts { protected get { return cts; } set { cts = value; } }
        protected internal Regex Rx { protected get { return rx; } set { rx = value; } }
        protected internal bool PollingEnabled { protected get { return pollingEnabled; } set { pollingEnabled = value; } }
        protected internal bool PollingUseTimer { protected get { return pollingUseTimer; } set { pollingUseTimer = value; } }
        protected internal int PollingDelay { protected get { return pollingDelay; } set { pollingDelay = value; } }
        protected internal byte[] Command { protected get { return command; } set { command = value; } }
        protected internal bool RemoveCharacters { protected get { return removeCharacters; } set { removeCharacters = value; } }
        protected internal char[] CharsToRemove { protected get { return charsToRemove; } set { charsToRemove = value; } }
        protected internal bool FormatData { protected get { return formatData; } set { formatData = value; } }
        protected internal bool UseComma { protected get { return useComma; } set { useComma = value; } }
        protected internal bool EventLogEnabled { protected get { return eventLogEnabled; } set { eventLogEnabled = value; } }
        protected internal State State { protected get { return state; } set { state = value; } }
        protected internal IProgress<ProgressReport> Progress { protected get { return progress; } set { progress = value; } }
        protected internal bool IgnoreEmptyLines { protected get { return ignoreEmptyLines; } set { ignoreEmptyLines = value; } }
        #endregion

        /// <summary>
        /// The constructor is internal, so only the assembly itself creates instances.
        /// </summary>
        internal Loop()
        {
        }

        public virtual async Task ComplexReadWriteLoop()
        {
            // This starts true so the first pass polls. It is cleared after every send and set
            // again only once a line has been output, so a skipped empty line triggers another
            // read without resending the command.
            bool sendCommand = true;

            while (!Cts.IsCancellationRequested)
            {
                if (PollingEnabled && !PollingUseTimer && sendCommand)
                {
                    // The delay comes before each send, the first one included, so polling starts
                    // PollingDelay milliseconds late.
                    await Task.Delay(PollingDelay).ConfigureAwait(false);
                    await Input.SendCommandAsync(Command).ConfigureAwait(false);

                    // The echo goes through State.Progress, not the Progress property, and only
                    // when there is display text.
                    if (State.DisplayCommand.Length != 0)
                        State.Progress.Report(new ProgressReport(new Line(DateTime.Now, State.DisplayCommand,
                            false)));
                }

                sendCommand = false;

                Line line = await Input.ReadLineAsync().ConfigureAwait(false);

                // The Length check below assumes a non-null result. An empty result counts as no
                // match, and the empty string is what gets output.
                string match = await Task.Run(() => Utility.MatchFirst(line.Data, Rx)).ConfigureAwait(false);

                if (match.Length != 0)
                {
                    string formatted = match;

                    if (RemoveCharacters)
                        formatted = await Task.Run(() => Processor.RemoveCharacters(formatted, CharsToRemove))
                            .ConfigureAwait(false);

                    if (FormatData)
                        formatted = await Task.Run(() => NumberFormatter.Format(formatted, UseComma, NumberStyles.Number))
                            .ConfigureAwait(false);

                    // The event log receives the unformatted match, because match is replaced with
                    // the formatted text only afterwards.
                    if (EventLogEnabled)
                        Progress.Report(new ProgressReport(line,
                            match));

                    match = formatted;
                }
                else
                {
                    if (EventLogEnabled)
                        Progress.Report(new ProgressReport(line,
                            match));
                }

                // Empty lines are still logged above but skipped here, so they are neither output
                // nor cause a new poll.
                if (string.IsNullOrWhiteSpace(line.Data) && IgnoreEmptyLines)
                    continue;

                sendCommand = true;

                // The output line keeps the input line's timestamp.
                await Output.OutputAsync(new Line(line.DateTime, match, true)).ConfigureAwait(false);
            }

            // Cancellation is checked only at the top of each pass, so a pending read is not
            // interrupted here. Leaving the loop always ends in a TaskCanceledException rather
            // than normal completion.
            if (Cts.IsCancellationRequested)
                throw new TaskCanceledException();
        }
    }
}
