/*
 * Repeatedly reads a line from the input, matches it against the regex and hands the matches to
 * the script. The script's result is then written to the output with the input line's timestamp.
 * This repeats until the shared CancellationTokenSource is cancelled. All collaborators and flags
 * come in through the constructor and are read on every pass.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex
{
    public class ScriptLoop
    {
        private IInput Input;
        private IOutput Output;
        private IScript<string> Script;
        private CancellationTokenSource CTS;
        private Regex RegEx;
        private bool eventLogEnabled = false;
        private State _state;
        private IProgress<ProgressReport> _progress;
        private bool _ignoreEmptyLines = false;
        /// <summary>
        /// The getter is protected and the setter protected internal, so derived classes can read
        /// the flag while code in the same assembly can only set it.
        /// </summary>
        protected internal bool EventLogEnabled
        {
            protected get
            {
                return eventLogEnabled;
            }
            set
            {
                eventLogEnabled = value;
            }
        }
        protected internal State State
        {
            protected get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
        protected internal IProgress<ProgressReport> Progress
        {
            protected get
            {
                return _progress;
            }
            set
            {
                _progress = value;
            }
        }
        protected internal bool IgnoreEmptyLines
        {
            protected get
            {
                return _ignoreEmptyLines;
            }
            set
            {
                _ignoreEmptyLines = value;
            }
        }
        public ScriptLoop(IInput input, IOutput output, IScript<string> script, CancellationTokenSource cts, Regex rx, bool eventLogEnabled, State state, IProgress<ProgressReport> progress, bool ignoreEmptyLines)
        {
            Input = input;
            Output = output;
            Script = script;
            CTS = cts;
            RegEx = rx;
            EventLogEnabled = eventLogEnabled;
            State = state;
            Progress = progress;
            IgnoreEmptyLines = ignoreEmptyLines;
        }
        public virtual async Task ComplexReadWriteLoop()
        {
            // Cancellation is checked only between passes, and ReadLineAsync is not given the
            // token, so a pending read finishes before the loop notices.
            while (!CTS.IsCancellationRequested)
            {
                var line = await Input.ReadLineAsync().ConfigureAwait(false);
                // The regex matching runs on the thread pool rather than on the calling context.
                var matches = await Task.Run(() => Utility.Matches(line.Data, RegEx)).ConfigureAwait(false);
                // Holds group 1 of the first match, or an empty string when nothing matched.
                string matchValue1 = matches.Cast<Match>().FirstOrDefault()?.Groups[1].Value ?? "";
                if (EventLogEnabled)
                {
                    // Progress is used only when event logging is on.
                    Progress.Report(new ProgressReport(line, matchValue1));
                }
                // The script runs before the empty-line check, so it still sees whitespace-only
                // lines that are then not written out. It also gets the Input so it can consume
                // further lines.
                var result = await Script.Run(matches, matches.Cast<Match>().FirstOrDefault(), matchValue1, Input).ConfigureAwait(false);
                // Blank or whitespace-only lines are skipped only when IgnoreEmptyLines is set.
                // Otherwise the result is written out even for an empty line.
                if(string.IsNullOrWhiteSpace(line.Data) && IgnoreEmptyLines)
                {
                    continue;
                }
                await Output.OutputAsync(new Line(line.DateTime, result, true)).ConfigureAwait(false);
            }
            // The loop only ends through cancellation, so reaching this point always ends in a
            // TaskCanceledException instead of normal completion.
            if (CTS.IsCancellationRequested)
            {
                throw new TaskCanceledException("An operation was cancelled.");
            }
        }
    }
}
