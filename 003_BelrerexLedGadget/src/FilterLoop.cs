using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;

namespace DraroNex
{
    public class FilterLoop : CheckLoop
    {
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
            bool flag1 = true;
            var sb = new StringBuilder();

            // infinite loop, until error or stopped manually
            while (!Cts.IsCancellationRequested)
            {
                if (PollingEnabled & !PollingUseTimer && flag1)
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

                flag1 = false;
                Line line =
                    await Input.ReadLineAsync()
                               .ConfigureAwait(continueOnCapturedContext: false);
                string filtered =
                    await Task.Run(
                                  () => Utility.MatchFirst(line.Data, Rx))
                              .ConfigureAwait(continueOnCapturedContext: false);
                string s = filtered;
                if (filtered.Length > 0)
                {
                    if (RemoveCharacters)
                        s = await Task.Run(
                                          () => Processor.RemoveCharacters(filtered,
                                                                           CharsToRemove))
                                      .ConfigureAwait(continueOnCapturedContext: false);

                    if (FormatData)
                        s = await Task.Run(
                                          () =>
                                          NumberFormatter
                                             .Format(capturedString: s, useComma: UseComma,
                                                     numberStyles: NumberStyles.Number))
                                      .ConfigureAwait(continueOnCapturedContext: false);

                    if (CheckOutOfBounds && NumberComparator.IsOutOfBounds(numberString: s,
                            usesComma: UseComma,
                            lower: LessThan,
                            upper: GreaterThan)
                    ) Cts.Cancel();

                    if (EventLogEnabled)
                        Progress.Report(
                            new ProgressReport(line,
                                               filtered));
                }
                else if (EventLogEnabled)
                    Progress.Report(new ProgressReport(line, filtered));

                if (string.IsNullOrWhiteSpace(line.Data) && IgnoreEmptyLines)
                    continue;

                flag1 = true;
                count++;

                if (count != Keep)
                    continue;
                count = 0;

                sb.Append(s);
                await Output.OutputAsync(new Line(line.DateTime,
                                                  sb.ToString(),
                                                  true))
                            .ConfigureAwait(continueOnCapturedContext: false);
                sb.Clear();
            }

            if (Cts.IsCancellationRequested)
                throw new TaskCanceledException("Unprocessed exception");
        }
    }
}
