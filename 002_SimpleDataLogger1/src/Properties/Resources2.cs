/*
 * Holds the program's user-facing texts, such as messages, labels and separator names, in a fixed
 * dictionary keyed by integer id, and hands them out through one lookup method. The dictionary is
 * built once, when the nested class is first used, and is only read afterwards.
 */
using System.Collections.Generic;

namespace SimpleDataLogger1.Properties
{
    /// <summary>
    /// The program's string table.
    /// </summary>
    internal static class Resources2
    {
        /// <summary>
        /// Keeps the id-to-text table and its lookup together, so a caller passes an id and gets
        /// back the stored text.
        /// </summary>
        internal static class Decoder
        {
            // The ids are byte offsets in the table of length-prefixed UTF-16 strings.
            private static readonly Dictionary<int, string> strings = new Dictionary<int, string>
            {
                { 430, " on " },
                { 442, ":" },
                { 2138, "FILE" },
                { 2664, "Basic" },
                { 2678, "Professional" },
                { 3266, "Comma" },
                { 3280, "Semicolon" },
                { 16292, "Fatal error while loading settings:\n" },
                { 16368, "\n" },
                { 16374, "\n\nProgram will now exit." },
                { 16528, "\n\nDefault settings will be used." },
                { 17380, "Stop" },
                { 17392, "No file chosen. Please choose a file." },
                { 17474, "Polling is enabled, but no command is set." },
                { 17600, "Decimal separator and value separator are the same." },
                { 17722, "Set a terminator or a read timeout to end the lines." },
                { 17830, "Logging to file: " },
                { 17868, "Tab" },
                { 17878, "Unknown value separator." },
                { 17948, "Connecting to " },
                { 17980, "Ended." },
                { 17996, "{0}: {1}" },
                { 18016, "The settings could not be loaded. Do you want to go on with the default settings?" },
                { 18342, "Settings not loaded" },
                { 18390, "This copy of Simple Data Logger is not licensed. You can log data, but starting to log when the program starts needs a licence. The License tab lists your licences." },
                { 19306, "Unlicensed version" },
            };

            /// <summary>
            /// Returns the text stored under the id. For example, 17980 gives "Ended.". Some
            /// entries, such as "{0}: {1}", are composite format patterns with placeholders.
            /// </summary>
            internal static string GetString(int id)
            {
                // The dictionary indexer throws KeyNotFoundException for any id not listed above,
                // and there is no fallback text.
                return strings[id];
            }
        }
    }
}
