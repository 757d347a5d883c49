/*
 * Holds the main form's handlers and helpers for settings bindings, panel toggling, licence
 * checks, and starting and stopping a logging run. Settings changes reach the form through
 * PropertyChanged handlers that refresh sample labels and warn about an unsuitable encoding, while
 * ReadBindingsOnSourceChange makes bound controls re-read their values. The start/stop button
 * either awaits RunLoggingAsync or calls CloseInput, which cancels the run and closes the input
 * device. StopLogging unwinds the pendingOperations stack on the UI thread, undoing start-up steps
 * in reverse order. Settings are saved when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DraroNex;
using SimpleDataLogger1.Properties;
using License = BelrerexSimpleLc.License;

namespace SimpleDataLogger1
{
    public partial class Form1
    {
        /// <summary>
        /// Mono's WinForms does not update a bound control when its data source announces a change:
        /// each binding reads its value anew when its property changes, except in the control being
        /// edited, which wrote the change.
        /// </summary>
        private void ReadBindingsOnSourceChange(Control parent)
        {
            // Recurses into every child, so bindings inside panels and group boxes are hooked too;
            // calling it again on the same tree adds a second handler per binding.
            foreach (Control control in parent.Controls)
            {
                foreach (Binding binding in control.DataBindings)
                {
                    if (binding.DataSource is INotifyPropertyChanged source)
                    {
                        source.PropertyChanged += (sender, e) =>
                        {
                            // BindingField is the setting name, e.g. FILE for browseLabel, so a
                            // change to any other setting leaves this binding alone.
                            if (e.PropertyName == binding.BindingMemberInfo.BindingField && !binding.Control.ContainsFocus)
                            {
                                binding.ReadValue();
                            }
                        };
                    }
                }
                ReadBindingsOnSourceChange(control);
            }
        }

        private void ShowSelectedUseFieldPanel(bool useCom)
        {
            portGroup.Visible = useCom;
            networkGroup.Visible = !useCom;
        }

        private void ShowSelectedPollingEnabledPanel(bool enabled)
        {
            // The checkbox itself is not in the list, so polling can always be switched back on.
            rbPollingUseTimerTrue.Enabled = rbPollingUseTimerFalse.Enabled = txtPollingTimer.Enabled = txtPollingDelay.Enabled = enabled;
            txtWriteTimeout.Enabled = txtPollingCommand.Enabled = defaultCommandButton.Enabled = enabled;
        }

        private void ShowSelectedAutoStopPanel(bool enabled)
        {
            txtAutoStopTime.Enabled = txtAutoStopMaxLines.Enabled = txtAutoStopLessThan.Enabled = txtAutoStopGreaterThan.Enabled = enabled;
        }

        private void ShowSelectedProcessingPanel(bool enabled)
        {
            txtRemoveCharacters.Enabled = enabled;
        }

        private void ShowSelectedFilterPanel(bool enabled)
        {
            txtKeep.Enabled = enabled;
        }

        private void ShowAddInfoLineNoPanel(bool enabled)
        {
            chkAddLineNo.Enabled = txtComment.Enabled = enabled;
        }

        /// <summary>
        /// Binding Parse handler: the control's decimal to the setting's int.
        /// </summary>
        private void NumericUpDown_Parse(object sender, ConvertEventArgs e)
        {
            // Convert.ToInt32 rounds a fractional decimal to the nearest integer with halves going
            // to even, e.g. 2.5 becomes 2.
            e.Value = Convert.ToInt32(e.Value);
        }

        /// <summary>
        /// Binding Format handler: the setting's int to the control's decimal.
        /// </summary>
        private void NumericUpDown_Format(object sender, ConvertEventArgs e)
        {
            e.Value = Convert.ToDecimal(e.Value);
        }

        private long[] AppendKeyPart(List<long> values)
        {
            // Adds the first eight bytes of Form1's type GUID read as an Int64 in the machine's
            // byte order; the caller's list is changed too, not only the returned array.
            values.Add(BitConverter.ToInt64(typeof(Form1).GUID.ToByteArray(), 0));
            return values.ToArray();
        }

        /// <summary>
        /// Refuses a licence whose key is in the revoked list.
        /// </summary>
        private bool ValidateLicense(License license)
        {
            // With KEYS2 null every licence passes; otherwise a key found in KEYS2.Keys fails.
            return Settings.Default.KEYS2 == null || !Settings.Default.KEYS2.Keys.Contains(license.Key);
        }

        private void Licenses_ListChanged(object sender, ListChangedEventArgs e)
        {
            LicensesChanged();
        }

        private void LicensesChanged()
        {
            // IsLicensed gets two names from Resources2.Decoder, and the title suffix, also from
            // it, is added only when it returns false.
            bool licensed = licenseList.IsLicensed(new string[] { Resources2.Decoder.GetString(2664), Resources2.Decoder.GetString(2678) });
            Text = applicationTitle + (licensed ? string.Empty : " - " + Resources2.Decoder.GetString(19306));
        }

        /// <summary>
        /// Shows the polling command as text, control characters made visible.
        /// </summary>
        private void UpdateAsciiFromHex(object sender, PropertyChangedEventArgs e)
        {
            // Either setting changes the shown text, since it depends on both the bytes and how
            // they decode; a null COMMAND shows as empty.
            if (e.PropertyName == "COMMAND" || e.PropertyName == "ENCODING")
            {
                Encoding encoding = Encoding.GetEncoding(Settings.Default.ENCODING);
                commandTextLabel.Text = Utility.TransformControlChars(encoding.GetString(Settings.Default.COMMAND ?? new byte[0]), encoding);
            }
        }

        /// <summary>
        /// Shows a sample of the chosen date and time columns.
        /// </summary>
        private void OnDateFormatChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DATEFORMAT" || e.PropertyName == "TIMEFORMAT" || e.PropertyName == "USEINVARIANTCULTURE")
            {
                // The culture decides how culture-dependent formats render, e.g. d becomes
                // MM/dd/yyyy under the invariant culture.
                DateTimeFormatInfo formatInfo = Settings.Default.USEINVARIANTCULTURE ? DateTimeFormatInfo.InvariantInfo : DateTimeFormatInfo.CurrentInfo;
                timestampLabel.Text = Utility.GetDateTimeCsv(DateTime.Now, Settings.Default.DATEFORMAT, Settings.Default.TIMEFORMAT, formatInfo, ' ');
            }
        }

        /// <summary>
        /// Warns when the encoding cannot hold the characters to remove.
        /// </summary>
        private void OnEncodingChanged(object sender, PropertyChangedEventArgs e)
        {
            // The check runs again when any of the three settings changes, and only warns; the new
            // value is kept.
            if ((e.PropertyName == "ENCODING" || e.PropertyName == "DEVICE" || e.PropertyName == "REMOVECHARACTERS")
                && !DraroNex.SettingsHelper.RemoveCharactersString.IsValid(Settings.Default.REMOVECHARACTERS, Encoding.GetEncoding(Settings.Default.ENCODING)))
            {
                eventLogUpdater.Warning("The encoding " + Settings.Default.ENCODING + " cannot hold the characters to remove: " + Settings.Default.REMOVECHARACTERS);
            }
        }

        private void DisableControls()
        {
            SetSettingsControlsEnabled(false);
        }

        /// <summary>
        /// Enables or disables the settings controls.
        /// </summary>
        private void SetSettingsControlsEnabled(bool enabled)
        {
            foreach (TabPage page in mainTabs.TabPages)
            {
                // The logging tab stays enabled so the start/stop button and the log remain
                // usable; browseButton sits on that tab and is therefore switched on its own.
                if (page != tabPageLog)
                {
                    page.Enabled = enabled;
                }
            }
            browseButton.Enabled = enabled;
        }

        /// <summary>
        /// The title names the file being logged to.
        /// </summary>
        private void ResetStatus()
        {
            Text = applicationTitle + " - " + Path.GetFileName(Settings.Default.FILE);
        }

        /// <summary>
        /// Undoes each operation that starting pushed, on the UI thread.
        /// </summary>
        private void StopLogging()
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has finished unwinding.
                Invoke((Action)StopLogging);
                return;
            }
            // Pops last-in-first-out, so steps are undone in the reverse of the order start-up
            // pushed them, and only pushed steps are undone.
            while (pendingOperations.TryPop(out Operations operation))
            {
                switch (operation)
                {
                    case Operations.TOGGLE_BUTTONS:
                        SetSettingsControlsEnabled(true);
                        break;
                    case Operations.STATUS_RESET:
                        // LicensesChanged replaces the file-name title that ResetStatus sets with
                        // the licence-based one.
                        LicensesChanged();
                        break;
                    case Operations.STARTBUTTON_RENAMED:
                        startStopButton.Text = "Start";
                        break;
                    case Operations.STOPTIMER_STARTED:
                        refreshTimer.Dispose();
                        break;
                    case Operations.COMMANDTIMER_STARTED:
                        backgroundTimer.Dispose();
                        break;
                    case Operations.OPEN_COMPORT:
                    case Operations.OPEN_IPPORT:
                        inputDevice.Dispose();
                        break;
                }
            }
        }

        /// <summary>
        /// Ends logging: cancels the loop and closes the input, whose blocked read then ends.
        /// </summary>
        private void CloseInput()
        {
            // Only the first call during a run cancels and closes; later calls from a second
            // click, the auto-stop tick or a failed send do nothing.
            if (isLogging && !cancellationSource.IsCancellationRequested)
            {
                cancellationSource.Cancel();
                // The null-conditional and Connected check skip Close when there is no device or
                // it is already disconnected.
                if (inputDevice?.Connected == true)
                {
                    inputDevice.Close();
                }
            }
        }

        private void OnAutoStopTimerTick(object sender, EventArgs e)
        {
            // Stopped first so the timer does not tick again while logging winds down.
            refreshTimer.Stop();
            CloseInput();
        }

        /// <summary>
        /// A timed send failed: log it and stop.
        /// </summary>
        private void OnPollingCallback(object state)
        {
            // Warning posts itself to the UI thread, so this can run on the timer's own thread.
            eventLogUpdater.Warning(((Exception)state).Message);
            CloseInput();
        }

        /// <summary>
        /// Async void because it is an event handler; awaiting keeps the UI responsive for the
        /// whole run.
        /// </summary>
        private async void StartStopButton_Click(object sender, EventArgs e)
        {
            if (isLogging)
            {
                CloseInput();
            }
            else
            {
                await RunLoggingAsync();
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // OverwritePrompt is off, so picking an existing file gives no overwrite warning; the
            // dialog only chooses the path.
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*", OverwritePrompt = false })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Settings.Default.FILE = dialog.FileName;
                }
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save raises SettingsSaving, whose handler re-assigns each value so every setting is
            // written.
            Settings.Default.Save();
        }

        /// <summary>
        /// The status link of a newer version opens its address.
        /// </summary>
        private void StatusLabel_Click(object sender, EventArgs e)
        {
            // Tag must hold the address as a string; Process.Start opens it with the system's
            // default handler.
            Process.Start((string)statusLabel.Tag);
        }

        /// <summary>
        /// Activation while idle: the startup check runs once.
        /// </summary>
        private Task RunStartupCheckOnce()
        {
            // A completed task is returned so callers can await it, although the check itself runs
            // synchronously.
            if (!startupChecked)
            {
                StartupCheck();
            }
            return Task.CompletedTask;
        }
    }
}
