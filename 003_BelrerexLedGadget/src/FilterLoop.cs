/*
 * Repeats the CheckLoop cycle of poll, read, match, clean, format, log and write, with two
 * changes. The bounds test that cancels Cts runs only when CheckOutOfBounds is set. Only every
 * Keep-th accepted line is written to Output, tracked by the private count, which resets after
 * each write. Non-blank lines still re-enable polling even when they are not written, so a command
 * is sent after every accepted line, not only after kept ones.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace DraroNex
{
    /// <summary>
    /// Overrides the whole loop body without calling the base, so edits to CheckLoop's loop do not
    /// carry over here.
    /// </summary>
    public class FilterLoop : CheckLoop
    {
        /// <summary>
        /// Counts accepted lines since the last write. It is a field, so its value survives between
        /// calls to ComplexReadWriteLoop.
        /// </summary>
        private int count;

        /*
      #
      Should check numbers (string) for being out of bounds.
      #
     */
        protected internal bool CheckOutOfBounds { protected get; set; }

        /*
      #
      Keep every n-th result.
      #
     */
        protected internal int Keep { protected get; set; }

        internal FilterLoop() : base()
        {
        }

        public override async Task ComplexReadWriteLoop()
        {
            // Starts true so the first pass sends a command before reading.
            bool sendCommand = true;

            // infinite loop, until error or stopped manually
            while (!Cts.IsCancellationRequested)
            {
                // Polling is loop-driven only in non-timer mode, and only after an accepted line.
                if (PollingEnabled & !PollingUseTimer && sendCommand)
                {
                    await Task.Delay(PollingDelay)
                              .ConfigureAwait(continueOnCapturedContext: false);
                    await Input.SendCommandAsync(Command)
                               .ConfigureAwait(continueOnCapturedContext: false);
                    if (State.DisplayCommand.Length > 0)
                        State.Progress.Report(
                            new ProgressReport(
                                new Line(DateTime.Now,
                                         State.DisplayCommand,
                                         false)));
                }

                // Cleared before the read, so a skipped blank line causes a plain re-read with no
                // new command.
                sendCommand = false;
                Line line =
                    await Input.ReadLineAsync()
                               .ConfigureAwait(continueOnCapturedContext: false);
                string filtered =
                    await Task.Run(
                                  () => Utility.MatchFirst(line.Data, Rx))
                              .ConfigureAwait(continueOnCapturedContext: false);
                // An unmatched line leaves formatted empty, and that empty value still counts
                // toward Keep and may be written.
                string formatted = filtered;
                if (filtered.Length > 0)
                {
                    if (RemoveCharacters)
                        formatted = await Task.Run(
                                          () => Processor.RemoveCharacters(filtered,
                                                                           CharsToRemove))
                                      .ConfigureAwait(continueOnCapturedContext: false);

                    if (FormatData)
                        formatted = await Task.Run(
                                          () =>
                                          NumberFormatter
                                             .Format(capturedString: formatted, useComma: UseComma,
                                                     numberStyles: NumberStyles.Number))
                                      .ConfigureAwait(continueOnCapturedContext: false);

                    // With CheckOutOfBounds false, no captured value cancels the loop from here.
                    // When it is true, the offending line is still logged, counted and possibly
                    // written before the loop ends.
                    if (CheckOutOfBounds && NumberComparator.IsOutOfBounds(numberString: formatted,
                            usesComma: UseComma,
                            lower: LessThan,
                            upper: GreaterThan)
                    ) Cts.Cancel();

                    // Progress gets the raw match rather than the formatted value.
                    if (EventLogEnabled)
                        Progress.Report(
                            new ProgressReport(line,
                                               filtered));
                }
                else if (EventLogEnabled)
                    Progress.Report(new ProgressReport(line, filtered));

                // Skipped blank lines return before count++, so they never count toward Keep.
                if (string.IsNullOrWhiteSpace(line.Data) && IgnoreEmptyLines)
                    continue;

                // Set before the Keep check, so lines that are filtered out still trigger the next
                // poll.
                sendCommand = true;
                count++;

                // With Keep = 3, count goes 1 and 2 (both skipped), then 3 (written and reset to
                // 0). A Keep of 1 writes every line.
                if (count != Keep)
                    continue;
                count = 0;

                await Output.OutputAsync(new Line(line.DateTime,
                                                  formatted,
                                                  true))
                            .ConfigureAwait(continueOnCapturedContext: false);
            }

            // The loop ends only through cancellation, so this always throws.
            if (Cts.IsCancellationRequested)
                throw new TaskCanceledException("Unprocessed exception");
        }
    }
}
