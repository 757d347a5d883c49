/*
 * Connects the form's settings controls to the application's saved settings object using two-way
 * WinForms data bindings. Editing a control writes into its setting as soon as the control's
 * property changes, and setting changes flow back to the controls. For each control the method
 * fills its list source, if it has one, adds the binding, copies in the current setting value and
 * shows or hides the panel that depends on it. Numeric controls share one pair of parse and format
 * handlers, the command field converts between a byte array and hex text, and one radio button
 * uses an inverted boolean binding. After the controls, it loads the license list from stored
 * keys, attaches setting validators and change handlers, and runs each handler once so derived
 * displays match the startup values.
 */
using System;
using System.Windows.Forms;


using DraroNex;
using BelrerexSimpleLc;
using System.Runtime.CompilerServices;
using System.Numerics;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Globalization;
using SimpleDataLogger1.Properties;
using Launcher;
using License = BelrerexSimpleLc.License;
using SettingsHelper = DraroNex.SettingsHelper;


namespace SimpleDataLogger1
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Returns true on every path; its real work is the bindings and event subscriptions it
        /// leaves behind. NoInlining keeps the method as its own stack frame instead of letting the
        /// JIT fold it into the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool BindSettingsControls()
        {

            // comDevice
            comDevice.ValueMember = "Name";
            // Both members are set before DataSource, so the combo box builds its items already
            // keyed and labelled by the Name member.
            comDevice.DisplayMember = "Name";
            comDevice.DataSource = Device.Values;
            // With OnPropertyChanged, DEVICE is written the moment SelectedValue changes, without
            // waiting for the control to lose focus or validate.
            comDevice.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "DEVICE", true, DataSourceUpdateMode.OnPropertyChanged));
			// The stored device is pushed back into the selection only when Device.Valid accepts
			// it; otherwise the selection stays wherever the list and binding left it.
			if(Device.Valid(Properties.Settings.Default.DEVICE))
			{
				comDevice.SelectedValue = Properties.Settings.Default.DEVICE;
			}

            // comComPort
            comComPort.ValueMember = "Port";
            comComPort.DisplayMember = "Display";
            // The port list goes through its own BindingSource, which carries the combo box's
            // current-item position for comPorts.
            BindingSource comComPortsBindingSource = new BindingSource() { DataSource = comPorts };
            comComPort.DataSource = comComPortsBindingSource;
            comComPort.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "COMPORT", true, DataSourceUpdateMode.OnPropertyChanged));
            // IsValid checks the stored port against the current comPorts list, so a saved port
            // that is no longer listed is not forced as the selection.
            if(ComPort.IsValid(Properties.Settings.Default.COMPORT, comPorts))
            {
                comComPort.SelectedValue = Properties.Settings.Default.COMPORT;
            }

            // rbUseComTrue
            rbUseComTrue.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "USECOM", true, DataSourceUpdateMode.OnPropertyChanged));
            // Only rbUseComTrue is bound to USECOM. Because the two buttons are exclusive,
            // checking rbUseComFalse unchecks the True button, and that unchecking writes false
            // into USECOM.
            if(Properties.Settings.Default.USECOM)
            {
                rbUseComTrue.Checked = true;
            } else
            {
                rbUseComFalse.Checked = true;
            }
            // The panel for the chosen connection type is shown once here from the saved value,
            // since the bindings alone do not change panel visibility.
            ShowSelectedUseFieldPanel(Properties.Settings.Default.USECOM);

            // comBitRate
            comBitRate.DataSource = SettingsHelper.BitRate.Values;
            comBitRate.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "BITRATE", true, DataSourceUpdateMode.OnPropertyChanged));
            // BITRATE is not a string, so it is converted with ToString for the direct assignment.
            // Through the binding, formattingEnabled handles the same conversion in both
            // directions.
            comBitRate.Text = Properties.Settings.Default.BITRATE.ToString();

            // comDataBits
            comDataBits.DataSource = SettingsHelper.DataBits.Values;
            comDataBits.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DATABITS", true, DataSourceUpdateMode.OnPropertyChanged));
            comDataBits.Text = Properties.Settings.Default.DATABITS.ToString();

            // comStopBits
            comStopBits.DataSource = SettingsHelper.StopBits.Values;
            comStopBits.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "STOPBITS", true, DataSourceUpdateMode.OnPropertyChanged));
            // STOPBITS, PARITY and HANDSHAKE are already strings and are assigned as they are.
            comStopBits.Text = Properties.Settings.Default.STOPBITS;

            // comParity
            comParity.DataSource = SettingsHelper.Parity.Values;
            comParity.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "PARITY", true, DataSourceUpdateMode.OnPropertyChanged));
            comParity.Text = Properties.Settings.Default.PARITY;

            // comHandshake
            comHandshake.DataSource = SettingsHelper.Handshake.Values;
            comHandshake.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "HANDSHAKE", true, DataSourceUpdateMode.OnPropertyChanged));
            comHandshake.Text = Properties.Settings.Default.HANDSHAKE;

            // chkSendWriteLine
            chkSendWriteLine.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "SENDWRITELINE", true, DataSourceUpdateMode.OnPropertyChanged));

            // rbSendWriteLineFalse
            Binding rbSendWriteLineFalseBinding = new Binding("Checked", Properties.Settings.Default, "SENDWRITELINE", true, DataSourceUpdateMode.OnPropertyChanged);
            // Format runs when a setting value goes to the control, and it negates that value.
            // Example: if SENDWRITELINE is true, the control receives false and
            // rbSendWriteLineFalse shows unchecked.
            rbSendWriteLineFalseBinding.Format += (sender, e) => e.Value = !(bool)e.Value;
            // Parse runs when a control value goes to the setting, and it also negates. If the
            // user checks rbSendWriteLineFalse, the true is stored as false, so this button always
            // mirrors chkSendWriteLine in reverse. The cast needs e.Value to be a bool.
            rbSendWriteLineFalseBinding.Parse += (sender, e) => e.Value = !(bool)e.Value;
            rbSendWriteLineFalse.DataBindings.Add(rbSendWriteLineFalseBinding);

            // comTerminator
            comTerminator.DataSource = SettingsHelper.Terminator.Values;
            // The serial and IP terminator boxes are both bound to TERMINATOR, so changing one
            // updates the other through the settings change notification.
            comTerminator.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TERMINATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            comTerminator.Text = Properties.Settings.Default.TERMINATOR;

            // comIpTerminator
            comIpTerminator.DataSource = SettingsHelper.Terminator.Values;
            comIpTerminator.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TERMINATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            comIpTerminator.Text = Properties.Settings.Default.TERMINATOR;

            // txtTimeout
            txtTimeout.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged));
            txtTimeout.Text = Properties.Settings.Default.TIMEOUT;

            // txtIpTimeout
            txtIpTimeout.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged));
            txtIpTimeout.Text = Properties.Settings.Default.TIMEOUT;

            // txtIpAddress
            txtIpAddress.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "IPADDRESS", true, DataSourceUpdateMode.OnPropertyChanged));
            txtIpAddress.Text = Properties.Settings.Default.IPADDRESS;

            // txtIpPort
            txtIpPort.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "IPPORT", true, DataSourceUpdateMode.OnPropertyChanged));
            txtIpPort.Text = Properties.Settings.Default.IPPORT;

            // deviceSummaryButton
            DeviceBindingDataSource deviceBDS = new DeviceBindingDataSource();
            // This binding is one-way: with DataSourceUpdateMode.Never and formatting off, the
            // button only reads Name from deviceBDS and never writes back.
            deviceSummaryButton.DataBindings.Add(new Binding("Text", deviceBDS, "Name", false, DataSourceUpdateMode.Never));
            deviceSummaryButton.Text = deviceBDS.Name;
            // deviceBDS is not itself a setting, so this subscription is the only way it learns
            // about setting changes. Refresh runs on every setting change, whatever the property
            // name.
            Properties.Settings.Default.PropertyChanged += deviceBDS.Refresh;

            // txcTimer
            TimerBindingDataSource timerBDS = new TimerBindingDataSource();
            txcTimer.DataBindings.Add(new Binding("Text", timerBDS, "Name", false, DataSourceUpdateMode.Never));
            txcTimer.Text = timerBDS.Name;
            // The timer summary follows the settings the same way as the device summary: read-only
            // Name binding plus Refresh on every settings change.
            Properties.Settings.Default.PropertyChanged += timerBDS.Refresh;

            // chkPollingEnabled
            chkPollingEnabled.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "POLLINGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            chkPollingEnabled.Checked = Properties.Settings.Default.POLLINGENABLED;
            ShowSelectedPollingEnabledPanel(Properties.Settings.Default.POLLINGENABLED);

            // rbPollingUseTimerTrue
            rbPollingUseTimerTrue.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "POLLINGUSETIMER", true, DataSourceUpdateMode.OnPropertyChanged));
            // Same pattern as USECOM: only the True button is bound, and the matching False button
            // is checked by hand when the setting is false.
            if (Properties.Settings.Default.POLLINGUSETIMER)
            {
                rbPollingUseTimerTrue.Checked = true;
            } else
            {
                rbPollingUseTimerFalse.Checked = true;
            }

            // txtPollingTimer
            Binding txtPollingTimerBinding = new Binding("Value", Properties.Settings.Default, "POLLINGTIMER", true, DataSourceUpdateMode.OnPropertyChanged);
            // A NumericUpDown's Value is a decimal. The shared Parse and Format handlers convert
            // it to and from the setting's type, and the same pair serves POLLINGDELAY,
            // WRITETIMEOUT, KEEP, COMBINE and EVENTLOGMAXLINES.
            txtPollingTimerBinding.Parse += NumericUpDown_Parse;
            txtPollingTimerBinding.Format += NumericUpDown_Format;
            txtPollingTimer.DataBindings.Add(txtPollingTimerBinding);
            // Setting NumericUpDown.Value outside the control's Minimum to Maximum range throws
            // ArgumentOutOfRangeException, so the saved value must fit the control's limits.
            txtPollingTimer.Value = Properties.Settings.Default.POLLINGTIMER;

            // txtPollingDelay
            Binding txtPollingDelayBinding = new Binding("Value", Properties.Settings.Default, "POLLINGDELAY", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPollingDelayBinding.Parse += NumericUpDown_Parse;
            txtPollingDelayBinding.Format += NumericUpDown_Format;
            txtPollingDelay.DataBindings.Add(txtPollingDelayBinding);
            txtPollingDelay.Value = Properties.Settings.Default.POLLINGDELAY;

            // txtWriteTimeout
            Binding txtWriteTimeoutBinding = new Binding("Value", Properties.Settings.Default, "WRITETIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged);
            txtWriteTimeoutBinding.Parse += NumericUpDown_Parse;
            txtWriteTimeoutBinding.Format += NumericUpDown_Format;
            txtWriteTimeout.DataBindings.Add(txtWriteTimeoutBinding);
            txtWriteTimeout.Value = Properties.Settings.Default.WRITETIMEOUT;

            // defaultCommandButton
            defaultCommandButton.DataBindings.Add(new Binding("Device", Properties.Settings.Default, "DEVICE", false, DataSourceUpdateMode.Never));
            defaultCommandButton.Device = Properties.Settings.Default.DEVICE;

            // txtPollingCommand
            Binding txtPollingCommandBinding = new Binding("Text", Properties.Settings.Default, "COMMAND", true, DataSourceUpdateMode.OnPropertyChanged);
            // COMMAND is stored as bytes. Format shows them as hex text, and Parse turns typed hex
            // back into bytes. No direct Text assignment follows, so the first text shown comes
            // from Format.
            txtPollingCommandBinding.Format += DraroNex.Utility.ByteArrayToHexString;
            txtPollingCommandBinding.Parse += DraroNex.Utility.HexStringToByteArray;
            txtPollingCommand.DataBindings.Add(txtPollingCommandBinding);

            // chkAutoStart
            chkAutoStart.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "AUTOSTART", true, DataSourceUpdateMode.OnPropertyChanged));
            chkAutoStart.Checked = Properties.Settings.Default.AUTOSTART;

            // chkAutoStop
            chkAutoStop.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "AUTOSTOP", true, DataSourceUpdateMode.OnPropertyChanged));
            chkAutoStop.Checked = Properties.Settings.Default.AUTOSTOP;
            ShowSelectedAutoStopPanel(Properties.Settings.Default.AUTOSTOP);

            // txtAutoStopTime
            txtAutoStopTime.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "AUTOSTOPTIME", true, DataSourceUpdateMode.OnPropertyChanged));
            txtAutoStopTime.Value = Properties.Settings.Default.AUTOSTOPTIME;

            // txtAutoStopMaxLines
            txtAutoStopMaxLines.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "AUTOSTOPMAXLINES", true, DataSourceUpdateMode.OnPropertyChanged));
            txtAutoStopMaxLines.Value = Properties.Settings.Default.AUTOSTOPMAXLINES;

            // txtAutoStopLessThan
            txtAutoStopLessThan.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "AUTOSTOPLESSTHAN", true, DataSourceUpdateMode.OnPropertyChanged));
            // The invariant culture always gives a '.' decimal point, so 1.5 shows as "1.5"
            // whatever the user's regional settings are.
            txtAutoStopLessThan.Text = Properties.Settings.Default.AUTOSTOPLESSTHAN.ToString(CultureInfo.InvariantCulture);

            // txtAutoStopGreaterThan
            txtAutoStopGreaterThan.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "AUTOSTOPGREATERTHAN", true, DataSourceUpdateMode.OnPropertyChanged));
            txtAutoStopGreaterThan.Text = Properties.Settings.Default.AUTOSTOPGREATERTHAN.ToString(CultureInfo.InvariantCulture);

            // chkIgnoreEmptyLines
            chkIgnoreEmptyLines.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "IGNOREEMPTYLINES", true, DataSourceUpdateMode.OnPropertyChanged));
            chkIgnoreEmptyLines.Checked = Properties.Settings.Default.IGNOREEMPTYLINES;

            // chkProcessingEnabled
            chkProcessingEnabled.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "PROCESSINGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            chkProcessingEnabled.Checked = Properties.Settings.Default.PROCESSINGENABLED;
            // Each Show...Panel call is made right after its checkbox is set, so dependent panels
            // match the saved flags at startup.
            ShowSelectedProcessingPanel(Properties.Settings.Default.PROCESSINGENABLED);

            // txtRemoveCharacters
            txtRemoveCharacters.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "REMOVECHARACTERS", true, DataSourceUpdateMode.OnPropertyChanged));
            txtRemoveCharacters.Text = Properties.Settings.Default.REMOVECHARACTERS;

            // chkFilter
            chkFilter.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "FILTER", true, DataSourceUpdateMode.OnPropertyChanged));
            chkFilter.Checked = Properties.Settings.Default.FILTER;
            ShowSelectedFilterPanel(Properties.Settings.Default.FILTER);

            // txtKeep
            Binding txtKeepBinding = new Binding("Value", Properties.Settings.Default, "KEEP", true, DataSourceUpdateMode.OnPropertyChanged);
            txtKeepBinding.Parse += NumericUpDown_Parse;
            txtKeepBinding.Format += NumericUpDown_Format;
            txtKeep.DataBindings.Add(txtKeepBinding);
            txtKeep.Value = Properties.Settings.Default.KEEP;

            // txtCombine
            Binding txtCombineBinding = new Binding("Value", Properties.Settings.Default, "COMBINE", true, DataSourceUpdateMode.OnPropertyChanged);
            txtCombineBinding.Parse += NumericUpDown_Parse;
            txtCombineBinding.Format += NumericUpDown_Format;
            txtCombine.DataBindings.Add(txtCombineBinding);
            txtCombine.Value = Properties.Settings.Default.COMBINE;

            // chkEventLogEnabled
            chkEventLogEnabled.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            chkEventLogEnabled.Checked = Properties.Settings.Default.EVENTLOGENABLED;

            // chkEventLogShowCommands
            chkEventLogShowCommands.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGSHOWCOMMANDS", true, DataSourceUpdateMode.OnPropertyChanged));
            chkEventLogShowCommands.Checked = Properties.Settings.Default.EVENTLOGSHOWCOMMANDS;

            // chkEventLogAutoScroll
            chkEventLogAutoScroll.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGAUTOSCROLL", true, DataSourceUpdateMode.OnPropertyChanged));
            chkEventLogAutoScroll.Checked = Properties.Settings.Default.EVENTLOGAUTOSCROLL;

            // txtEventLogMaxLines
            Binding txtEventLogMaxLinesBinding = new Binding("Value", Properties.Settings.Default, "EVENTLOGMAXLINES", true, DataSourceUpdateMode.OnPropertyChanged);
            txtEventLogMaxLinesBinding.Parse += NumericUpDown_Parse;
            txtEventLogMaxLinesBinding.Format += NumericUpDown_Format;
            txtEventLogMaxLines.DataBindings.Add(txtEventLogMaxLinesBinding);
            txtEventLogMaxLines.Value = Properties.Settings.Default.EVENTLOGMAXLINES;

            // encodingBox
            encodingBox.ValueMember = "Value";
            encodingBox.DisplayMember = "Key";
            // The BindingSource exposes each encoding entry's Key and Value members. Key is the
            // text the user sees, and Value is what gets written to ENCODING.
            encodingBox.DataSource = new BindingSource(SettingsHelper.EncodingSetting.Encodings, null);
            encodingBox.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "ENCODING", true, DataSourceUpdateMode.OnPropertyChanged));

            // chkNoBuffer
            chkNoBuffer.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "NOBUFFER", true, DataSourceUpdateMode.OnPropertyChanged));
            chkNoBuffer.Checked = Properties.Settings.Default.NOBUFFER;

            // comDateFormat
            comDateFormat.DataSource = SettingsHelper.DateFormat.Values;
            comDateFormat.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DATEFORMAT", true, DataSourceUpdateMode.OnPropertyChanged));
            comDateFormat.Text = Properties.Settings.Default.DATEFORMAT;

            // comTimeFormat
            comTimeFormat.DataSource = SettingsHelper.TimeFormat.Values;
            comTimeFormat.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEFORMAT", true, DataSourceUpdateMode.OnPropertyChanged));
            comTimeFormat.Text = Properties.Settings.Default.TIMEFORMAT;

            // comDecimalSeparator
            comDecimalSeparator.DataSource = SettingsHelper.DecimalSeparator.Values;
            comDecimalSeparator.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DECIMALSEPARATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            comDecimalSeparator.Text = Properties.Settings.Default.DECIMALSEPARATOR;

            // comValueSeparator
            comValueSeparator.DataSource = SettingsHelper.ValueSeparator.Values;
            comValueSeparator.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "VALUESEPARATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            comValueSeparator.Text = Properties.Settings.Default.VALUESEPARATOR;

            // chkUseInvariantCulture
            chkUseInvariantCulture.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "USEINVARIANTCULTURE", true, DataSourceUpdateMode.OnPropertyChanged));
            chkUseInvariantCulture.Checked = Properties.Settings.Default.USEINVARIANTCULTURE;

            // chkAddInfo
            chkAddInfo.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "ADDINFO", true, DataSourceUpdateMode.OnPropertyChanged));
            chkAddInfo.Checked = Properties.Settings.Default.ADDINFO;
            // One call decides visibility for the add-info and line-number area, based on ADDINFO
            // alone.
            ShowAddInfoLineNoPanel(Properties.Settings.Default.ADDINFO);

            // chkAddLineNo
            chkAddLineNo.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "ADDLINENO", true, DataSourceUpdateMode.OnPropertyChanged));
            chkAddLineNo.Checked = Properties.Settings.Default.ADDLINENO;

            // txtComment
            txtComment.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "COMMENT", true, DataSourceUpdateMode.OnPropertyChanged));
            txtComment.Text = Properties.Settings.Default.COMMENT;

            // license verification
            this.licenseList = new LicenseList(Program.GetBuildDate(), new License.PkLongArray(this.AppendKeyPart) + new License.PkLongArray(Program.AppendGuidTicks), new License.Validator(this.ValidateLicense));
            try
            {
                // If the stored KEYS fail to load, the exception is shown to the user and binding
                // carries on with whatever licenseList holds.
                licenseList.FromKeyArray(Properties.Settings.Default.KEYS);
            } catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Invalid license list", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // ListChanged is subscribed only after the stored keys are loaded, so loading them
            // does not run Licenses_ListChanged. LicensesChanged is called once by hand below
            // instead.
            licenseList.ListChanged += Licenses_ListChanged;
            licenseControl.LicenseListBox.DataSource = licenseList;

            LicensesChanged();

            // These validators are attached only after every control has been filled. Any setting
            // writes caused by the startup assignments above therefore do not pass through them.
            Properties.Settings.Default.SettingChanging += SettingsHelper.Terminator.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.Timeout.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.IpPort.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.AutoStopValue.SettingChanging;
            Properties.Settings.Default.PropertyChanged += this.UpdateAsciiFromHex;
            // Called once right after subscribing, with the COMMAND property name, so the ASCII
            // view matches the saved command before any change happens.
            this.UpdateAsciiFromHex(this, new PropertyChangedEventArgs("COMMAND"));
            Properties.Settings.Default.PropertyChanged += this.OnDateFormatChanged;
            // As with the command, an immediate call applies the saved date format before the user
            // changes anything.
            OnDateFormatChanged(this, new PropertyChangedEventArgs("DATEFORMAT"));
            Properties.Settings.Default.PropertyChanged += this.OnEncodingChanged;
            // A one-off call applies the encoding handler's effect at startup, just like the two
            // handlers before it.
            OnEncodingChanged(this, new PropertyChangedEventArgs("DEVICE"));

            return true;
        }


    }


}
