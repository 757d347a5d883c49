/*
 * Runs one logging session from start to finish. It checks the settings and builds a
 * LoggingContext that the LogWriter reads. It opens the log file for appending and wraps it in a
 * file output. It then connects either a serial-port input or a TCP input, and awaits the writer's
 * read loop until the loop ends or fails. Each setup step that completes is pushed onto
 * pendingOperations, and syncLock guards the isLogging flag and the UI changes. StartupCheck may
 * end the process, and it can start a session automatically.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraroNex;
using SimpleDataLogger1.Properties;

namespace SimpleDataLogger1
{
	public partial class Form1 : Form
	{
		private async Task RunLoggingAsync()
		{
			// The context is the single object that passes the form, progress sink, filter regex,
			// polling state and stop bounds to the writer.
			LoggingContext context = new LoggingContext();
			context.form = this;
			// A fresh token source is made for every run, because the finally block disposes it
			// when the run ends.
			cancellationSource = new CancellationTokenSource();
			context.progress = new Progress<ProgressReport>(eventLogUpdater.UpdateProgress);
			try
			{
				// The flag and the UI changes are made under the lock, and each one is recorded on
				// pendingOperations only after it has been done.
				lock (syncLock)
				{
					isLogging = true;
					DisableControls();
					pendingOperations.Push(Operations.TOGGLE_BUTTONS);
					ResetStatus();
					pendingOperations.Push(Operations.STATUS_RESET);
					startStopButton.Text = Resources2.Decoder.GetString(17380);
					pendingOperations.Push(Operations.STARTBUTTON_RENAMED);
				}
				// If the file setting still equals the default value of a settings property, the
				// run stops with ArgumentException before any file is opened.
				if (Settings.Default.FILE.Equals(Settings.Default.Properties[Resources2.Decoder.GetString(2138)]?.DefaultValue))
				{
					throw new ArgumentException(Resources2.Decoder.GetString(17392));
				}
				// Polling needs a command, so a null or empty command is rejected only when
				// polling is on.
				if (Settings.Default.POLLINGENABLED && (Settings.Default.COMMAND == null || Settings.Default.COMMAND.Length == 0))
				{
					throw new ArgumentException(Resources2.Decoder.GetString(17474));
				}
				// Equal decimal and value separators only produce a warning, and logging goes on.
				if (Settings.Default.DECIMALSEPARATOR == Settings.Default.VALUESEPARATOR)
				{
					eventLogUpdater.Warning(Resources2.Decoder.GetString(17600));
				}
				// At least one of terminator or timeout must be set, or the run is rejected.
				if (Settings.Default.TERMINATOR == string.Empty && Settings.Default.TIMEOUT == string.Empty)
				{
					throw new ArgumentException(Resources2.Decoder.GetString(17722));
				}
				// The device's built-in pattern is used unless the custom regex setting is
				// non-empty. An invalid pattern throws here and reaches the general catch.
				string pattern = Device.ByName(Settings.Default.DEVICE).Pattern;
				if (!string.IsNullOrEmpty(Settings.Default.CREGEX))
				{
					pattern = Settings.Default.CREGEX;
				}
				context.filterRegex = new Regex(pattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
				context.state = null;
				if (Settings.Default.POLLINGENABLED)
				{
					// State exists only when polling. The command echo text is built only when
					// commands are shown in the event log, and is otherwise empty.
					context.state = new State(SynchronizationContext.Current, context.progress, Settings.Default.COMMAND, Settings.Default.EVENTLOGSHOWCOMMANDS ? Utility.TransformControlChars(Encoding.GetEncoding(Settings.Default.ENCODING).GetString(Settings.Default.COMMAND), Encoding.GetEncoding(Settings.Default.ENCODING)) : string.Empty, OnPollingCallback);
				}
				bool limitLines = false;
				// Converting from the decimal setting truncates any fraction, so 10.9 becomes 10.
				BigInteger maxLines = new BigInteger(Settings.Default.AUTOSTOPMAXLINES);
				context.limitEnabled = false;
				// The bounds start at the decimal extremes, so a side that is never set can never
				// be crossed.
				context.lowerBound = decimal.MinValue;
				context.upperBound = decimal.MaxValue;
				eventLogUpdater.UpdateSettings(Settings.Default.EVENTLOGMAXLINES, Settings.Default.EVENTLOGAUTOSCROLL, Encoding.GetEncoding(Settings.Default.ENCODING));
				eventLogUpdater.Update(Resources2.Decoder.GetString(17830) + Settings.Default.FILE, true);
				if (Settings.Default.AUTOSTOP)
				{
					// With a stop time of 01:30:15, this gives 3600 + 1800 + 15 = 5415 s, and the
					// timer interval becomes 5,415,000 ms. Any total under one second starts no
					// timer.
					int seconds = Settings.Default.AUTOSTOPTIME.Hour * 3600 + Settings.Default.AUTOSTOPTIME.Minute * 60 + Settings.Default.AUTOSTOPTIME.Second;
					if (seconds >= 1)
					{
						refreshTimer = new System.Windows.Forms.Timer();
						refreshTimer.Tick += OnAutoStopTimerTick;
						refreshTimer.Interval = seconds * 1000;
						refreshTimer.Start();
						pendingOperations.Push(Operations.STOPTIMER_STARTED);
					}
					// Line limiting is switched on only inside the auto-stop branch, even though
					// maxLines is passed to the output in every case.
					if (Settings.Default.AUTOSTOPMAXLINES > decimal.Zero)
					{
						limitLines = true;
					}
					if (Settings.Default.AUTOSTOPGREATERTHAN.Length != 0)
					{
						context.limitEnabled = true;
						// Parsing uses the invariant culture, so "1,234.5" reads as 1234.5. Text
						// that cannot be parsed throws FormatException, which the catch below
						// reports.
						context.upperBound = decimal.Parse(Settings.Default.AUTOSTOPGREATERTHAN, NumberStyles.Number, CultureInfo.InvariantCulture);
					}
					if (Settings.Default.AUTOSTOPLESSTHAN.Length != 0)
					{
						context.limitEnabled = true;
						context.lowerBound = decimal.Parse(Settings.Default.AUTOSTOPLESSTHAN, NumberStyles.Number, CultureInfo.InvariantCulture);
					}
				}
				// Append mode creates the file if it is missing and writes at its end.
				// FileShare.Read lets other programs read the file while it is open.
				using (FileStream logFile = new FileStream(Settings.Default.FILE, FileMode.Append, FileAccess.Write, FileShare.Read))
				{
					LogWriter writer = new LogWriter();
					writer.context = context;
					string timeFormat = Settings.Default.TIMEFORMAT;
					string dateFormat = Settings.Default.DATEFORMAT;
					DateTimeFormatInfo formatInfo = Settings.Default.USEINVARIANTCULTURE ? DateTimeFormatInfo.InvariantInfo : DateTimeFormatInfo.CurrentInfo;
					// appendMode is true when the decimal separator equals the same string that
					// selects ',' as the value separator below.
					writer.appendMode = Settings.Default.DECIMALSEPARATOR.Equals(Resources2.Decoder.GetString(3266));
					writer.trimValues = Device.ByName(Settings.Default.DEVICE).Type == DeviceType.Number;
					writer.useFirstLine = Settings.Default.PROCESSINGENABLED && Settings.Default.REMOVECHARACTERS.Length > 0;
					writer.separators = Settings.Default.REMOVECHARACTERS.ToCharArray();
					char separator;
					string valueSeparator = Settings.Default.VALUESEPARATOR;
					// Only three separator choices are accepted, and any other value throws before
					// any input is opened.
					if (valueSeparator == Resources2.Decoder.GetString(3266))
					{
						separator = ',';
					}
					else if (valueSeparator == Resources2.Decoder.GetString(3280))
					{
						separator = ';';
					}
					else if (valueSeparator == Resources2.Decoder.GetString(17868))
					{
						separator = '\t';
					}
					else
					{
						throw new ArgumentException(Resources2.Decoder.GetString(17878));
					}
					// The output is disposed before the file stream, because its using block is
					// nested inside the stream's.
					using (writer.output = OutputFactory.GetFileOutput(logFile, cancellationSource, separator, Environment.NewLine, Settings.Default.COMBINE, dateFormat, timeFormat, formatInfo, Settings.Default.ADDINFO, Settings.Default.ADDLINENO, Settings.Default.COMMENT, limitLines, maxLines, Settings.Default.NOBUFFER))
					{
						if (Settings.Default.USECOM)
						{
							eventLogUpdater.Update(Resources2.Decoder.GetString(17948) + Device.ByName(Settings.Default.DEVICE).Display + Resources2.Decoder.GetString(430) + Settings.Default.COMPORT, true);
							// inputDevice is a field, so other form code can reach the live input.
							// The using block disposes it when the loop ends.
							using (inputDevice = new ComInput(Encoding.GetEncoding(Settings.Default.ENCODING), Settings.Default.TERMINATOR, cancellationSource.Token))
							{
								string message = (inputDevice as ComInput).Connect(Settings.Default.COMPORT, Settings.Default.BITRATE, Settings.Default.PARITY, Settings.Default.DATABITS, Settings.Default.STOPBITS, Settings.Default.HANDSHAKE, Settings.Default.DTRENABLE, Settings.Default.RTSENABLE, Settings.Default.WRITETIMEOUT, Settings.Default.TIMEOUT);
								pendingOperations.Push(Operations.OPEN_COMPORT);
								// Connect returns an extra note, which is logged only when it is
								// non-empty.
								if (message.Length > 0)
								{
									eventLogUpdater.Update(message, true);
								}
								eventLogUpdater.Update(inputDevice.StatusMessage(), true);
								writer.context.StartPolling(inputDevice.WriteTimeout);
								await writer.RunLoopAsync().ConfigureAwait(false);
							}
						}
						else
						{
							// When the port text does not parse, port stays 0.
							int.TryParse(Settings.Default.IPPORT, out int port);
							eventLogUpdater.Update(Resources2.Decoder.GetString(17948) + Device.ByName(Settings.Default.DEVICE).Display + Resources2.Decoder.GetString(430) + Settings.Default.IPADDRESS + Resources2.Decoder.GetString(442) + Settings.Default.IPPORT, true);
							using (inputDevice = new TcpClientInput(Encoding.GetEncoding(Settings.Default.ENCODING), Settings.Default.TERMINATOR, cancellationSource.Token))
							{
								TcpClientInput tcpInput = inputDevice as TcpClientInput;
								await tcpInput.ConnectAsync(Settings.Default.IPADDRESS, port).ConfigureAwait(false);
								pendingOperations.Push(Operations.OPEN_IPPORT);
								eventLogUpdater.Update(inputDevice.StatusMessage(), true);
								// For TCP the timeout setting is applied only when it parses as an
								// integer.
								if (int.TryParse(Settings.Default.TIMEOUT, out int timeout))
								{
									tcpInput.ReadTimeout = timeout;
								}
								if (Settings.Default.POLLINGENABLED && Settings.Default.WRITETIMEOUT > 0)
								{
									tcpInput.SendTimeout = Settings.Default.WRITETIMEOUT;
								}
								writer.context.StartPolling(inputDevice.WriteTimeout);
								await writer.RunLoopAsync().ConfigureAwait(false);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A cancellation is reported as a warning. IO and disposal errors that happen
				// after a stop was requested are logged as a normal message instead.
				if (ex is TaskCanceledException)
				{
					eventLogUpdater.Warning(ex.Message);
				}
				else if (ex is IOException || ex is ObjectDisposedException)
				{
					if (!cancellationSource.IsCancellationRequested)
					{
						eventLogUpdater.Warning(ex.Message + ": " + ex.InnerException?.Message);
					}
					else
					{
						eventLogUpdater.Update(Resources2.Decoder.GetString(17980), true);
					}
				}
				else
				{
					eventLogUpdater.Warning(ex.Message + ": " + ex.InnerException?.Message);
				}
				// Each entry attached to the exception's Data is written to the event log.
				if (ex.Data.Count > 0)
				{
					foreach (DictionaryEntry entry in ex.Data)
					{
						eventLogUpdater.Update(string.Format(Resources2.Decoder.GetString(17996), entry.Key, entry.Value), true);
					}
				}
				// StopLogging and clearing isLogging happen only on this failure path, not when
				// the loop returns normally.
				StopLogging();
				isLogging = false;
			}
			finally
			{
				// The token source is disposed on every exit, whether the run succeeds or fails.
				cancellationSource.Dispose();
			}
		}

		/// <summary>
		/// Because the method is async void, exceptions thrown after the first await are not seen
		/// by its caller.
		/// </summary>
		private async void StartupCheck()
		{
			// If settings did not load and the user picks No (the default button), the process
			// exits with -1.
			if (!settingsLoaded && DialogResult.No == MessageBox.Show(this, Resources2.Decoder.GetString(18016), Resources2.Decoder.GetString(18342), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
			{
				Environment.Exit(-1);
			}
			startupChecked = true;
			ValidateChildren();
			// When licenseList is null, the comparison is false, so no message appears, and
			// licensed below is false.
			if (licenseList?.IsLicensed(new string[] { Resources2.Decoder.GetString(2664), Resources2.Decoder.GetString(2678) }) == false)
			{
				MessageBox.Show(Resources2.Decoder.GetString(18390), Resources2.Decoder.GetString(19306), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			bool licensed = licenseList != null && licenseList.IsLicensed(Resources2.Decoder.GetString(2678));
			// Auto-start needs the setting, the license and no session already running.
			if (Settings.Default.AUTOSTART && licensed && !isLogging)
			{
				await RunLoggingAsync().ConfigureAwait(false);
			}
		}
	}
}
