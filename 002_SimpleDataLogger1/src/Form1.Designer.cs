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
        private Label SEiFtOspyp;
        private Label uikQ2MkenD;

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
            this.stopButton = new Button { AutoSize = true, FlatStyle = FlatStyle.Flat, TabStop = false };
            this.txcTimer = new Label { AutoSize = true };
            this.eventLogBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
            this.logGroup = new GroupBox { Text = "Event log", Dock = DockStyle.Fill };
            this.logGroup.Controls.Add(this.eventLogBox);

            // Device
            this.portNameBox = ComboBox(ComboBoxStyle.DropDownList);
            this.encodingBox = ComboBox(ComboBoxStyle.DropDownList);
            this.modeOneRadio = new RadioButton { Text = "COM port", AutoSize = true };
            this.modeTwoRadio = new RadioButton { Text = "Network (TCP)", AutoSize = true };
            this.modeGroup = new GroupBox { Text = "Connection", Height = 48, Dock = DockStyle.Fill };
            this.modeGroup.Controls.Add(new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, Controls = { this.modeOneRadio, this.modeTwoRadio } });
            this.baudRateBox = ComboBox(ComboBoxStyle.DropDownList);
            this.dataBitsBox = ComboBox(ComboBoxStyle.DropDown);
            this.parityBox = ComboBox(ComboBoxStyle.DropDown);
            this.comStopBits = ComboBox(ComboBoxStyle.DropDown);
            this.handshakeBox = ComboBox(ComboBoxStyle.DropDown);
            this.themeBox = ComboBox(ComboBoxStyle.DropDown);
            this.formatBox = ComboBox(ComboBoxStyle.DropDown);
            this.fileNameTextBox = new TextBox();
            this.portGroup = new GroupBox { Text = "COM port", AutoSize = true, Dock = DockStyle.Fill };
            this.portGroup.Controls.Add(Fields(("Port", this.baudRateBox), ("Bit rate", this.dataBitsBox), ("Data bits", this.parityBox), ("Stop bits", this.comStopBits),
                ("Parity", this.handshakeBox), ("Handshake", this.themeBox), ("Terminator (byte)", this.formatBox), ("Read timeout (ms)", this.fileNameTextBox)));
            this.commandTextBox = new TextBox();
            this.responseTextBox = new TextBox();
            this.flowControlBox = ComboBox(ComboBoxStyle.DropDown);
            this.pathTextBox = new TextBox();
            this.networkGroup = new GroupBox { Text = "Network (TCP)", AutoSize = true, Dock = DockStyle.Fill };
            this.networkGroup.Controls.Add(Fields(("IP address", this.commandTextBox), ("IP port", this.responseTextBox), ("Terminator (byte)", this.flowControlBox), ("Read timeout (ms)", this.pathTextBox)));

            // Polling
            this.logRotateCheck = new CheckBox { Text = "Send a command to the device", AutoSize = true };
            this.retryBackoffRadio = new RadioButton { Text = "By timer", AutoSize = true };
            this.retryFixedRadio = new RadioButton { Text = "After each reply, with a delay", AutoSize = true };
            this.retryCountUpDown = UpDown(1, 86400000);
            this.retryDelayUpDown = UpDown(0, 86400000);
            this.fontSizeUpDown = UpDown(1, 600000);
            this.retryNoteBox = new TextBox();
            this.valueLabel = new Label { AutoSize = true };
            this.defaultCommandButton = new SetDefaultCommandButton { Text = "Device's command", AutoSize = true };
            this.wordWrapCheck = new CheckBox { Text = "Send as line (WriteLine)", AutoSize = true };
            this.rbSendWriteLineFalse = new RadioButton { Text = "Send as is (Write)", AutoSize = true };

            // Output
            this.unitBox = ComboBox(ComboBoxStyle.DropDown);
            this.intervalBox = ComboBox(ComboBoxStyle.DropDown);
            this.timestampLabel = new Label { AutoSize = true };
            this.showTimeCheck = new CheckBox { Text = "Invariant culture for date and time", AutoSize = true };
            this.filterBox = ComboBox(ComboBoxStyle.DropDown);
            this.sourceBox = ComboBox(ComboBoxStyle.DropDown);
            this.compactCheck = new CheckBox { Text = "Add information", AutoSize = true };
            this.beepCheck = new CheckBox { Text = "Line number", AutoSize = true };
            this.txtComment = new TextBox();
            this.marginUpDown = UpDown(1, 1000);
            this.italicCheck = new CheckBox { Text = "Keep only every n-th line", AutoSize = true };
            this.bufferSizeUpDown = UpDown(1, 1000000);
            this.verboseCheck = new CheckBox { Text = "Remove characters", AutoSize = true };
            this.linkTextBox = new TextBox();
            this.gridCheck = new CheckBox { Text = "Ignore empty lines", AutoSize = true };
            this.flushCheck = new CheckBox { Text = "No buffer: write each line at once", AutoSize = true };

            // Auto start and stop
            this.appendCheck = new CheckBox { Text = "Start logging when the program starts (needs a licence)", AutoSize = true };
            this.enabledCheck = new CheckBox { Text = "Stop automatically", AutoSize = true };
            this.txtAutoStopTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss", ShowUpDown = true };
            this.portUpDown = UpDown(0, 1000000000);
            this.timeoutTextBox = new TextBox();
            this.hostTextBox = new TextBox();

            // Event log
            this.retryCheck = new CheckBox { Text = "Show each line", AutoSize = true };
            this.topMostCheck = new CheckBox { Text = "Show sent commands", AutoSize = true };
            this.autoStartCheck = new CheckBox { Text = "Scroll automatically", AutoSize = true };
            this.delayUpDown = UpDown(1, 100000);

            this.licenseControl = new LicenseUserControl { Dock = DockStyle.Fill };
            this.SEiFtOspyp = new Label { AutoSize = true, Text = Application.ProductName + " " + Application.ProductVersion };
            this.uikQ2MkenD = new Label { AutoSize = true };

            this.tabPageLog = Tab("Logging", Fields(("Log file", this.browseLabel), ("", this.browseButton), ("Device", this.stopButton), ("Polling", this.txcTimer), ("", this.startStopButton)));
            this.tabPageLog.Controls.Add(this.logGroup);
            this.logGroup.BringToFront();
            this.tabPageSetup = Tab("Device", Fields(("Device", this.portNameBox), ("Encoding", this.encodingBox), (null, this.modeGroup), (null, this.portGroup), (null, this.networkGroup)));
            this.tabPageSchedule = Tab("Polling", Fields((null, this.logRotateCheck), (null, this.retryBackoffRadio), (null, this.retryFixedRadio),
                ("Timer (ms)", this.retryCountUpDown), ("Delay (ms)", this.retryDelayUpDown), ("Write timeout (ms)", this.fontSizeUpDown),
                ("Command (hex)", this.retryNoteBox), ("Command (text)", this.valueLabel), ("", this.defaultCommandButton),
                (null, this.wordWrapCheck), (null, new FlowLayoutPanel { AutoSize = true, Controls = { this.rbSendWriteLineFalse } })));
            this.tabPageConfig = Tab("Output", Fields(("Date column", this.unitBox), ("Time column", this.intervalBox), ("Sample", this.timestampLabel), (null, this.showTimeCheck),
                ("Decimal separator", this.filterBox), ("Value separator", this.sourceBox), (null, this.compactCheck), (null, this.beepCheck), ("Comment", this.txtComment),
                ("Combine lines", this.marginUpDown), (null, this.italicCheck), ("Keep every", this.bufferSizeUpDown), (null, this.verboseCheck), ("Characters", this.linkTextBox),
                (null, this.gridCheck), (null, this.flushCheck)));
            this.tabPageDevices = Tab("Start/Stop", Fields((null, this.appendCheck), (null, this.enabledCheck), ("After time", this.txtAutoStopTime), ("After lines", this.portUpDown),
                ("Below value", this.timeoutTextBox), ("Above value", this.hostTextBox)));
            this.tabPageExport = Tab("Event log", Fields((null, this.retryCheck), (null, this.topMostCheck), (null, this.autoStartCheck), ("Max. lines", this.delayUpDown)));
            this.tabPageLicense = Tab("License", this.licenseControl);
            this.tabPageAbout = Tab("About", Fields((null, this.SEiFtOspyp), (null, this.uikQ2MkenD)));
            this.mainTabs = new TabControl { Dock = DockStyle.Fill };
            this.mainTabs.TabPages.AddRange(new[] { this.tabPageLog, this.tabPageSetup, this.tabPageSchedule, this.tabPageConfig, this.tabPageDevices, this.tabPageExport, this.tabPageLicense, this.tabPageAbout });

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
            this.modeOneRadio.CheckedChanged += (sender, e) => ShowSelectedUseFieldPanel(this.modeOneRadio.Checked);
            this.logRotateCheck.CheckedChanged += (sender, e) => ShowSelectedPollingEnabledPanel(this.logRotateCheck.Checked);
            this.enabledCheck.CheckedChanged += (sender, e) => ShowSelectedAutoStopPanel(this.enabledCheck.Checked);
            this.verboseCheck.CheckedChanged += (sender, e) => ShowSelectedProcessingPanel(this.verboseCheck.Checked);
            this.italicCheck.CheckedChanged += (sender, e) => ShowSelectedFilterPanel(this.italicCheck.Checked);
            this.compactCheck.CheckedChanged += (sender, e) => ShowAddInfoLineNoPanel(this.compactCheck.Checked);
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
