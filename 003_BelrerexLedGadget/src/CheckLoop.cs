/*
 * Runs a read-process-write cycle. When polling is enabled and the timer mode is off, each pass
 * waits PollingDelay and sends Command before it reads one Line from Input. The first Rx match is
 * kept, optionally stripped of characters and reformatted as a number, then written to Output. The
 * formatted value is also compared against LessThan and GreaterThan, and a value outside them
 * cancels Cts, which ends the loop with a TaskCanceledException. The sendCommand flag ties polling
 * to accepted lines, so a new command goes out only after a non-skipped line.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace DraroNex
{
    /// <summary>
    /// Loop variant that stops itself when a captured number crosses one of its two bounds.
    /// </summary>
    public class CheckLoop : Loop
    {
        /*
       #
       All numbers less than this value show an event.
       #
      */
        protected internal decimal LessThan { protected get; set; }

        /*
       #
       All numbers greater than this value show an event.
       #
      */
        protected internal decimal GreaterThan { protected get; set; }

        internal CheckLoop() : base()
        {
        }

        public override async Task ComplexReadWriteLoop()
        {
            // Starts true so the very first pass polls before anything has been read.
            bool sendCommand = true;

            // infinite loop, until error or stopped manually
            while (!Cts.IsCancellationRequested)
            {
                // The loop itself drives polling only when the timer mode is off, and sendCommand
                // stops a skipped blank line from triggering another command.
                if (PollingEnabled & !PollingUseTimer && sendCommand)
                {
                    await Task.Delay(PollingDelay)
                              .ConfigureAwait(continueOnCapturedContext: false);
                    await Input.SendCommandAsync(Command)
                               .ConfigureAwait(continueOnCapturedContext: false);
                    // An empty DisplayCommand suppresses the echo of the sent command to progress.
                    if (State.DisplayCommand.Length > 0)
                        State.Progress.Report(
                            new ProgressReport(
                                new Line(DateTime.Now,
                                         State.DisplayCommand,
                                         false)));
                }
                // Cleared before the read so that, if this line is later skipped, the next pass
                // reads again without sending a command.
                sendCommand = false;
                Line line =
                    await Input.ReadLineAsync()
                               .ConfigureAwait(continueOnCapturedContext: false);
                string filtered =
                    await Task.Run(
                                  () => Utility.MatchFirst(line.Data, Rx))
                              .ConfigureAwait(continueOnCapturedContext: false);
                // When nothing matched, formatted stays the empty string, and that empty value is
                // what gets written out.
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

                    // This runs on every non-empty capture, formatted or not. Cancelling does not
                    // skip the rest of this pass, so the offending line is still logged and
                    // written before the while condition ends the loop.
                    if (NumberComparator.IsOutOfBounds(numberString: formatted, usesComma: UseComma,
                                                       lower: LessThan,
                                                       upper: GreaterThan)
                     ) Cts.Cancel();

                    // Progress receives the raw match, not the cleaned or formatted value.
                    if (EventLogEnabled)
                        Progress.Report(
                            new ProgressReport(line,
                                               filtered));
                }
                else if (EventLogEnabled)
                    Progress.Report(new ProgressReport(line, filtered));
                // Blank input lines are dropped here, after logging, which leaves sendCommand
                // false.
                if (string.IsNullOrWhiteSpace(line.Data) && IgnoreEmptyLines)
                    continue;
                sendCommand = true;

                await Output.OutputAsync(new Line(line.DateTime,
                                                  formatted,
                                                  true))
                            .ConfigureAwait(continueOnCapturedContext: false);
            }

            // The while loop exits only once cancellation is requested, so reaching this point
            // always throws.
            if (Cts.IsCancellationRequested)
                throw new TaskCanceledException("Unprocessed exception");
        }
    }
}
