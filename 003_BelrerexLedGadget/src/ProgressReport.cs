namespace DraroNex
{
    /// <summary>
    /// A line for the event log, with the value matched in it (null for a sent command).
    /// </summary>
    public class ProgressReport
    {
        public Line Line { get; }

        public string Match { get; }

        /// <summary>
        /// Match is null here; the loops always pass a string, "" for no match.
        /// </summary>
        public ProgressReport(Line line) : this(line, null)
        {
        }

        public ProgressReport(Line line, string match)
        {
            Line = line;
            Match = match;
        }
    }
}
