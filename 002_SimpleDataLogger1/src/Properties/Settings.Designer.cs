namespace SimpleDataLogger1.Properties {

    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.7.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.SettingsDescriptionAttribute("COM port")]
        public bool USECOM {
            get {
                return ((bool)(this["USECOM"]));
            }
            set {
                this["USECOM"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsDescriptionAttribute("IP address")]
        public string IPADDRESS {
            get {
                return ((string)(this["IPADDRESS"]));
            }
            set {
                this["IPADDRESS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9761")]
        public string IPPORT {
            get {
                return ((string)(this["IPPORT"]));
            }
            set {
                this["IPPORT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int DATABITS {
            get {
                return ((int)(this["DATABITS"]));
            }
            set {
                this["DATABITS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9600")]
        public int BITRATE {
            get {
                return ((int)(this["BITRATE"]));
            }
            set {
                this["BITRATE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string PARITY {
            get {
                return ((string)(this["PARITY"]));
            }
            set {
                this["PARITY"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string COMPORT {
            get {
                return ((string)(this["COMPORT"]));
            }
            set {
                this["COMPORT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("One")]
        public string STOPBITS {
            get {
                return ((string)(this["STOPBITS"]));
            }
            set {
                this["STOPBITS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public string TERMINATOR {
            get {
                return ((string)(this["TERMINATOR"]));
            }
            set {
                this["TERMINATOR"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("GENERIC")]
        public string DEVICE {
            get {
                return ((string)(this["DEVICE"]));
            }
            set {
                this["DEVICE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Choose a file")]
        public string FILE {
            get {
                return ((string)(this["FILE"]));
            }
            set {
                this["FILE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string DATEFORMAT {
            get {
                return ((string)(this["DATEFORMAT"]));
            }
            set {
                this["DATEFORMAT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Dot")]
        public string DECIMALSEPARATOR {
            get {
                return ((string)(this["DECIMALSEPARATOR"]));
            }
            set {
                this["DECIMALSEPARATOR"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string TIMEFORMAT {
            get {
                return ((string)(this["TIMEFORMAT"]));
            }
            set {
                this["TIMEFORMAT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Comma")]
        public string VALUESEPARATOR {
            get {
                return ((string)(this["VALUESEPARATOR"]));
            }
            set {
                this["VALUESEPARATOR"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TIMEOUT {
            get {
                return ((string)(this["TIMEOUT"]));
            }
            set {
                this["TIMEOUT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CREGEX {
            get {
                return ((string)(this["CREGEX"]));
            }
            set {
                this["CREGEX"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UPGRADEREQUIRED {
            get {
                return ((bool)(this["UPGRADEREQUIRED"]));
            }
            set {
                this["UPGRADEREQUIRED"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string[] KEYS {
            get {
                return ((string[])(this["KEYS"]));
            }
            set {
                this["KEYS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EXPIRED {
            get {
                return ((bool)(this["EXPIRED"]));
            }
            set {
                this["EXPIRED"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EVENTLOGENABLED {
            get {
                return ((bool)(this["EVENTLOGENABLED"]));
            }
            set {
                this["EVENTLOGENABLED"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int EVENTLOGMAXLINES {
            get {
                return ((int)(this["EVENTLOGMAXLINES"]));
            }
            set {
                this["EVENTLOGMAXLINES"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EVENTLOGAUTOSCROLL {
            get {
                return ((bool)(this["EVENTLOGAUTOSCROLL"]));
            }
            set {
                this["EVENTLOGAUTOSCROLL"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool POLLINGENABLED {
            get {
                return ((bool)(this["POLLINGENABLED"]));
            }
            set {
                this["POLLINGENABLED"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool POLLINGUSETIMER {
            get {
                return ((bool)(this["POLLINGUSETIMER"]));
            }
            set {
                this["POLLINGUSETIMER"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int POLLINGTIMER {
            get {
                return ((int)(this["POLLINGTIMER"]));
            }
            set {
                this["POLLINGTIMER"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int POLLINGDELAY {
            get {
                return ((int)(this["POLLINGDELAY"]));
            }
            set {
                this["POLLINGDELAY"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte[] COMMAND {
            get {
                return ((byte[])(this["COMMAND"]));
            }
            set {
                this["COMMAND"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PROCESSINGENABLED {
            get {
                return ((bool)(this["PROCESSINGENABLED"]));
            }
            set {
                this["PROCESSINGENABLED"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string REMOVECHARACTERS {
            get {
                return ((string)(this["REMOVECHARACTERS"]));
            }
            set {
                this["REMOVECHARACTERS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        public string HANDSHAKE {
            get {
                return ((string)(this["HANDSHAKE"]));
            }
            set {
                this["HANDSHAKE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DTRENABLE {
            get {
                return ((bool)(this["DTRENABLE"]));
            }
            set {
                this["DTRENABLE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool USEINVARIANTCULTURE {
            get {
                return ((bool)(this["USEINVARIANTCULTURE"]));
            }
            set {
                this["USEINVARIANTCULTURE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RTSENABLE {
            get {
                return ((bool)(this["RTSENABLE"]));
            }
            set {
                this["RTSENABLE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int WRITETIMEOUT {
            get {
                return ((int)(this["WRITETIMEOUT"]));
            }
            set {
                this["WRITETIMEOUT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EVENTLOGSHOWCOMMANDS {
            get {
                return ((bool)(this["EVENTLOGSHOWCOMMANDS"]));
            }
            set {
                this["EVENTLOGSHOWCOMMANDS"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ADDINFO {
            get {
                return ((bool)(this["ADDINFO"]));
            }
            set {
                this["ADDINFO"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ADDLINENO {
            get {
                return ((bool)(this["ADDLINENO"]));
            }
            set {
                this["ADDLINENO"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string COMMENT {
            get {
                return ((string)(this["COMMENT"]));
            }
            set {
                this["COMMENT"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int COMBINE {
            get {
                return ((int)(this["COMBINE"]));
            }
            set {
                this["COMBINE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IGNOREEMPTYLINES {
            get {
                return ((bool)(this["IGNOREEMPTYLINES"]));
            }
            set {
                this["IGNOREEMPTYLINES"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AUTOSTOP {
            get {
                return ((bool)(this["AUTOSTOP"]));
            }
            set {
                this["AUTOSTOP"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000-01-01")]
        public global::System.DateTime AUTOSTOPTIME {
            get {
                return ((global::System.DateTime)(this["AUTOSTOPTIME"]));
            }
            set {
                this["AUTOSTOPTIME"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::BelrerexSimpleLc.revoked KEYS2 {
            get {
                return ((global::BelrerexSimpleLc.revoked)(this["KEYS2"]));
            }
            set {
                this["KEYS2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1048576")]
        public decimal AUTOSTOPMAXLINES {
            get {
                return ((decimal)(this["AUTOSTOPMAXLINES"]));
            }
            set {
                this["AUTOSTOPMAXLINES"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AUTOSTOPLESSTHAN {
            get {
                return ((string)(this["AUTOSTOPLESSTHAN"]));
            }
            set {
                this["AUTOSTOPLESSTHAN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AUTOSTOPGREATERTHAN {
            get {
                return ((string)(this["AUTOSTOPGREATERTHAN"]));
            }
            set {
                this["AUTOSTOPGREATERTHAN"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FILTER {
            get {
                return ((bool)(this["FILTER"]));
            }
            set {
                this["FILTER"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int KEEP {
            get {
                return ((int)(this["KEEP"]));
            }
            set {
                this["KEEP"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AUTOSTART {
            get {
                return ((bool)(this["AUTOSTART"]));
            }
            set {
                this["AUTOSTART"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NOBUFFER {
            get {
                return ((bool)(this["NOBUFFER"]));
            }
            set {
                this["NOBUFFER"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SENDWRITELINE {
            get {
                return ((bool)(this["SENDWRITELINE"]));
            }
            set {
                this["SENDWRITELINE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("us-ascii")]
        public string ENCODING {
            get {
                return ((string)(this["ENCODING"]));
            }
            set {
                this["ENCODING"] = value;
            }
        }
    }
}
