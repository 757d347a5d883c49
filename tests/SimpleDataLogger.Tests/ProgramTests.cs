/*
 * Drives the program's real main window through reflection on its private fields. The Window
 * fixture runs Form1 on an STA thread of its own, and every access goes through Form.Invoke onto
 * that thread. Before each test, Settings.Default is reset to a fresh temp file, TCP input and the
 * loopback address. Tests then change settings or controls and check what the window shows and
 * writes. Logging tests put a fake scale on a loopback listener, press Start, wait for readings in
 * the event log, and read back the CSV file once the window is idle again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SimpleDataLogger1;
using SimpleDataLogger1.Properties;
using Xunit;

namespace SimpleDataLogger.Tests
{
    /// <summary>The program's main window, on a UI thread of its own, as Launcher.Program runs it.</summary>
    public sealed class Window : IDisposable
    {
        /// <summary>
        /// This is set once the form has been shown, but the form belongs to the UI thread, so use
        /// it only through Ui.
        /// </summary>
        public readonly Form1 Form;

        public Window()
        {
            // The UI thread assigns this before Shown fires. The wait on the event orders that
            // write before the read below.
            Form1 form = null;
            var shown = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                form = new Form1();
                form.Shown += (sender, e) => shown.Set();
                // Application.Run blocks this thread in the message loop until the form closes.
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment for its UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A window that is not shown within 30 s fails the test run.
            Assert.True(shown.Wait(30000), "the window did not open");
            Form = form;
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field ends in
        /// NullReferenceException.
        /// </summary>
        public T Get<T>(string field) => (T)typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);

        /// <summary>
        /// Invoke runs the delegate on the UI thread, waits for it and returns its result boxed,
        /// which is cast back to T.
        /// </summary>
        public T Ui<T>(Func<T> action) => (T)Form.Invoke(action);

        public void Ui(Action action) => Form.Invoke(action);

        public string EventLog => Ui(() => Get<RichTextBox>("eventLogBox").Text);

        /// <summary>
        /// Both conditions are read in one UI call, so they describe the same moment.
        /// </summary>
        public bool Idle => Ui(() => Get<Button>("startStopButton").Text == "Start" && Get<TabPage>("tabPageDevice").Enabled);

        /// <summary>Shows the tab of the control, as a user does before using it.</summary>
        public T Show<T>(string field) where T : Control
        {
            var control = Get<T>(field);
            Ui(() =>
            {
                // Selects every TabPage among the control's ancestors, innermost first, the way a
                // user would open the tabs.
                for (Control parent = control.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is TabPage page)
                    {
                        Get<TabControl>("mainTabs").SelectedTab = page;
                    }
                }
            });
            return control;
        }

        /// <summary>
        /// Invoke called from the UI thread runs the delegate directly, so calling Show inside Ui
        /// does not block.
        /// </summary>
        public void Click(string button) => Ui(() => Show<Button>(button).PerformClick());

        /// <summary>
        /// Polls every 50 ms for up to 20 s. On failure, the event log is added to the message.
        /// </summary>
        public void Until(Func<bool> condition, string what)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "waited in vain for " + what + "; event log:\n" + EventLog);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Closing the form ends Application.Run, which lets the UI thread finish.
        /// </summary>
        public void Dispose() => Ui(() => Form.Close());
    }

    /// <summary>
    /// One Window is shared by every test of this class. The constructor runs again before each
    /// test.
    /// </summary>
    public class ProgramTests : IClassFixture<Window>
    {
        readonly Window window;

        public ProgramTests(Window window)
        {
            this.window = window;
            // Settings are changed on the UI thread because the window's controls follow them.
            window.Ui(() =>
            {
                var settings = Settings.Default;
                settings.Reset();
                // GetTempFileName creates an empty file, so each test gets its own log.
                settings.FILE = Path.GetTempFileName();
                settings.USECOM = false;
                settings.IPADDRESS = "127.0.0.1";
                // Clearing the log means EventLog checks see only this test's messages.
                window.Get<RichTextBox>("eventLogBox").Clear();
            });
        }

        [Fact]
        public void WindowShowsItsTabsAndFollowsEachSetting()
        {
            Assert.Equal(8, window.Ui(() => window.Get<TabControl>("mainTabs").TabCount));
            window.Ui(() =>
            {
                // These settings are changed together, and the checks below read how the controls
                // followed them.
                Settings.Default.IPPORT = "10001";
                Settings.Default.POLLINGENABLED = true;
                Settings.Default.POLLINGUSETIMER = false;
                Settings.Default.POLLINGDELAY = 250;
                Settings.Default.DEVICE = "AND";
            });
            Assert.Equal("10001", window.Ui(() => window.Get<TextBox>("txtIpPort").Text));
            Assert.Equal("AND FG 3000 : 127.0.0.1 : 10001", window.Ui(() => window.Get<Button>("deviceSummaryButton").Text));
            // With the timer off, the label shows the polling delay of 250 ms.
            Assert.Equal("250 ms Delay", window.Ui(() => window.Get<Label>("txcTimer").Text));

            // Index 2 is "Tab", the third entry of ValueSeparator.Values.
            window.Ui(() => window.Show<ComboBox>("comValueSeparator").SelectedIndex = 2);
            Assert.Equal("Tab", window.Ui(() => Settings.Default.VALUESEPARATOR));

            window.Click("defaultCommandButton");
            Assert.Equal("52 50 0D 0A", window.Ui(() => window.Get<TextBox>("txtPollingCommand").Text));
            // The label shows the same bytes as the text box, with CR and LF made visible.
            Assert.Equal("RP<0D><0A>", window.Ui(() => window.Get<Label>("commandTextLabel").Text));

            // Two controls follow SENDWRITELINE: clicking the "False" radio button also clears the
            // setting and the checkbox.
            window.Ui(() => Settings.Default.SENDWRITELINE = true);
            Assert.False(window.Ui(() => window.Get<RadioButton>("rbSendWriteLineFalse").Checked));
            window.Ui(() => window.Get<RadioButton>("rbSendWriteLineFalse").PerformClick());
            Assert.False(window.Ui(() => Settings.Default.SENDWRITELINE));
            Assert.False(window.Ui(() => window.Get<CheckBox>("chkSendWriteLine").Checked));

        }

        [Theory]
        [InlineData("txtTimeout", "TIMEOUT", "1500", "0")]
        [InlineData("txtIpPort", "IPPORT", "9000", "70000")]
        [InlineData("comTerminator", "TERMINATOR", "13", "300")]
        [InlineData("txtAutoStopGreaterThan", "AUTOSTOPGREATERTHAN", "-1.5", "1,5")]
        public void ControlEditsItsSettingAndInvalidValueIsRefused(string control, string setting, string valid, string invalid)
        {
            window.Ui(() => Settings.Default.USECOM = control != "txtIpPort");
            window.Ui(() => Settings.Default.AUTOSTOP = true);
            // The tab is shown first, as a user would open it. The setting follows the valid text.
            window.Ui(() => window.Show<Control>(control).Text = valid);
            Assert.Equal(valid, window.Ui(() => Settings.Default[setting]));
            // The invalid text must leave the setting at the last valid value. The rows cover 0
            // ms, port 70000, byte 300 and a decimal comma.
            window.Ui(() => window.Get<Control>(control).Text = invalid);
            Assert.Equal(valid, window.Ui(() => Settings.Default[setting]));
        }

        /// <summary>A scale on 127.0.0.1 that sends a reading every 100 ms (12.50 g, 12.75 g, ...) until the client leaves.</summary>
        static (TcpListener, Task) Scale() => LibraryTests.Device(async stream =>
        {
            // The loop only ends when a write fails with IOException after the client has left,
            // and that exception is caught.
            try
            {
                for (decimal weight = 12.5m; ; weight += 0.25m)
                {
                    // The {weight,9:0.00} format right-aligns the weight in 9 characters, so 12.5
                    // becomes "    12.50", as the event log check expects.
                    byte[] line = Encoding.ASCII.GetBytes($"ST,GS,{weight,9:0.00} g\r\n");
                    await stream.WriteAsync(line, 0, line.Length);
                    await Task.Delay(100);
                }
            }
            catch (IOException)
            {
            }
        });

        /// <summary>
        /// Starts logging against a new scale, then waits for the second reading. It runs
        /// whileLogging, waits until the window is idle and returns the lines of the CSV file.
        /// </summary>
        string[] Log(Action configure, Action whileLogging)
        {
            var (listener, scale) = Scale();
            window.Ui(() =>
            {
                Settings.Default.IPPORT = LibraryTests.Port(listener).ToString();
                configure();
            });
            window.Click("startStopButton");
            // Waiting for 12.75 guarantees that at least two readings were logged.
            window.Until(() => window.EventLog.Contains("12.75"), "the second reading");
            whileLogging();
            window.Until(() => window.Idle, "the end of logging");
            listener.Stop();
            return File.ReadAllLines(window.Ui(() => Settings.Default.FILE));
        }

        [Fact]
        public void StartLogsTcpDeviceToCsvFileAndStopEndsIt()
        {
            // With a single value column, no semicolon shows in the lines.
            var lines = Log(() => Settings.Default.VALUESEPARATOR = "Semicolon", () => window.Click("startStopButton"));
            Assert.True(lines.Length >= 2, string.Join("|", lines) + "\n" + window.EventLog);
            Assert.Equal(new[] { "12.50", "12.75" }, lines.Take(2));
            Assert.Contains("Ended.", window.EventLog);
            // The kept CR is shown as <0D>, and the matched value keeps its leading spaces.
            Assert.Contains("ST,GS,    12.50 g<0D> =>     12.50", window.EventLog);
        }

        [Theory]
        [InlineData("AUTOSTOPTIME", 3, 40)]
        [InlineData("AUTOSTOPMAXLINES", 3, 3)]
        [InlineData("AUTOSTOPGREATERTHAN", 4, 4)]
        public void AutoStopEndsLoggingByItself(string setting, int minLines, int maxLines)
        {
            // Two seconds at about 100 ms per reading gives a wide 3–40 line range. The limit of 3
            // gives exactly 3 lines. With bound 13.1, the readings 12.50 to 13.25 are written,
            // 13.25 being the first one above the bound, which gives exactly 4 lines.
            var lines = Log(() =>
            {
                Settings.Default.AUTOSTOP = true;
                Settings.Default.AUTOSTOPMAXLINES = setting == "AUTOSTOPMAXLINES" ? 3 : 0;
                // Only the seconds differ between rows: 2 for the timed row and 0 for the others.
                Settings.Default.AUTOSTOPTIME = new DateTime(2000, 1, 1, 0, 0, setting == "AUTOSTOPTIME" ? 2 : 0);
                Settings.Default.AUTOSTOPGREATERTHAN = setting == "AUTOSTOPGREATERTHAN" ? "13.1" : "";
            }, () => { });
            Assert.InRange(lines.Length, minLines, maxLines);
            Assert.Equal("12.50", lines[0]);
        }

        [Fact]
        public void TimedPollingSendsTheCommand()
        {
            var received = new List<string>();
            // Answers each command line with one reading. The loop ends when ReadLineAsync returns
            // null at the end of the stream.
            var (listener, scale) = LibraryTests.Device(async stream =>
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                for (string command; (command = await reader.ReadLineAsync()) != null;)
                {
                    // The lock guards the list, because the test thread counts it in Until.
                    lock (received) received.Add(command);
                    byte[] line = Encoding.ASCII.GetBytes("ST,GS,    12.50 g\r\n");
                    await stream.WriteAsync(line, 0, line.Length);
                }
            });
            window.Ui(() =>
            {
                Settings.Default.IPPORT = LibraryTests.Port(listener).ToString();
                Settings.Default.POLLINGENABLED = true;
                Settings.Default.POLLINGTIMER = 200;
                Settings.Default.COMMAND = Encoding.ASCII.GetBytes("S\r\n");
            });
            window.Click("startStopButton");
            // Three commands show that the timer sent repeatedly. The second click then stops
            // logging.
            window.Until(() => { lock (received) return received.Count >= 3; }, "three commands");
            window.Click("startStopButton");
            window.Until(() => window.Idle, "the end of logging");
            listener.Stop();
            // ReadLineAsync strips CR LF, so every command must read "S", while the event log
            // shows the full bytes.
            Assert.All(received, command => Assert.Equal("S", command));
            Assert.Contains("Sent: S<0D><0A>", window.EventLog);
        }

        /// <summary>
        /// Each row sets one setting to a value that Start must refuse, and gives the text expected
        /// in the event log.
        /// </summary>
        [Theory]
        [InlineData("FILE", "Choose a file", "No file chosen")]
        [InlineData("POLLINGENABLED", true, "no command is set")]
        [InlineData("TERMINATOR", "", "Set a terminator or a read timeout")]
        [InlineData("VALUESEPARATOR", "Space", "Unknown value separator")]
        public void StartIsRefusedWithAMessage(string setting, object value, string message)
        {
            window.Ui(() => Settings.Default[setting] = value);
            window.Click("startStopButton");
            window.Until(() => window.EventLog.Contains(message), "the refusal");
            // Waiting until the window is idle lets the next test start with the window ready.
            window.Until(() => window.Idle, "the window to be ready again");
        }

        [Fact]
        public void StringTableHoldsEveryIdTheProgramUses()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../002_SimpleDataLogger1/src");
            // Collects the distinct number of every Decoder.GetString call in the program's
            // sources.
            var ids = Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"Decoder\.GetString\((\d+)\)").Cast<Match>())
                .Select(match => int.Parse(match.Groups[1].Value)).Distinct().ToList();
            // More than 20 ids guards against a wrong path or pattern, which would let the next
            // check pass with nothing in the list.
            Assert.True(ids.Count > 20);
            Assert.All(ids, id => Assert.False(string.IsNullOrEmpty(Resources2.Decoder.GetString(id))));
            // The decoded strings for these ids must equal ValueSeparator.Values in order.
            Assert.Equal(DraroNex.SettingsHelper.ValueSeparator.Values, new[] { 3266, 3280, 17868 }.Select(Resources2.Decoder.GetString));
            Assert.Contains(Resources2.Decoder.GetString(3266), DraroNex.SettingsHelper.DecimalSeparator.Values);
            // This id must name a property that exists in the settings.
            Assert.NotNull(Settings.Default.Properties[Resources2.Decoder.GetString(2138)]);
        }

        [Fact]
        public async Task VersionCheckReadsTheClickOnceManifest()
        {
            // A minimal manifest whose assemblyIdentity version is read back as Version(2, 1, 3,
            // 0).
            string manifest = Path.GetTempFileName();
            File.WriteAllText(manifest, "<?xml version=\"1.0\"?><asmv1:assembly xmlns:asmv1=\"urn:schemas-microsoft-com:asm.v1\">"
                + "<asmv1:assemblyIdentity name=\"SimpleDataLogger.application\" version=\"2.1.3.0\" /></asmv1:assembly>");
            Assert.Equal(new Version(2, 1, 3, 0), await RaldeZo.Utils.GetClickOnceVersionAsync(manifest));
        }
    }
}
