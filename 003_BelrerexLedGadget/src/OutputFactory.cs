/*
 * Picks one FileOutput variant for a stream and fills it from the given output options. The checks
 * run in a fixed priority: a line limit comes first, then combining more than one line, then added
 * info, and the plain FileOutput is the fallback. Each branch copies only the options that variant
 * takes, so the plain FileOutput never receives CombineLines, AddInfo, AddLineNo or Comment.
 */
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DraroNex {
    public static class OutputFactory {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FileOutput GetFileOutput(Stream stream, CancellationTokenSource cts, char valueSeparator, string newLine, int combineLines, string dateFormat, string timeFormat, DateTimeFormatInfo dtfi, bool addInfo, bool addLineNo, string comment, bool checkMaxLines = false, BigInteger maxLines = default, bool autoFlush = false) {
            // With checkMaxLines true and combineLines 3, FileOutputMax is still chosen and gets
            // CombineLines = 3 along with MaxLines. A combineLines of 0 or 1 falls through to the
            // AddInfo check, and FileOutputAddInfo gets AddLineNo and Comment but no CombineLines.
            if (checkMaxLines)
                return new FileOutputMax(stream) { Cts = cts, ValueSeparator = valueSeparator, NewLine = newLine, CombineLines = combineLines, DateFormat = dateFormat, TimeFormat = timeFormat, Dtfi = dtfi, AddInfo = addInfo, AddLineNo = addLineNo, Comment = comment, MaxLines = maxLines, AutoFlush = autoFlush };
            else if (combineLines > 1)
                return new FileOutputCombine(stream) { Cts = cts, ValueSeparator = valueSeparator, NewLine = newLine, CombineLines = combineLines, DateFormat = dateFormat, TimeFormat = timeFormat, Dtfi = dtfi, AddInfo = addInfo, AddLineNo = addLineNo, Comment = comment, AutoFlush = autoFlush };
            else if (addInfo)
                return new FileOutputAddInfo(stream) { Cts = cts, ValueSeparator = valueSeparator, NewLine = newLine, DateFormat = dateFormat, TimeFormat = timeFormat, Dtfi = dtfi, AddInfo = addInfo, AddLineNo = addLineNo, Comment = comment, AutoFlush = autoFlush };
            else
                return new FileOutput(stream) { Cts = cts, ValueSeparator = valueSeparator, NewLine = newLine, DateFormat = dateFormat, TimeFormat = timeFormat, Dtfi = dtfi, AutoFlush = autoFlush };
        }
    }
}
