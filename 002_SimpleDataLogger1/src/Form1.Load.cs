/*
 * Runs the form's startup and holds the state for a logging session. On load it fills the COM port
 * list and binds the settings controls. It then fetches revoked license keys and the latest
 * release version, racing each request against a five-second delay. If a newer version exists, the
 * status label becomes a clickable link. LoggingContext and LogWriter gather the form, device
 * state, filter, bounds and file options, and hand them with the current settings to the loop
 * built by LoopFactory.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraroNex;

namespace SimpleDataLogger1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Import

        /// <summary>
        /// Each call flips the current Enabled value of the three controls rather than setting it,
        /// so calls must come in pairs to get back the starting state.
        /// </summary>
        private void ToggleControlButtons()
        {

            this.deviceSummaryButton.Enabled = !this.deviceSummaryButton.Enabled;

            this.startButton.Enabled = !this.startButton.Enabled;

            this.versionLabel.Enabled = !this.versionLabel.Enabled;
        }
        

        private void SetActionButtonText()
        {

            this.actionLabel.Text = string.Concat(new char[]

                { (char) 67, 'l', 'i', 'c', 'k', ' ', 'O', 'n', 'c', 'e' }

            );
        }



        /// Load in the background.
        private async void Form1_Load(object sender, EventArgs e)
        {
            try
            {

                    // Fills comPorts by reference; a Win32Exception is shown in a message box and
                    // loading carries on.
                    Utility.GetComPorts( ref this.comPorts );

            }
            catch ( System.ComponentModel.Win32Exception er )
            {
                    MessageBox.Show( "GetComPorts()" + er.Message,
                        "Load_Form1",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
            }

            // settingsLoaded keeps the result of binding the settings controls, and
            // ReadBindingsOnSourceChange is called on the form only after that binding step.
            this.settingsLoaded = this.BindSettingsControls();
            this.ReadBindingsOnSourceChange(this);

            try
            {
                // Provide the URL as an argument to GetRevokedLicenses():
                var licenseTask = BelrerexSimpleLc.Utils.GetRevokedLicenses( "https://updates.example/services/yahoo/" );

                // WhenAny completes with whichever task ends first. If the 5000 ms delay wins, the
                // TimeoutException below goes to the empty catch, so KEYS2 keeps its earlier
                // value.
                var watch = Task.WhenAny(
                    licenseTask,
                    Task.Delay( 5000 )
                );

                if ( await watch != licenseTask )
                    throw new TimeoutException();

                var mySettings = Properties.Settings.Default;

                // Reached only when the license request finishes inside the time limit.
                mySettings.KEYS2 = await licenseTask;
            }
            catch { }

            try
            {
                // Provide the URL of latest release as an argument to GetClickOnceVersionAsync():
                var versionTask = RaldeZo.Utils.GetClickOnceVersionAsync("http://updates.example/releases/SimpleDataLogger/SimpleDataLogger.application");

                var watch = Task.WhenAny(
                    versionTask,
                    Task.Delay(5000)
                );

                if (await watch != versionTask)
                    throw new TimeoutException();
            
                var latest = await versionTask;

                if (new System.Version(string.Format("{0}.{1}.{2}.0", latest.Major, latest.Minor, latest.Build)) >
                    new System.Version(System.Windows.Forms.Application.ProductVersion))
                {
                    // += appends the notice to whatever text the status label already holds.
                    this.statusLabel.Text += String.Format("Version {0}.{1}.{2} available for download", latest.Major, latest.Minor, latest.Build);
                    this.statusLabel.IsLink = true;
                    this.statusLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
                    // Tag stores the download address, and the click handler is attached on the
                    // next line.
                    this.statusLabel.Tag = "http://downloads.example/release/SimpleDataLogger.application/";

                    this.statusLabel.Click += this.StatusLabel_Click;
                }
            }
            catch ( Exception er )
            {
                // Any failure here, including a timeout or a version string that cannot be parsed,
                // goes to the event log as a warning instead of a message box.
                this.eventLogUpdater.Warning("Version Check: " + er.Message);
            }
        }

        #endregion

        private async void Form1_Activated(object sender, EventArgs e)
        {
            // Runs RunStartupCheckOnce on each activation while not logging. During logging it
            // only disables the settings controls.
            if( !isLogging )
            {
                await this.RunStartupCheckOnce().ConfigureAwait(false);
            }
            else
                 this.SetSettingsControlsEnabled(false);
        }

        private sealed class LoggingContext
        {
            public Form1 form;
            public IProgress<ProgressReport> progress;
            public DraroNex.State state;
            public Regex filterRegex;
            public bool limitEnabled;
            public decimal lowerBound;
            public decimal upperBound;

            /// Timed polling: the background timer sends the command, at most once per write timeout.
            public void StartPolling(int writeTimeout)
            {
                if (Properties.Settings.Default.POLLINGENABLED && Properties.Settings.Default.POLLINGUSETIMER)
                {
                    // Due time 0 fires the first tick at once. The period is the larger of
                    // POLLINGTIMER and writeTimeout: POLLINGTIMER 200 with writeTimeout 500 ticks
                    // every 500 ms. The device state is passed to each tick.
                    this.form.backgroundTimer = new System.Threading.Timer(this.form.inputDevice.CommandTimerTickAsync, this.state, 0, Math.Max(Properties.Settings.Default.POLLINGTIMER, writeTimeout));
                    // Pushed only when the timer was actually created, since both polling settings
                    // must be enabled.
                    this.form.pendingOperations.Push(Operations.COMMANDTIMER_STARTED);
                }
            }
        }

        private sealed class LogWriter
        {
            public bool useFirstLine;
            public char[] separators;
            public bool trimValues;
            public bool appendMode;
            public FileOutput output;
            public LoggingContext context;

            /// <summary>
            /// Reads the settings at the moment of the call, not when the writer is built. Because
            /// of ConfigureAwait(false), the code after the loop may resume off the UI thread.
            /// </summary>
            internal async Task RunLoopAsync()
            {
                await LoopFactory.CreateLoop(
                                    this.context.form.inputDevice,
                                    this.output,
                                    this.context.form.cancellationSource,
                                    this.context.filterRegex,
                                    Properties.Settings.Default.POLLINGENABLED,
                                    Properties.Settings.Default.POLLINGUSETIMER,
                                    Properties.Settings.Default.POLLINGDELAY,
                                    Properties.Settings.Default.COMMAND,
                                    this.useFirstLine,
                                    this.separators,
                                    this.trimValues,
                                    this.appendMode,
                                    Properties.Settings.Default.EVENTLOGENABLED,
                                    this.context.state,
                                    this.context.progress,
                                    Properties.Settings.Default.IGNOREEMPTYLINES,
                                    this.context.limitEnabled,
                                    this.context.lowerBound,
                                    this.context.upperBound,
                                    Properties.Settings.Default.FILTER,
                                    Properties.Settings.Default.KEEP
                ).ComplexReadWriteLoop().ConfigureAwait(false);
            }
        }
    }
}
