using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelrerexSimpleLc;

namespace SimpleDataLogger1
{
    partial class Form1
    {
        private Button startStopButton;
        private ComboBox comStopBits;
        private RadioButton rbSendWriteLineFalse;
        private Label txcTimer;
        private DateTimePicker txtAutoStopTime;
        private TextBox txtComment;
        private Label versionLabel;
        private Label actionLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls on their tabs, each input after its caption, and wires the events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();

            // Logging
            this.startStopButton = new Button { Text = "Start", AutoSize = true };
            this.browseButton = new Button { Text = "Choose file...", AutoSize = true };
            this.browseLabel = new Label { AutoSize = true };
            this.browseLabel.DataBindings.Add(new Binding("Text", Properties.Settings.Default, "FILE", true, DataSourceUpdateMode.Never));
            this.deviceSummaryButton = new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, TabStop = false };
            this.txcTimer = new Label { AutoSize = true };
            this.eventLogBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
            this.logGroup = new GroupBox { Text = "Event log", Dock = DockStyle.Fill };
            this.logGroup.Controls.Add(this.eventLogBox);

            // Device
            this.comDevice = ComboBox(ComboBoxStyle.DropDownList);
            this.encodingBox = ComboBox(ComboBoxStyle.DropDownList);
            this.rbUseComTrue = new RadioButton { Text = "COM port", AutoSize = true };
            this.rbUseComFalse = new RadioButton { Text = "Network (TCP)", AutoSize = true };
            this.modeGroup = new GroupBox { Text = "Connection", Height = 48, Dock = DockStyle.Fill };
            this.modeGroup.Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, Controls = { this.rbUseComTrue, this.rbUseComFalse } });
            this.comComPort = ComboBox(ComboBoxStyle.DropDownList);
            this.comBitRate = ComboBox(ComboBoxStyle.DropDown);
            this.comDataBits = ComboBox(ComboBoxStyle.DropDown);
            this.comStopBits = ComboBox(ComboBoxStyle.DropDown);
            this.comParity = ComboBox(ComboBoxStyle.DropDown);
            this.comHandshake = ComboBox(ComboBoxStyle.DropDown);
            this.comTerminator = ComboBox(ComboBoxStyle.DropDown);
            this.txtTimeout = new TextBox();
            this.portGroup = new GroupBox { Text = "COM port", AutoSize = true, Dock = DockStyle.Fill };
            this.portGroup.Controls.Add(Fields(("Port", this.comComPort), ("Bit rate", this.comBitRate), ("Data bits", this.comDataBits), ("Stop bits", this.comStopBits),
                ("Parity", this.comParity), ("Handshake", this.comHandshake), ("Terminator (byte)", this.comTerminator), ("Read timeout (ms)", this.txtTimeout)));
            this.txtIpAddress = new TextBox();
            this.txtIpPort = new TextBox();
            this.comIpTerminator = ComboBox(ComboBoxStyle.DropDown);
            this.txtIpTimeout = new TextBox();
            this.networkGroup = new GroupBox { Text = "Network (TCP)", AutoSize = true, Dock = DockStyle.Fill };
            this.networkGroup.Controls.Add(Fields(("IP address", this.txtIpAddress), ("IP port", this.txtIpPort), ("Terminator (byte)", this.comIpTerminator), ("Read timeout (ms)", this.txtIpTimeout)));

            // Polling
            this.chkPollingEnabled = new CheckBox { Text = "Send a command to the device", AutoSize = true };
            this.rbPollingUseTimerTrue = new RadioButton { Text = "By timer", AutoSize = true };
            this.rbPollingUseTimerFalse = new RadioButton { Text = "After each reply, with a delay", AutoSize = true };
            this.txtPollingTimer = UpDown(1, 86400000);
            this.txtPollingDelay = UpDown(0, 86400000);
            this.txtWriteTimeout = UpDown(1, 600000);
            this.txtPollingCommand = new TextBox();
            this.commandTextLabel = new Label { AutoSize = true };
            this.defaultCommandButton = new SetDefaultCommandButton { Text = "Device's command", AutoSize = true };
            this.chkSendWriteLine = new CheckBox { Text = "Send as line (WriteLine)", AutoSize = true };
            this.rbSendWriteLineFalse = new RadioButton { Text = "Send as is (Write)", AutoSize = true };

            // Output
            this.comDateFormat = ComboBox(ComboBoxStyle.DropDown);
            this.comTimeFormat = ComboBox(ComboBoxStyle.DropDown);
            this.timestampLabel = new Label { AutoSize = true };
            this.chkUseInvariantCulture = new CheckBox { Text = "Invariant culture for date and time", AutoSize = true };
            this.comDecimalSeparator = ComboBox(ComboBoxStyle.DropDown);
            this.comValueSeparator = ComboBox(ComboBoxStyle.DropDown);
            this.chkAddInfo = new CheckBox { Text = "Add information", AutoSize = true };
            this.chkAddLineNo = new CheckBox { Text = "Line number", AutoSize = true };
            this.txtComment = new TextBox();
            this.txtCombine = UpDown(1, 1000);
            this.chkFilter = new CheckBox { Text = "Keep only every n-th line", AutoSize = true };
            this.txtKeep = UpDown(1, 1000000);
            this.chkProcessingEnabled = new CheckBox { Text = "Remove characters", AutoSize = true };
            this.txtRemoveCharacters = new TextBox();
            this.chkIgnoreEmptyLines = new CheckBox { Text = "Ignore empty lines", AutoSize = true };
            this.chkNoBuffer = new CheckBox { Text = "No buffer: write each line at once", AutoSize = true };

            // Auto start and stop
            this.chkAutoStart = new CheckBox { Text = "Start logging when the program starts (needs a licence)", AutoSize = true };
            this.chkAutoStop = new CheckBox { Text = "Stop automatically", AutoSize = true };
            this.txtAutoStopTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss", ShowUpDown = true };
            this.txtAutoStopMaxLines = UpDown(0, 1000000000);
            this.txtAutoStopLessThan = new TextBox();
            this.txtAutoStopGreaterThan = new TextBox();

            // Event log
            this.chkEventLogEnabled = new CheckBox { Text = "Show each line", AutoSize = true };
            this.chkEventLogShowCommands = new CheckBox { Text = "Show sent commands", AutoSize = true };
            this.chkEventLogAutoScroll = new CheckBox { Text = "Scroll automatically", AutoSize = true };
            this.txtEventLogMaxLines = UpDown(1, 100000);

            this.licenseControl = new LicenseUserControl { Dock = DockStyle.Fill };
            this.versionLabel = new Label { AutoSize = true, Text = Application.ProductName + " " + Application.ProductVersion };
            this.actionLabel = new Label { AutoSize = true };

            this.tabPageLog = Tab("Logging", Fields(("Log file", this.browseLabel), ("", this.browseButton), ("Device", this.deviceSummaryButton), ("Polling", this.txcTimer), ("", this.startStopButton)));
            this.tabPageLog.Controls.Add(this.logGroup);
            this.logGroup.BringToFront();
            this.tabPageDevice = Tab("Device", Fields(("Device", this.comDevice), ("Encoding", this.encodingBox), (null, this.modeGroup), (null, this.portGroup), (null, this.networkGroup)));
            this.tabPagePolling = Tab("Polling", Fields((null, this.chkPollingEnabled), (null, this.rbPollingUseTimerTrue), (null, this.rbPollingUseTimerFalse),
                ("Timer (ms)", this.txtPollingTimer), ("Delay (ms)", this.txtPollingDelay), ("Write timeout (ms)", this.txtWriteTimeout),
                ("Command (hex)", this.txtPollingCommand), ("Command (text)", this.commandTextLabel), ("", this.defaultCommandButton),
                (null, this.chkSendWriteLine), (null, new FlowLayoutPanel { AutoSize = true, Controls = { this.rbSendWriteLineFalse } })));
            this.tabPageOutput = Tab("Output", Fields(("Date column", this.comDateFormat), ("Time column", this.comTimeFormat), ("Sample", this.timestampLabel), (null, this.chkUseInvariantCulture),
                ("Decimal separator", this.comDecimalSeparator), ("Value separator", this.comValueSeparator), (null, this.chkAddInfo), (null, this.chkAddLineNo), ("Comment", this.txtComment),
                ("Combine lines", this.txtCombine), (null, this.chkFilter), ("Keep every", this.txtKeep), (null, this.chkProcessingEnabled), ("Characters", this.txtRemoveCharacters),
                (null, this.chkIgnoreEmptyLines), (null, this.chkNoBuffer)));
            this.tabPageStartStop = Tab("Start/Stop", Fields((null, this.chkAutoStart), (null, this.chkAutoStop), ("After time", this.txtAutoStopTime), ("After lines", this.txtAutoStopMaxLines),
                ("Below value", this.txtAutoStopLessThan), ("Above value", this.txtAutoStopGreaterThan)));
            this.tabPageEventLog = Tab("Event log", Fields((null, this.chkEventLogEnabled), (null, this.chkEventLogShowCommands), (null, this.chkEventLogAutoScroll), ("Max. lines", this.txtEventLogMaxLines)));
            this.tabPageLicense = Tab("License", this.licenseControl);
            this.tabPageAbout = Tab("About", Fields((null, this.versionLabel), (null, this.actionLabel)));
            this.mainTabs = new TabControl { Dock = DockStyle.Fill };
            this.mainTabs.TabPages.AddRange(new[] { this.tabPageLog, this.tabPageDevice, this.tabPagePolling, this.tabPageOutput, this.tabPageStartStop, this.tabPageEventLog, this.tabPageLicense, this.tabPageAbout });

            this.statusLabel = new ToolStripStatusLabel();
            this.statusBar = new StatusStrip();
            this.statusBar.Items.Add(this.statusLabel);

            this.ClientSize = new Size(560, 600);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.statusBar);

            this.Load += this.Form1_Load;
            this.Activated += this.Form1_Activated;
            this.FormClosing += this.Form1_FormClosing;
            this.startStopButton.Click += this.StartStopButton_Click;
            this.browseButton.Click += this.BrowseButton_Click;
            this.rbUseComTrue.CheckedChanged += (sender, e) => ShowSelectedUseFieldPanel(this.rbUseComTrue.Checked);
            this.chkPollingEnabled.CheckedChanged += (sender, e) => ShowSelectedPollingEnabledPanel(this.chkPollingEnabled.Checked);
            this.chkAutoStop.CheckedChanged += (sender, e) => ShowSelectedAutoStopPanel(this.chkAutoStop.Checked);
            this.chkProcessingEnabled.CheckedChanged += (sender, e) => ShowSelectedProcessingPanel(this.chkProcessingEnabled.Checked);
            this.chkFilter.CheckedChanged += (sender, e) => ShowSelectedFilterPanel(this.chkFilter.Checked);
            this.chkAddInfo.CheckedChanged += (sender, e) => ShowAddInfoLineNoPanel(this.chkAddInfo.Checked);
        }

        private static ComboBox ComboBox(ComboBoxStyle style)
        {
            return new ComboBox { DropDownStyle = style, Width = 220 };
        }

        private static NumericUpDown UpDown(decimal minimum, decimal maximum)
        {
            return new NumericUpDown { Minimum = minimum, Maximum = maximum, Width = 120 };
        }

        private static TabPage Tab(string text, Control content)
        {
            TabPage page = new TabPage(text) { AutoScroll = true };
            page.Controls.Add(content);
            return page;
        }

        /// <summary>
        /// Rows of a caption and its input; a row without a caption spans both columns.
        /// </summary>
        private static TableLayoutPanel Fields(params (string Caption, Control Input)[] rows)
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(6) };
            foreach ((string caption, Control input) in rows)
            {
                if (caption == null)
                {
                    table.Controls.Add(input);
                    table.SetColumnSpan(input, 2);
                }
                else
                {
                    table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
                    table.Controls.Add(input);
                }
            }
            return table;
        }
    }
}
