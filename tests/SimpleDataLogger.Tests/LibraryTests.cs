/*
 * Exercises the DraroNex library end to end and piece by piece. Fake devices feed loops built by
 * LoopFactory: a loopback TCP listener, a pseudo-terminal run by socat, or the library's own
 * TestInput. The file output writes to a temp file or a MemoryStream, and the tests read it back
 * as CSV lines. Every loop run is expected to end by throwing TaskCanceledException. Further tests
 * call Utility's line reader, regex match, hex conversion and CSV column helpers directly, and run
 * the setting validators together on one event. Test parallelization is off for the whole
 * assembly, so these tests never run at the same time as the window tests that change
 * Settings.Default.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraroNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleDataLogger.Tests
{
    public class LibraryTests
    {
        /// <summary>A device on 127.0.0.1 that runs <paramref name="serve"/> for its one client.</summary>
        internal static (TcpListener, Task) Device(Func<NetworkStream, Task> serve)
        {
            // Port 0 lets the system pick a free port, which Port reads back from the listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Accepts exactly one client. The client is disposed as soon as serve's task
            // completes, which closes the connection from the device side.
            var task = Task.Run(async () =>
            {
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    await serve(client.GetStream());
                }
            });
            // The listener is returned so that the caller can Stop it once logging is over.
            return (listener, task);
        }

        internal static int Port(TcpListener listener) => ((IPEndPoint)listener.LocalEndpoint).Port;

        static async Task Send(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            await stream.WriteAsync(bytes, 0, bytes.Length);
        }

        /// <summary>Logs from a TCP device as Form1's LogWriter does, up to three lines; returns the file's lines.</summary>
        static async Task<string[]> LogTcp(Func<NetworkStream, Task> serve, bool polling, State state = null)
        {
            var (listener, device) = Device(serve);
            string file = Path.GetTempFileName();
            var cts = new CancellationTokenSource();
            // Terminator "10" makes a line end at LF (byte 10), so a reply such as "12.50 g\r\n"
            // keeps its CR.
            using (var input = new TcpClientInput(Encoding.ASCII, "10", cts.Token))
            using (var stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.Read))
            using (var output = OutputFactory.GetFileOutput(stream, cts, ',', "\n", 1, "None", "None", DateTimeFormatInfo.InvariantInfo, false, false, "", true, 3))
            {
                // The connection must be open before the loop is built, because the device task
                // only starts serving once it accepts this client.
                await input.ConnectAsync("127.0.0.1", Port(listener));
                // The COM test passes true, true, 0 at this point. Here the second flag is false
                // and the value is 10, which picks the non-timer polling path with a short delay.
                // The loop also gets its own Progress, separate from state's.
                var loop = LoopFactory.CreateLoop(input, output, cts, new Regex(DraroNex.Device.GENERIC.Pattern), polling, false, 10,
                    Encoding.ASCII.GetBytes("S\r\n"), false, new char[0], true, false, true, state, new Progress<ProgressReport>(), true);
                // The method group is passed as a Func<Task>; the loop ends through its
                // cancellation token after the third line.
                await Assert.ThrowsAsync<TaskCanceledException>(loop.ComplexReadWriteLoop);
            }
            // The output and file stream are disposed by now, so ReadAllLines sees everything that
            // was written.
            listener.Stop();
            return File.ReadAllLines(file);
        }

        [Fact]
        public async Task LogsLinesOfTcpDeviceToCsvFile()
        {
            // All four readings arrive in one write, and the 3-line limit leaves the fourth out.
            // Only the matched number reaches each line.
            var lines = await LogTcp(async s =>
            {
                await Send(s, "ST,GS,    12.50 g\r\nST,GS,    12.75 g\r\nST,GS,    13.00 g\r\nST,GS,    13.25 g\r\n");
                // Keeping the connection open lets the line limit end logging. A close would
                // otherwise make ReadNextLine throw EndOfStreamException.
                await Task.Delay(2000);
            }, false);
            Assert.Equal(new[] { "12.50", "12.75", "13.00" }, lines);
        }

        [Fact]
        public async Task PollingWithDelaySendsCommandBeforeEachReading()
        {
            var commands = new List<string>();
            var reports = new List<string>();
            // The list is fed only by state's progress, because LogTcp gives the loop a separate
            // Progress. Its entries are therefore the display text of each sent command, not
            // readings.
            var state = new State(null, new SyncProgress(r => reports.Add(r.Line.Data)), null, "S", null);
            var lines = await LogTcp(async s =>
            {
                // ReadLineAsync strips the CR LF, so each command arrives as "S".
                var reader = new StreamReader(s, Encoding.ASCII);
                // The device answers only after it reads a command, so three readings prove three
                // commands went out, one before each reading.
                for (int i = 1; i <= 3; i++)
                {
                    commands.Add(await reader.ReadLineAsync());
                    await Send(s, $"ST,GS,    {i}.00 g\r\n");
                }
                // The connection stays open until the limit of three lines ends the loop.
                await Task.Delay(2000);
            }, true, state);
            Assert.Equal(new[] { "1.00", "2.00", "3.00" }, lines);
            Assert.Equal(new[] { "S", "S", "S" }, commands);
            Assert.Equal(new[] { "S", "S", "S" }, reports);
        }

        [Theory]
        [InlineData("None", false, "")]
        [InlineData("RequestToSend", true, "RtsEnable ignored since the handshake is set to RequestToSend.")]
        public async Task LogsComDeviceWithTimedPolling(string handshake, bool rtsEnable, string warning)
        {
            // The scale stand-in on a pseudo-terminal; Mono opens it with stubs/ptyioctl.so preloaded.
            string port = Path.Combine(Path.GetTempPath(), "sdl-tty-" + Guid.NewGuid().ToString("N"));
            // The scale script is found five directory levels above the test binaries, so this
            // depends on the build output layout.
            string scale = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/scale.py");
            using (var socat = Process.Start(new ProcessStartInfo("socat", $"PTY,link={port},raw,echo=0 \"EXEC:python3 {scale}\"") { UseShellExecute = false }))
            {
                try
                {
                    // Waits up to 100 × 50 ms = 5 s for socat to create the link before it is
                    // opened.
                    for (int i = 0; i < 100 && !File.Exists(port); i++)
                    {
                        Thread.Sleep(50);
                    }
                    var cts = new CancellationTokenSource();
                    var stream = new MemoryStream();
                    var reports = new List<string>();
                    var progress = new SyncProgress(r => reports.Add(r.Line.Data));
                    using (var input = new ComInput(Encoding.ASCII, "10", cts.Token))
                    using (var output = OutputFactory.GetFileOutput(stream, cts, ',', "\n", 1, "None", "None", DateTimeFormatInfo.InvariantInfo, false, false, "", true, 3))
                    {
                        // Connect returns "" when there is nothing to warn about. With the
                        // RequestToSend handshake it returns the notice that RtsEnable is ignored.
                        Assert.Equal(warning, input.Connect(port, 9600, "None", 8, "One", handshake, true, rtsEnable, 500, ""));
                        // Only the start of the status text is checked: port, baud, data bits and
                        // parity shorthand, the handshake in lower case, the terminator byte and
                        // no read timeout.
                        Assert.StartsWith($"{port}: 9600 8N parity:none, handshake:{handshake.ToLower()}, terminator:10, read timeout:none", input.StatusMessage());
                        var state = new State(null, progress, Encoding.ASCII.GetBytes("S\r\n"), "S", null);
                        // The timer passes state to CommandTimerTickAsync at once (due time 0) and
                        // then every 300 ms. Disposing it after the loop ends stops further sends.
                        using (new System.Threading.Timer(input.CommandTimerTickAsync, state, 0, 300))
                        {
                            // Polling is on with the timer path (true, true) and no delay. The
                            // same SyncProgress serves both the loop and state.
                            var loop = LoopFactory.CreateLoop(input, output, cts, new Regex(DraroNex.Device.GENERIC.Pattern), true, true, 0, state.Command,
                                false, new char[0], true, false, true, state, progress, true);
                            await Assert.ThrowsAsync<TaskCanceledException>(loop.ComplexReadWriteLoop);
                        }
                    }
                    // The limit of three lines ends logging after 12.50, 12.75 and 13.00.
                    Assert.Equal("12.50\n12.75\n13.00\n", Encoding.ASCII.GetString(stream.ToArray()));
                    // The timer's first tick happens before any reading arrives, so the first
                    // report is the command's display text.
                    Assert.Equal("S", reports.First());
                    // Readings are reported with their CR, because the terminator is LF.
                    Assert.Contains("ST,GS,    12.75 g\r", reports);
                }
                finally
                {
                    // socat is killed in finally so that it does not keep running after a failed
                    // assertion.
                    socat.Kill();
                }
            }
        }

        /// <summary>
        /// Unlike Progress&lt;T&gt;, this reports synchronously on the caller's thread, so the list
        /// is complete as soon as the loop ends.
        /// </summary>
        internal class SyncProgress : IProgress<ProgressReport>
        {
            readonly Action<ProgressReport> report;
            public SyncProgress(Action<ProgressReport> report) { this.report = report; }
            /// <summary>
            /// The lock guards the List, which the loop and the timer thread may report to at the
            /// same time.
            /// </summary>
            public void Report(ProgressReport value) { lock (this) report(value); }
        }

        /// <summary>Runs a loop over readings 12.5 g, 12.75 g, ... of the library's TestInput; returns the CSV lines.</summary>
        static async Task<string[]> LogTestInput(int readings, FileOutputOptions o, string reply = null, List<ProgressReport> reports = null)
        {
            var cts = new CancellationTokenSource();
            // Readings start at 12.5 and rise by 0.25 each loop in decimal, so the scale grows:
            // 12.5, 12.75, 13.00, 13.25. StringReply, when it is set, comes back as each line's
            // data instead.
            var input = new TestInput { MeasuringValue = 12.5m, IncreaseEveryLoop = 0.25m, Unit = "g", MaxTestLoops = readings, StringReply = reply };
            input.Connect();
            var stream = new MemoryStream();
            // Each option maps to its position. A MaxLines above 0 turns the line limit on.
            using (var output = OutputFactory.GetFileOutput(stream, cts, o.Separator, "\n", o.Combine, o.DateFormat, "None", DateTimeFormatInfo.InvariantInfo,
                o.AddInfo, o.AddLineNo, o.Comment, o.MaxLines > 0, o.MaxLines))
            {
                // Reports are on only when a list is given. The upper bound is active only below
                // decimal.MaxValue, and its lower bound is decimal.MinValue, so it can never trip.
                // Keeping is on only for Keep above 1.
                var loop = LoopFactory.CreateLoop(input, output, cts, new Regex(DraroNex.Device.GENERIC.Pattern), false, false, 0, null, false, null,
                    true, o.UseComma, reports != null, null, reports == null ? null : new SyncProgress(reports.Add), true,
                    o.GreaterThan < decimal.MaxValue, decimal.MinValue, o.GreaterThan, o.Keep > 1, o.Keep);
                await Assert.ThrowsAsync<TaskCanceledException>(loop.ComplexReadWriteLoop);
            }
            // Splitting on "\n" leaves an empty last piece after the final line end, which the
            // filter drops.
            return Encoding.UTF8.GetString(stream.ToArray()).Split('\n').Where(l => l.Length > 0).ToArray();
        }

        /// <summary>
        /// The defaults describe a plain log: comma separator, one value per line, no date, no info
        /// columns, no line limit (0) and no upper bound.
        /// </summary>
        public class FileOutputOptions
        {
            public char Separator = ',';
            public int Combine = 1;
            public string DateFormat = "None";
            public bool AddInfo;
            public bool AddLineNo;
            public string Comment = "";
            public bool UseComma;
            public int Keep = 1;
            public BigInteger MaxLines;
            public decimal GreaterThan = decimal.MaxValue;
        }

        /// <summary>
        /// Combine 2 with ';' and a decimal comma puts two readings on each line. Tab info puts the
        /// line number and comment before the value. Keep 2 writes every second reading, 12.75 and
        /// 13.25. "yyyy" adds a year column, which assumes the year does not change during the run.
        /// </summary>
        public static IEnumerable<object[]> OutputOptions() => new[]
        {
            new object[] { new FileOutputOptions { Separator = ';', Combine = 2, UseComma = true }, "12,5;12,75|13,00;13,25" },
            new object[] { new FileOutputOptions { Separator = '\t', AddInfo = true, AddLineNo = true, Comment = "batch 7" }, "1\tbatch 7\t12.5|2\tbatch 7\t12.75|3\tbatch 7\t13.00|4\tbatch 7\t13.25" },
            new object[] { new FileOutputOptions { Keep = 2 }, "12.75|13.25" },
            new object[] { new FileOutputOptions { DateFormat = "yyyy" }, string.Join("|", new[] { "12.5", "12.75", "13.00", "13.25" }.Select(v => $"{DateTime.Now.Year},{v}")) },
        };

        [Theory]
        [MemberData(nameof(OutputOptions))]
        public async Task OutputOptionsShapeTheCsvLines(FileOutputOptions options, string expected)
        {
            Assert.Equal(expected, string.Join("|", await LogTestInput(4, options)));
        }

        [Theory]
        [InlineData(3, 100, "12.5|12.75|13.00")]
        [InlineData(0, 13, "12.5|12.75|13.00|13.25")]
        public async Task AutoStopEndsLoggingAfterMaxLinesOrOutOfBoundsValue(int maxLines, decimal greaterThan, string expected)
        {
            // For row one, bound 100 is on but never reached, and the limit of 3 stops logging.
            // For row two there is no limit, and 13.25 is the first reading above 13: it is still
            // written and then stops logging, giving four lines.
            var lines = await LogTestInput(10, new FileOutputOptions { MaxLines = maxLines, GreaterThan = greaterThan });
            Assert.Equal(expected, string.Join("|", lines));
        }

        [Theory]
        [InlineData("OL", 2)]
        [InlineData(" ", 0)]
        public async Task LineWithoutMatchWritesEmptyValueAndEmptyLineIsLeftOut(string reply, int written)
        {
            var reports = new List<ProgressReport>();
            // "OL" has no number, so each line gets only its "n," info columns and an empty value.
            // The blank reply " " writes nothing. In both cases each report keeps the raw reply
            // and an empty match.
            var lines = await LogTestInput(2, new FileOutputOptions { AddInfo = true, AddLineNo = true }, reply, reports);
            Assert.Equal(Enumerable.Range(1, written).Select(n => $"{n},"), lines);
            Assert.Equal(new[] { reply, reply }, reports.Select(r => r.Line.Data));
            Assert.All(reports, r => Assert.Equal("", r.Match));
        }

        class TagScript : IScript<string>
        {
            /// <summary>
            /// The result shows the value the loop passes in, the number of matches and the trimmed
            /// first match. For a 1.5 kg reading this gives "1.5 (1 match, 1.5)".
            /// </summary>
            public Task<string> Run(MatchCollection matches, Match firstMatch, string value, IInput input)
                => Task.FromResult($"{value} ({matches.Count} match, {firstMatch.Value.Trim()})");
        }

        [Fact]
        public async Task ScriptLoopWritesWhatTheScriptReturnsForEachLine()
        {
            var cts = new CancellationTokenSource();
            var input = new TestInput { MeasuringValue = 1.5m, IncreaseEveryLoop = 1, Unit = "kg", MaxTestLoops = 2 };
            input.Connect();
            var stream = new MemoryStream();
            using (var output = OutputFactory.GetFileOutput(stream, cts, ',', "\n", 1, "None", "None", DateTimeFormatInfo.InvariantInfo, false, false, ""))
            {
                // The two readings, 1.5 and 2.5 kg (step 1), each become one script line.
                var loop = new ScriptLoop(input, output, new TagScript(), cts, new Regex(DraroNex.Device.GENERIC.Pattern), false, null, null, true);
                await Assert.ThrowsAsync<TaskCanceledException>(loop.ComplexReadWriteLoop);
            }
            Assert.Equal("1.5 (1 match, 1.5)\n2.5 (1 match, 2.5)\n", Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void ReadNextLineEndsAtTerminatorByteAndFailsAtEndOfStream()
        {
            // With terminator 10, the first call returns "12.5 g\r" and the second "13 g". The
            // third call reads -1 with nothing read, which throws EndOfStreamException.
            var stream = new MemoryStream(Encoding.ASCII.GetBytes("12.5 g\r\n13 g\n"));
            Assert.Equal("12.5 g\r", Utility.ReadNextLine(stream, 10, Encoding.ASCII, CancellationToken.None).Data);
            Assert.Equal("13 g", Utility.ReadNextLine(stream, 10, Encoding.ASCII, CancellationToken.None).Data);
            Assert.Throws<EndOfStreamException>(() => Utility.ReadNextLine(stream, 10, Encoding.ASCII, CancellationToken.None));
        }

        /// <summary>A device stream whose read times out, as Mono's NetworkStream does, where the data holds '|'.</summary>
        class TimingOutStream : MemoryStream
        {
            public TimingOutStream(string data) : base(Encoding.ASCII.GetBytes(data)) { }

            public override int ReadByte()
            {
                int b = base.ReadByte();
                // The SocketException with WouldBlock inside an IOException is one of the forms
                // that Utility's timeout check accepts.
                return b != '|' ? b : throw new IOException("timed out", new SocketException((int)SocketError.WouldBlock));
            }
        }

        [Fact]
        public void ReadNextLineWithoutTerminatorEndsAtReadTimeout()
        {
            // With no terminator (-1), the two leading timeouts come with an empty buffer and are
            // skipped. Each line then ends at the next '|', so "13 g\r\n" keeps its CR LF.
            var stream = new TimingOutStream("||12.5 g|13 g\r\n|");
            Assert.Equal("12.5 g", Utility.ReadNextLine(stream, -1, Encoding.ASCII, CancellationToken.None).Data);
            Assert.Equal("13 g\r\n", Utility.ReadNextLine(stream, -1, Encoding.ASCII, CancellationToken.None).Data);
        }

        /// <summary>
        /// Group 1 keeps its leading spaces ("   12.5"). A pattern without groups returns its whole
        /// match, since only the lookahead follows the number. No match gives "".
        /// </summary>
        [Theory]
        [InlineData(@"([-+]? *\d+(?:[.,]\d+)?)", "ST,GS,   12.5 g", "   12.5")]
        [InlineData(@"[-+]? *\d+(?:[.,]\d+)?(?= NT)", "00.000 NT", "00.000")]
        [InlineData(@"(\d+)", "OL", "")]
        public void MatchFirstTakesGroupOneElseWholeMatch(string pattern, string text, string expected)
        {
            Assert.Equal(expected, Utility.MatchFirst(text, new Regex(pattern)));
        }

        /// <summary>
        /// Spaces and lower case are accepted on input, and formatting gives upper-case pairs
        /// joined by spaces. "" gives an empty array. An odd length ("0D0") and a non-hex digit
        /// ("0G") throw FormatException.
        /// </summary>
        [Theory]
        [InlineData("53 0d 0A", new byte[] { 0x53, 0x0D, 0x0A }, "53 0D 0A")]
        [InlineData("", new byte[0], "")]
        [InlineData("0D0", null, null)]
        [InlineData("0G", null, null)]
        public void HexTextParsesToBytesAndInvalidHexIsRefused(string text, byte[] bytes, string formatted)
        {
            // The arguments are the value and the desired type, as a Binding Parse event would
            // pass them.
            var parse = new ConvertEventArgs(text, typeof(byte[]));
            if (bytes == null)
            {
                Assert.Throws<FormatException>(() => Utility.HexStringToByteArray(null, parse));
                return;
            }
            Utility.HexStringToByteArray(null, parse);
            Assert.Equal(bytes, parse.Value);
            // The parsed bytes are formatted back, which checks the round trip.
            var format = new ConvertEventArgs(bytes, typeof(string));
            Utility.ByteArrayToHexString(null, format);
            Assert.Equal(formatted, format.Value);
        }

        [Fact]
        public void CsvColumnsOfDateTimeLineNumberAndComment()
        {
            var when = new DateTime(2020, 9, 22, 13, 45, 7);
            // Every column is followed by the separator, including the last one.
            Assert.Equal("2020-09-22;13:45:07;", Utility.GetDateTimeCsv(when, "yyyy-MM-dd", "HH:mm:ss", DateTimeFormatInfo.InvariantInfo, ';'));
            // "None" drops the date column and leaves only the time.
            Assert.Equal("13:45:07,", Utility.GetDateTimeCsv(when, "None", "HH:mm:ss", DateTimeFormatInfo.InvariantInfo, ','));
            // Line number 12 and comment "A", each with a tab after it; with neither, the result
            // is empty.
            Assert.Equal("12\tA\t", Utility.GetAdditionalInfo(12, true, '\t', "A"));
            Assert.Equal("", Utility.GetAdditionalInfo(12, false, '\t', ""));
            // CR and LF become their ASCII bytes in angle brackets.
            Assert.Equal("S<0D><0A>", Utility.TransformControlChars("S\r\n", Encoding.ASCII));
        }

        /// <summary>
        /// All four validators receive every row, so each must act only on its own setting name.
        /// IPADDRESS matches none of them and is never refused. 256 exceeds a byte, and 0 is not a
        /// positive timeout.
        /// </summary>
        [Theory]
        [InlineData("TERMINATOR", "", false)]
        [InlineData("TERMINATOR", "255", false)]
        [InlineData("TERMINATOR", "256", true)]
        [InlineData("TERMINATOR", "LF", true)]
        [InlineData("TIMEOUT", "", false)]
        [InlineData("TIMEOUT", "0", true)]
        [InlineData("IPPORT", "65535", false)]
        [InlineData("IPPORT", "65536", true)]
        [InlineData("IPPORT", "", true)]
        [InlineData("AUTOSTOPLESSTHAN", "-1.5", false)]
        [InlineData("AUTOSTOPGREATERTHAN", "1,5", true)]
        [InlineData("AUTOSTOPGREATERTHAN", "", false)]
        [InlineData("IPADDRESS", "x", false)]
        public void ValidatorsRefuseInvalidSettingValues(string setting, string value, bool refused)
        {
            SettingChangingEventHandler[] validators =
            {
                DraroNex.SettingsHelper.Terminator.SettingChanging, DraroNex.SettingsHelper.Timeout.SettingChanging,
                DraroNex.SettingsHelper.IpPort.SettingChanging, DraroNex.SettingsHelper.AutoStopValue.SettingChanging
            };
            // The arguments are the setting name, the settings class, the key, the new value and
            // the starting Cancel of false.
            var e = new SettingChangingEventArgs(setting, "Settings", "", value, false);
            // Cancel carries over from one handler to the next, so the row counts as refused if
            // any handler cancelled it.
            foreach (var validator in validators)
            {
                validator(this, e);
            }
            Assert.Equal(refused, e.Cancel);
        }
    }
}
