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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool BindSettingsControls()
        {

            // portNameBox
            portNameBox.ValueMember = "Name";
            portNameBox.DisplayMember = "Name";
            portNameBox.DataSource = Device.Values;
            portNameBox.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "DEVICE", true, DataSourceUpdateMode.OnPropertyChanged));
			if(Device.Valid(Properties.Settings.Default.DEVICE))
			{
				portNameBox.SelectedValue = Properties.Settings.Default.DEVICE;
			}

            // baudRateBox
            baudRateBox.ValueMember = "Port";
            baudRateBox.DisplayMember = "Display";
            BindingSource comComPortsBindingSource = new BindingSource() { DataSource = comPorts };
            baudRateBox.DataSource = comComPortsBindingSource;
            baudRateBox.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "COMPORT", true, DataSourceUpdateMode.OnPropertyChanged));
            if(ComPort.IsValid(Properties.Settings.Default.COMPORT, comPorts))
            {
                baudRateBox.SelectedValue = Properties.Settings.Default.COMPORT;
            }

            // modeOneRadio
            modeOneRadio.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "USECOM", true, DataSourceUpdateMode.OnPropertyChanged));
            if(Properties.Settings.Default.USECOM)
            {
                modeOneRadio.Checked = true;
            } else
            {
                modeTwoRadio.Checked = true;
            }
            ShowSelectedUseFieldPanel(Properties.Settings.Default.USECOM);

            // dataBitsBox
            dataBitsBox.DataSource = SettingsHelper.BitRate.Values;
            dataBitsBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "BITRATE", true, DataSourceUpdateMode.OnPropertyChanged));
            dataBitsBox.Text = Properties.Settings.Default.BITRATE.ToString();

            // parityBox
            parityBox.DataSource = SettingsHelper.DataBits.Values;
            parityBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DATABITS", true, DataSourceUpdateMode.OnPropertyChanged));
            parityBox.Text = Properties.Settings.Default.DATABITS.ToString();

            // comStopBits
            comStopBits.DataSource = SettingsHelper.StopBits.Values;
            comStopBits.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "STOPBITS", true, DataSourceUpdateMode.OnPropertyChanged));
            comStopBits.Text = Properties.Settings.Default.STOPBITS;

            // handshakeBox
            handshakeBox.DataSource = SettingsHelper.Parity.Values;
            handshakeBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "PARITY", true, DataSourceUpdateMode.OnPropertyChanged));
            handshakeBox.Text = Properties.Settings.Default.PARITY;

            // themeBox
            themeBox.DataSource = SettingsHelper.Handshake.Values;
            themeBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "HANDSHAKE", true, DataSourceUpdateMode.OnPropertyChanged));
            themeBox.Text = Properties.Settings.Default.HANDSHAKE;

            // wordWrapCheck
            wordWrapCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "SENDWRITELINE", true, DataSourceUpdateMode.OnPropertyChanged));

            // rbSendWriteLineFalse
            Binding rbSendWriteLineFalseBinding = new Binding("Checked", Properties.Settings.Default, "SENDWRITELINE", true, DataSourceUpdateMode.OnPropertyChanged);
            rbSendWriteLineFalseBinding.Format += (sender, e) => e.Value = !(bool)e.Value;
            rbSendWriteLineFalseBinding.Parse += (sender, e) => e.Value = !(bool)e.Value;
            rbSendWriteLineFalse.DataBindings.Add(rbSendWriteLineFalseBinding);

            // formatBox
            formatBox.DataSource = SettingsHelper.Terminator.Values;
            formatBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TERMINATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            formatBox.Text = Properties.Settings.Default.TERMINATOR;

            // flowControlBox
            flowControlBox.DataSource = SettingsHelper.Terminator.Values;
            flowControlBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TERMINATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            flowControlBox.Text = Properties.Settings.Default.TERMINATOR;

            // fileNameTextBox
            fileNameTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged));
            fileNameTextBox.Text = Properties.Settings.Default.TIMEOUT;

            // pathTextBox
            pathTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged));
            pathTextBox.Text = Properties.Settings.Default.TIMEOUT;

            // commandTextBox
            commandTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "IPADDRESS", true, DataSourceUpdateMode.OnPropertyChanged));
            commandTextBox.Text = Properties.Settings.Default.IPADDRESS;

            // responseTextBox
            responseTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "IPPORT", true, DataSourceUpdateMode.OnPropertyChanged));
            responseTextBox.Text = Properties.Settings.Default.IPPORT;

            // stopButton
            DeviceBindingDataSource deviceBDS = new DeviceBindingDataSource();
            stopButton.DataBindings.Add(new Binding("Text", deviceBDS, "Name", false, DataSourceUpdateMode.Never));
            stopButton.Text = deviceBDS.Name;
            Properties.Settings.Default.PropertyChanged += deviceBDS.Refresh;

            // txcTimer
            TimerBindingDataSource timerBDS = new TimerBindingDataSource();
            txcTimer.DataBindings.Add(new Binding("Text", timerBDS, "Name", false, DataSourceUpdateMode.Never));
            txcTimer.Text = timerBDS.Name;
            Properties.Settings.Default.PropertyChanged += timerBDS.Refresh;

            // logRotateCheck
            logRotateCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "POLLINGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            logRotateCheck.Checked = Properties.Settings.Default.POLLINGENABLED;
            ShowSelectedPollingEnabledPanel(Properties.Settings.Default.POLLINGENABLED);

            // retryBackoffRadio
            retryBackoffRadio.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "POLLINGUSETIMER", true, DataSourceUpdateMode.OnPropertyChanged));
            if (Properties.Settings.Default.POLLINGUSETIMER)
            {
                retryBackoffRadio.Checked = true;
            } else
            {
                retryFixedRadio.Checked = true;
            }

            // retryCountUpDown
            Binding txtPollingTimerBinding = new Binding("Value", Properties.Settings.Default, "POLLINGTIMER", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPollingTimerBinding.Parse += NumericUpDown_Parse;
            txtPollingTimerBinding.Format += NumericUpDown_Format;
            retryCountUpDown.DataBindings.Add(txtPollingTimerBinding);
            retryCountUpDown.Value = Properties.Settings.Default.POLLINGTIMER;

            // retryDelayUpDown
            Binding txtPollingDelayBinding = new Binding("Value", Properties.Settings.Default, "POLLINGDELAY", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPollingDelayBinding.Parse += NumericUpDown_Parse;
            txtPollingDelayBinding.Format += NumericUpDown_Format;
            retryDelayUpDown.DataBindings.Add(txtPollingDelayBinding);
            retryDelayUpDown.Value = Properties.Settings.Default.POLLINGDELAY;

            // fontSizeUpDown
            Binding txtWriteTimeoutBinding = new Binding("Value", Properties.Settings.Default, "WRITETIMEOUT", true, DataSourceUpdateMode.OnPropertyChanged);
            txtWriteTimeoutBinding.Parse += NumericUpDown_Parse;
            txtWriteTimeoutBinding.Format += NumericUpDown_Format;
            fontSizeUpDown.DataBindings.Add(txtWriteTimeoutBinding);
            fontSizeUpDown.Value = Properties.Settings.Default.WRITETIMEOUT;

            // defaultCommandButton
            defaultCommandButton.DataBindings.Add(new Binding("Device", Properties.Settings.Default, "DEVICE", false, DataSourceUpdateMode.Never));
            defaultCommandButton.Device = Properties.Settings.Default.DEVICE;

            // retryNoteBox
            Binding txtPollingCommandBinding = new Binding("Text", Properties.Settings.Default, "COMMAND", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPollingCommandBinding.Format += DraroNex.Utility.ByteArrayToHexString;
            txtPollingCommandBinding.Parse += DraroNex.Utility.HexStringToByteArray;
            retryNoteBox.DataBindings.Add(txtPollingCommandBinding);

            // appendCheck
            appendCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "AUTOSTART", true, DataSourceUpdateMode.OnPropertyChanged));
            appendCheck.Checked = Properties.Settings.Default.AUTOSTART;

            // enabledCheck
            enabledCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "AUTOSTOP", true, DataSourceUpdateMode.OnPropertyChanged));
            enabledCheck.Checked = Properties.Settings.Default.AUTOSTOP;
            ShowSelectedAutoStopPanel(Properties.Settings.Default.AUTOSTOP);

            // txtAutoStopTime
            txtAutoStopTime.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "AUTOSTOPTIME", true, DataSourceUpdateMode.OnPropertyChanged));
            txtAutoStopTime.Value = Properties.Settings.Default.AUTOSTOPTIME;

            // portUpDown
            portUpDown.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "AUTOSTOPMAXLINES", true, DataSourceUpdateMode.OnPropertyChanged));
            portUpDown.Value = Properties.Settings.Default.AUTOSTOPMAXLINES;

            // timeoutTextBox
            timeoutTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "AUTOSTOPLESSTHAN", true, DataSourceUpdateMode.OnPropertyChanged));
            timeoutTextBox.Text = Properties.Settings.Default.AUTOSTOPLESSTHAN.ToString(CultureInfo.InvariantCulture);

            // hostTextBox
            hostTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "AUTOSTOPGREATERTHAN", true, DataSourceUpdateMode.OnPropertyChanged));
            hostTextBox.Text = Properties.Settings.Default.AUTOSTOPGREATERTHAN.ToString(CultureInfo.InvariantCulture);

            // gridCheck
            gridCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "IGNOREEMPTYLINES", true, DataSourceUpdateMode.OnPropertyChanged));
            gridCheck.Checked = Properties.Settings.Default.IGNOREEMPTYLINES;

            // verboseCheck
            verboseCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "PROCESSINGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            verboseCheck.Checked = Properties.Settings.Default.PROCESSINGENABLED;
            ShowSelectedProcessingPanel(Properties.Settings.Default.PROCESSINGENABLED);

            // linkTextBox
            linkTextBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "REMOVECHARACTERS", true, DataSourceUpdateMode.OnPropertyChanged));
            linkTextBox.Text = Properties.Settings.Default.REMOVECHARACTERS;

            // italicCheck
            italicCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "FILTER", true, DataSourceUpdateMode.OnPropertyChanged));
            italicCheck.Checked = Properties.Settings.Default.FILTER;
            ShowSelectedFilterPanel(Properties.Settings.Default.FILTER);

            // bufferSizeUpDown
            Binding txtKeepBinding = new Binding("Value", Properties.Settings.Default, "KEEP", true, DataSourceUpdateMode.OnPropertyChanged);
            txtKeepBinding.Parse += NumericUpDown_Parse;
            txtKeepBinding.Format += NumericUpDown_Format;
            bufferSizeUpDown.DataBindings.Add(txtKeepBinding);
            bufferSizeUpDown.Value = Properties.Settings.Default.KEEP;

            // marginUpDown
            Binding txtCombineBinding = new Binding("Value", Properties.Settings.Default, "COMBINE", true, DataSourceUpdateMode.OnPropertyChanged);
            txtCombineBinding.Parse += NumericUpDown_Parse;
            txtCombineBinding.Format += NumericUpDown_Format;
            marginUpDown.DataBindings.Add(txtCombineBinding);
            marginUpDown.Value = Properties.Settings.Default.COMBINE;

            // retryCheck
            retryCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGENABLED", true, DataSourceUpdateMode.OnPropertyChanged));
            retryCheck.Checked = Properties.Settings.Default.EVENTLOGENABLED;

            // topMostCheck
            topMostCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGSHOWCOMMANDS", true, DataSourceUpdateMode.OnPropertyChanged));
            topMostCheck.Checked = Properties.Settings.Default.EVENTLOGSHOWCOMMANDS;

            // autoStartCheck
            autoStartCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "EVENTLOGAUTOSCROLL", true, DataSourceUpdateMode.OnPropertyChanged));
            autoStartCheck.Checked = Properties.Settings.Default.EVENTLOGAUTOSCROLL;

            // delayUpDown
            Binding txtEventLogMaxLinesBinding = new Binding("Value", Properties.Settings.Default, "EVENTLOGMAXLINES", true, DataSourceUpdateMode.OnPropertyChanged);
            txtEventLogMaxLinesBinding.Parse += NumericUpDown_Parse;
            txtEventLogMaxLinesBinding.Format += NumericUpDown_Format;
            delayUpDown.DataBindings.Add(txtEventLogMaxLinesBinding);
            delayUpDown.Value = Properties.Settings.Default.EVENTLOGMAXLINES;

            // encodingBox
            encodingBox.ValueMember = "Value";
            encodingBox.DisplayMember = "Key";
            encodingBox.DataSource = new BindingSource(SettingsHelper.EncodingSetting.Encodings, null);
            encodingBox.DataBindings.Add(new Binding("SelectedValue", Properties.Settings.Default, "ENCODING", true, DataSourceUpdateMode.OnPropertyChanged));

            // flushCheck
            flushCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "NOBUFFER", true, DataSourceUpdateMode.OnPropertyChanged));
            flushCheck.Checked = Properties.Settings.Default.NOBUFFER;

            // unitBox
            unitBox.DataSource = SettingsHelper.DateFormat.Values;
            unitBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DATEFORMAT", true, DataSourceUpdateMode.OnPropertyChanged));
            unitBox.Text = Properties.Settings.Default.DATEFORMAT;

            // intervalBox
            intervalBox.DataSource = SettingsHelper.TimeFormat.Values;
            intervalBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "TIMEFORMAT", true, DataSourceUpdateMode.OnPropertyChanged));
            intervalBox.Text = Properties.Settings.Default.TIMEFORMAT;

            // filterBox
            filterBox.DataSource = SettingsHelper.DecimalSeparator.Values;
            filterBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "DECIMALSEPARATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            filterBox.Text = Properties.Settings.Default.DECIMALSEPARATOR;

            // sourceBox
            sourceBox.DataSource = SettingsHelper.ValueSeparator.Values;
            sourceBox.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "VALUESEPARATOR", true, DataSourceUpdateMode.OnPropertyChanged));
            sourceBox.Text = Properties.Settings.Default.VALUESEPARATOR;

            // showTimeCheck
            showTimeCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "USEINVARIANTCULTURE", true, DataSourceUpdateMode.OnPropertyChanged));
            showTimeCheck.Checked = Properties.Settings.Default.USEINVARIANTCULTURE;

            // compactCheck
            compactCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "ADDINFO", true, DataSourceUpdateMode.OnPropertyChanged));
            compactCheck.Checked = Properties.Settings.Default.ADDINFO;
            ShowAddInfoLineNoPanel(Properties.Settings.Default.ADDINFO);

            // beepCheck
            beepCheck.DataBindings.Add(new Binding("Checked", Properties.Settings.Default, "ADDLINENO", true, DataSourceUpdateMode.OnPropertyChanged));
            beepCheck.Checked = Properties.Settings.Default.ADDLINENO;

            // txtComment
            txtComment.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "COMMENT", true, DataSourceUpdateMode.OnPropertyChanged));
            txtComment.Text = Properties.Settings.Default.COMMENT;

            // license verification
            this.licenseList = new LicenseList(Program.GetBuildDate(), new License.PkLongArray(this.AppendKeyPart) + new License.PkLongArray(Program.AppendGuidTicks), new License.Validator(this.ValidateLicense));
            try
            {
                licenseList.FromKeyArray(Properties.Settings.Default.KEYS);
            } catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Invalid license list", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            licenseList.ListChanged += Licenses_ListChanged;
            licenseControl.LicenseListBox.DataSource = licenseList;

            LicensesChanged();

            Properties.Settings.Default.SettingChanging += SettingsHelper.Terminator.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.Timeout.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.IpPort.SettingChanging;
            Properties.Settings.Default.SettingChanging += SettingsHelper.AutoStopValue.SettingChanging;
            Properties.Settings.Default.PropertyChanged += this.UpdateAsciiFromHex;
            this.UpdateAsciiFromHex(this, new PropertyChangedEventArgs("COMMAND"));
            Properties.Settings.Default.PropertyChanged += this.OnDateFormatChanged;
            OnDateFormatChanged(this, new PropertyChangedEventArgs("DATEFORMAT"));
            Properties.Settings.Default.PropertyChanged += this.OnEncodingChanged;
            OnEncodingChanged(this, new PropertyChangedEventArgs("DEVICE"));

            return true;
        }


    }


}
