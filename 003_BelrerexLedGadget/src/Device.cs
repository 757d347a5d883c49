/*
 * Defines a closed catalogue of device profiles for serial-port scales and a barcode reader. Each
 * profile is a static singleton of Device or of one of its private nested subclasses. A profile
 * bundles a lookup identifier, a display label, a regular expression for pulling a value out of a
 * received line, a table of sample strings, COM port settings, an outgoing command and an optional
 * message. Subclasses override only the virtual properties that differ, and every property they
 * leave alone falls back to the defaults set in the private base constructor. Values exposes the
 * fixed list, and Valid and ByName turn a stored identifier back into its instance, falling back
 * to GENERIC when the identifier is unknown.
 */
using System;
using System.IO.Ports;
using System.Linq;

namespace DraroNex
{
    /// <summary>
    /// The constructor is private, so only the nested classes below can derive from Device or
    /// create instances. The static fields are therefore the complete set of profiles. All fields
    /// are readonly, so a profile never changes after the type is initialised.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// GENERIC is the fallback that ByName returns for unknown or empty names, and the value
        /// the Default property always returns.
        /// </summary>
        public static readonly Device GENERIC =
            new Device("GENERIC", "Generic");

        public static readonly Device BARCODE_ALPHA_COMPLETE =
            new BarcodeAlphaComplete("BARCODE_ALPHA_COMPLETE", "Barcode Alpha Complete");

        public static readonly Device AND =
            new AndDevice("AND", "AND FG 3000");

        public static readonly Device AND_LCCU21 =
            new AndLccu21("AND_LCCU21", "AND LC-CU-21");

        /// <summary>
        /// The identifier here is "AL", not the field name, so ByName("AL") finds this profile
        /// while ByName("ACCULAB_AL") falls back to GENERIC.
        /// </summary>
        public static readonly Device ACCULAB_AL =
            new AcculabAl("AL", "Fine Weight");

        public static readonly Device ADAM_CBK =
            new AdamCbk("ADAM_CBK", "ADAM CBK");

        /// <summary>
        /// The identifier contains a plus sign ("ADAM_CPW+"), which stored names must reproduce
        /// exactly to resolve to this profile.
        /// </summary>
        public static readonly Device ADAM_CPWPLUS =
            new AdamCpwPlus("ADAM_CPW+", "ADAM CPW+");

        public static readonly Device ADAM_GC_WEIGHT =
            new AdamGcWeight("ADAM_GC_WEIGHT", "ADAM GC (Weight)");

        public static readonly Device ADAM_GC_PCS =
            new AdamGcPcs("ADAM_GC_PCS", "ADAM GC (PCS)");

        public static readonly Device ADAM_HCB =
            new AdamHcb("ADAM_HCB", "ADAM HCB");

        public static readonly Device DENVER_INSTRUMENT =
            new DenverInstrument("DENVER_INSTRUMENT", "Denver Instrument");

        public static readonly Device KERN_DE =
            new KernDe("KERN_DE", "Kern/DE");

        public static readonly Device KERN_DMS =
            new KernDms("KERN_DMS", "Kern/DN-S");

        public static readonly Device KERN_KFB =
            new KernKfb("KERN_KFB", "Kern/KFB");

        public static readonly Device MARS =
            new Mars("MARS", "MARS");

        public static readonly Device MT_SICS =
            new MtSics("MT_SICS", "MT-SICS");

        public static readonly Device NCI =
            new Nci("NCI", "NCI 2000");

        public static readonly Device OHAUS =
            new Ohaus("OHAUS", "OHAUS AND HR");

        public static readonly Device OHAUSSPU =
            new OhausSpu("OHAUSSPU", "OHAUS EA SPU");

        public static readonly Device PRECISA =
            new Precisa("PRECISA", "PRECISA MOUDLE");

        public static readonly Device RADWAG =
            new RadWag("RADWAG", "RADWAG WAA");

        /// <summary>
        /// This profile reuses the DenverInstrument class, so it shares that class's COM settings
        /// and "P\r\n" command and differs only in its name and label.
        /// </summary>
        public static readonly Device SARTORIUS =
            new DenverInstrument("SARTORIUS", "Sartorius (OEM)");

        /// <summary>
        /// This is another DenverInstrument instance with its own identifier, identical in
        /// behaviour to SARTORIUS and DENVER_INSTRUMENT.
        /// </summary>
        public static readonly Device SARTORIUS_ENTRIS =
            new DenverInstrument("SARTORIUS_ENTRIS", "Sartorius (Entris)");

        public static readonly Device SARTORIUS_SBI =
            new SartoriusSbi("SARTORIUS_SBI", "Sartorius (OEM, SBI Protocol)");

        public static readonly Device SARTORIUS_SICS =
            new SartoriusSics("SARTORIUS_SICS", "SartoriusSICS Protocol");

        public static readonly Device SMA_SCP =
            new SmaScp("SMA_SCP", "SMA-SCP");

        /// <summary>
        /// Static initialisers run in textual order, so every profile above already exists when
        /// this array is built. If this declaration moved above them, the array would be filled
        /// with nulls. The order here is the order Values reports.
        /// </summary>
        private static readonly Device[] _values =
            {
                GENERIC,
                BARCODE_ALPHA_COMPLETE,
                AND,
                AND_LCCU21,
                ACCULAB_AL,
                ADAM_CBK,
                ADAM_CPWPLUS,
                ADAM_GC_WEIGHT,
                ADAM_GC_PCS,
                ADAM_HCB,
                DENVER_INSTRUMENT,
                KERN_DE,
                KERN_DMS,
                KERN_KFB,
                MARS,
                MT_SICS,
                NCI,
                OHAUS,
                OHAUSSPU,
                PRECISA,
                RADWAG,
                SARTORIUS,
                SARTORIUS_ENTRIS,
                SARTORIUS_SBI,
                SARTORIUS_SICS,
                SMA_SCP
            };

        /// <summary>
        /// The getter returns the same array instance on each call. A caller that writes into it
        /// would change the catalogue that Valid and ByName search for everyone.
        /// </summary>
        public static Device[] Values
        {
            get
            {
                return _values;
            }
        }

        /// <summary>
        /// The identifier that Valid and ByName compare against. It is kept separate from the label
        /// returned by Display.
        /// </summary>
        private readonly string _name;
        private readonly string _display;
        /// <summary>
        /// Default pattern for subclasses that do not override Pattern. The fields are assigned in
        /// every instance, including those whose subclass replaces the value.
        /// </summary>
        private readonly string _defaultPattern;
        /// <summary>
        /// A one-row, three-column table. Subclasses that override TestStrings may use any number
        /// of rows, and BarcodeAlphaComplete uses two columns.
        /// </summary>
        private readonly string[,] _defaultTestStrings;
        private readonly ComParameters _comParameters;

        /// <summary>
        /// Every subclass constructor chains here first, so the defaults are in place before the
        /// subclass assigns its own fields.
        /// </summary>
        private Device(string name, string display)
        {
            // The expression matches an optional sign, optional spaces, digits and an optional
            // decimal part with a point or comma. A lookahead requires optional whitespace and
            // then k or g, and that unit is not part of the match. In "50.20k-g" the match is
            // "50.20". "300c-sg" yields no match because the digits are followed by c.
            _defaultPattern = @"([-+]? *\d+(?:[.,]\d+)?(?=\s*[kg]))";
            _defaultTestStrings = new[,]
                            {
                                { "ACAK_COBA", "300c-sg", "50.20k-g" }
                            };
            // StopBits.One and Parity.None with no handshake argument. Subclasses that need other
            // settings build their own ComParameters instead of changing this one.
            _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10);

            _name = name;
            _display = display;
        }

        /// <summary>
        /// Although this is an instance property, it ignores the instance and always yields
        /// GENERIC.
        /// </summary>
        public Device Default
        {
            get { return GENERIC; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Display
        {
            get { return _display; }
        }

        /// <summary>
        /// Number is the default, and only BarcodeAlphaComplete overrides this to Text.
        /// </summary>
        public virtual DeviceType Type
        {
            get { return DeviceType.Number; }
        }

        public virtual string Pattern
        {
            get { return _defaultPattern; }
        }

        public virtual string[,] TestStrings
        {
            get { return _defaultTestStrings; }
        }

        public virtual ComParameters ComParameters
        {
            get { return _comParameters; }
        }

        /// <summary>
        /// The empty default applies to GENERIC and BarcodeAlphaComplete, the only profiles that do
        /// not override Command.
        /// </summary>
        public virtual string Command
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Only AdamCpwPlus and AdamHcb override this, so every other profile reports an empty
        /// message.
        /// </summary>
        public virtual string Message
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Null and empty names are rejected before the search, so the lambda never compares
        /// against them. string.Equals is ordinal and case-sensitive, so "kern_de" is not valid
        /// while "KERN_DE" is.
        /// </summary>
        public static bool Valid(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            return Values.Any(s => s.Name.Equals(name));
        }

        /// <summary>
        /// Valid guarantees at least one match before Single runs. Single would throw if two
        /// profiles shared an identifier, and the identifiers listed above are all distinct. For
        /// example, ByName(null) and ByName("Kern/DE") both return GENERIC, while ByName("KERN_DE")
        /// returns KERN_DE.
        /// </summary>
        public static Device ByName(string name)
        {
            return
                !Valid(name) ?
                GENERIC :
                Values.Single(s => s.Name.Equals(name));
        }

        /// <summary>
        /// String conversion yields the label, for example "Kern/DE", not the identifier "KERN_DE".
        /// Persisting ToString output and passing it back to ByName would therefore resolve to
        /// GENERIC.
        /// </summary>
        public override string ToString()
        {
            return Display;
        }

        /// <summary>
        /// This is the only profile whose Type is Text. It takes whole lines instead of numbers and
        /// keeps the base COM settings and empty command.
        /// </summary>
        private class BarcodeAlphaComplete : Device
        {
            private readonly string _pattern;
            private readonly string[,] _testStrings;
            public BarcodeAlphaComplete(string name, string display)
                : base(name, display)
            {
                // (.+) captures every character of a non-empty line up to the first line feed,
                // since the dot does not match \n by default. An empty line yields no match.
                _pattern = @"(.+)";
                // This row has two columns, so GetLength(1) is 2 here, against 3 for the base
                // table.
                _testStrings = new[,]
                            {
                                { "ACAK_COBA", "ACAK_COBA" }
                            };
            }

            public override DeviceType Type
            {
                get { return DeviceType.Text; }
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }
        }

        /// <summary>
        /// It differs from the base settings in the second argument (7) and in Parity.Space, which
        /// fixes the parity bit at zero.
        /// </summary>
        private class AcculabAl : Device
        {
            private readonly ComParameters _comParameters;
            public AcculabAl(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(9600, 7, StopBits.One, Parity.Space, 10);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // The letter P followed by carriage return and line feed.
                get { return "P\r\n"; }
            }
        }

        /// <summary>
        /// Its pattern drops the base unit lookahead, so any signed number matches whether or not k
        /// or g follows. It also uses 2400 with Parity.Even.
        /// </summary>
        private class AndDevice : Device
        {
            private readonly string _pattern;
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public AndDevice(string name, string display)
                : base(name, display)
            {
                _pattern = @"([-+]? *\d+(?:[.,]\d+)?)";
                // The "OL" row contains no digits, so the pattern finds nothing in it.
                _testStrings = new[,]
                               {
                                   { "ON,1,1,20.2 g", "000.0", "000.0" },
                                   { "ON,1,1,-20.2 g", "000.0", "000.0" },
                                   { "00000060 g", "000.0", "000.0" },
                                   { "OL", string.Empty, string.Empty }
                               };
                _comParameters = new ComParameters(2400, 7, StopBits.One, Parity.Even, 10);
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // "RP" followed by carriage return and line feed.
                get { return "RP\r\n"; }
            }
        }

        private class AndLccu21 : Device
        {
            private readonly string _pattern;
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public AndLccu21(string name, string display)
                : base(name, display)
            {
                // Without the unit lookahead, the leading spaces belong to the match. In "ST,GS,
                // 210.39 ma" the leftmost match begins at the first space after the comma and is "
                // 210.39", so a consumer may need to trim it.
                _pattern = @"([-+]? *\d+(?:[.,]\d+)?)";
                _testStrings = new[,]
                               {
                                   { "ST,GS,   210.39 ma", "000.0", "000.0" },
                                   { "ST,GS,    60.54 ma", "000.0", "000.0" }
                               };
                // 38400 with Parity.Even, the highest first argument among the profiles.
                _comParameters = new ComParameters(38400, 8, StopBits.One, Parity.Even, 10);
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "S\r\n"; }
            }
        }

        /// <summary>
        /// This profile keeps the base pattern, so a number only matches when optional whitespace
        /// and then k or g follow it. Only the COM settings, test table and command change.
        /// </summary>
        private class AdamCbk : Device
        {
            private readonly ComParameters _comParameters;
            private readonly string[,] _testStrings;
            public AdamCbk(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(4800, 8, StopBits.One, Parity.None, 10);
                _testStrings = new[,]
                           {
                               { "Adam Cbk 100", "0250", "0250" },
                               { "1250", "0250", "0250" }
                           };
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override string Command
            {
                // The command is a single carriage return with no line feed.
                get { return "\r"; }
            }
        }

        private class AdamCpwPlus : Device
        {
            private readonly ComParameters _comParameters;
            private readonly string[,] _testStrings;
            public AdamCpwPlus(string name, string display)
                : base(name, display)
            {
                // The fifth argument is 13 here rather than the 10 most profiles use.
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 13);
                _testStrings = new[,]
                           {
                               { "002.22 COMP  0         0", string.Empty, string.Empty },
                               { "00.000 NT   03 kg             82.88", "82.88", "0000.00" },
                               { "00.000 NT   03 kg             82.88", "-82.88", "-0000.00" },
                               { "00.000 NT   03 kg             82.88", "-82.88", "-0000.00" }
                           };
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override string Message
            {
                // One of only two non-empty messages. Unlike AdamHcb's, it is two letters rather
                // than a sentence.
                get { return "TA"; }
            }

            public override string Command
            {
                get { return "\r"; }
            }
        }

        private class AdamGcWeight : Device
        {
            private readonly string _pattern;
            private readonly ComParameters _comParameters;
            private readonly string[,] _testStrings;
            public AdamGcWeight(string name, string display)
                : base(name, display)
            {
                // There is no capture group, so the whole match is the number. The lookahead
                // requires a space and "NT" right after it. "00.55 NT" gives "00.55", while
                // "002.22 COMP" and "ADAM GC (COBA)" give no match.
                _pattern = @"[-+]? *\d+(?:[.,]\d+)?(?= NT)";
                _comParameters = new ComParameters(4800, 8, StopBits.One, Parity.None, 10);
                _testStrings = new[,]
                           {
                               { "ADAM GC (COBA)", string.Empty, string.Empty },
                               { "002.22 COMP", string.Empty, string.Empty },
                               { "0.55 NT", string.Empty, string.Empty },
                               { "00.55 NT", string.Empty, string.Empty },
                               { "00.55 NT", "0000.55", "00000.55" },
                               { "00.55 NT", "75", "00075" }
                           };
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override string Command
            {
                get { return "\r"; }
            }
        }

        /// <summary>
        /// The pattern, COM settings and command are identical to AdamGcWeight. The two profiles
        /// differ only in their name, label and test table.
        /// </summary>
        private class AdamGcPcs : Device
        {
            private readonly string _pattern;
            private readonly ComParameters _comParameters;
            private readonly string[,] _testStrings;
            public AdamGcPcs(string name, string display)
                : base(name, display)
            {
                _pattern = @"[-+]? *\d+(?:[.,]\d+)?(?= NT)";
                _comParameters = new ComParameters(4800, 8, StopBits.One, Parity.None, 10);
                _testStrings = new[,]
                           {
                               { "00.55 NT", "0.55", "0.55" }
                           };
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "\r"; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }
        }

        /// <summary>
        /// This profile overrides only the test table, command and message, and keeps the base
        /// pattern and COM settings.
        /// </summary>
        private class AdamHcb : Device
        {
            private readonly string[,] _testStrings;
            public AdamHcb(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { "ADAM", "5.1156", "5.1156" },
                                   { "AF M :1468.69   #+\r\nF+D: 0000.07", "1468.76", "1468.76" }
                               };
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override string Command
            {
                get { return "\r"; }
            }

            public override string Message
            {
                // A plain-language sentence, unlike the other overridden message "TA".
                get { return "Press PRINT on the balance to send the weight."; }
            }
        }

        /// <summary>
        /// Besides DENVER_INSTRUMENT, this class also backs SARTORIUS and SARTORIUS_ENTRIS.
        /// </summary>
        private class DenverInstrument : Device
        {
            private readonly ComParameters _comParameters;
            public DenverInstrument(string name, string display)
                : base(name, display)
            {
                // The first argument is 1200, the lowest among the profiles. Parity.Odd is used,
                // and Handshake.RequestToSend enables RTS/CTS hardware flow control.
                _comParameters = new ComParameters(1200, 7, StopBits.One, Parity.Odd, 10, Handshake.RequestToSend);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "P\r\n"; }
            }
        }

        /// <summary>
        /// KernDe keeps the base pattern. In "WT+  -548.72 g" the plus cannot start a match because
        /// spaces and then a minus follow it. The match therefore starts at the minus and is
        /// "-548.72", accepted because " g" follows.
        /// </summary>
        private class KernDe : Device
        {
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public KernDe(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { "WT+  -548.72 g", "-0548.72", "-00548.720" },
                                   { "   22150.50 g", "22150.50", "000022150.500" }
                               };
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10);
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // As a verbatim string this is exactly three characters, T, A and a backslash,
                // with no carriage return or line feed.
                get { return @"TA\"; }
            }
        }

        /// <summary>
        /// The overridden ComParameters carry the same values as the base defaults, so in effect
        /// only the command differs from GENERIC.
        /// </summary>
        private class KernDms : Device
        {
            private readonly ComParameters _comParameters;
            public KernDms(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return @"TA\"; }
            }
        }

        /// <summary>
        /// With the base pattern, "WT+    1157.99 g kg" matches from the plus sign. The result is
        /// "+    1157.99", with the sign and spaces included.
        /// </summary>
        private class KernKfb : Device
        {
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public KernKfb(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { "WT+    1157.99 g kg", "1157.99", "0001157.990" },
                                   { "WT+    1157.99 g kg", "1157.99", "0001157.990" }
                               };
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10);
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return @"SI\"; }
            }
        }

        /// <summary>
        /// The COM values equal the base defaults, so this profile differs from GENERIC only in its
        /// single carriage-return command.
        /// </summary>
        private class Mars : Device
        {
            private readonly ComParameters _comParameters;
            public Mars(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "\r"; }
            }
        }

        /// <summary>
        /// Handshake.XOnXOff selects software flow control. The pattern is the base one, so
        /// "MT-SICS 242 g" matches " 242", including the space before the digits.
        /// </summary>
        private class MtSics : Device
        {
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public MtSics(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { "MT-SICS 242 g", "242", "0000242" },
                                   { "MT-SICS -242 g", "-242", "-242" }
                               };
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10, Handshake.XOnXOff);
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // Because the string is verbatim, the backslashes and "\x0A" stay as literal
                // characters rather than becoming escapes, giving eight characters in all. RadWag
                // and SartoriusSics use the same string.
                get { return @"S\S~\x0A"; }
            }
        }

        private class Nci : Device
        {
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public Nci(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { "1:  + 000000.0 lb", "0.0", "000000.0" },
                                   { "1:  º  00000.00 lb", "0.00", "00000.00" }
                               };
                // The fifth argument is 3 here, the lowest among the profiles. Handshake.None is
                // passed explicitly.
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 3, Handshake.None);
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // Unlike the verbatim commands, this is an ordinary string, so \x0d becomes one
                // carriage return after the P. Hex digits appended right after it would be read as
                // part of the escape.
                get { return "P\x0d"; }
            }
        }

        /// <summary>
        /// This profile overrides only the command and inherits every base setting.
        /// </summary>
        private class Ohaus : Device
        {
            public Ohaus(string name, string display)
                : base(name, display)
            {
            }

            public override string Command
            {
                // "PI" is sent with no carriage return or line feed.
                get { return "PI"; }
            }
        }

        private class OhausSpu : Device
        {
            private readonly ComParameters _comParameters;
            public OhausSpu(string name, string display)
                : base(name, display)
            {
                // 2400 with second argument 7 and Parity.None. Only the COM settings differ from
                // Ohaus, which shares the "PI" command.
                _comParameters = new ComParameters(2400, 7, StopBits.One, Parity.None, 10);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "PI"; }
            }
        }

        private class Precisa : Device
        {
            private readonly ComParameters _comParameters;
            public Precisa(string name, string display)
                : base(name, display)
            {
                // The second argument is 7 with Parity.Even, and the command is the same "P\r\n"
                // used by AcculabAl, DenverInstrument and SartoriusSbi.
                _comParameters = new ComParameters(9600, 7, StopBits.One, Parity.Even, 10);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "P\r\n"; }
            }
        }

        /// <summary>
        /// RadWag keeps the base pattern. In "ÿ  S d  0.0729 g       I" the match starts at the
        /// spaces before the digits and is "  0.0729", accepted because " g" follows.
        /// </summary>
        private class RadWag : Device
        {
            private readonly string[,] _testStrings;
            private readonly ComParameters _comParameters;
            public RadWag(string name, string display)
                : base(name, display)
            {
                _testStrings = new[,]
                               {
                                   { @"ÿ  S    0.000 g         I", "0.000", "0000000.000" },
                                   { @"ÿ  S d  0.0729 g       I", "0.0729", "00000000.0729" }
                               };
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 10, Handshake.None);
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return @"S\S~\x0A"; }
            }
        }

        /// <summary>
        /// The settings match DenverInstrument in stop bits, parity, fifth argument, RTS/CTS
        /// handshake and command. Only the first two arguments differ, 9600 and 8 instead of 1200
        /// and 7.
        /// </summary>
        private class SartoriusSbi : Device
        {
            private readonly ComParameters _comParameters;
            public SartoriusSbi(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.Odd, 10, Handshake.RequestToSend);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return "P\r\n"; }
            }
        }

        /// <summary>
        /// The ComParameters equal SartoriusSbi's. The command is the same verbatim string used by
        /// MtSics and RadWag, not "P\r\n".
        /// </summary>
        private class SartoriusSics : Device
        {
            private readonly ComParameters _comParameters;
            public SartoriusSics(string name, string display)
                : base(name, display)
            {
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.Odd, 10, Handshake.RequestToSend);
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                get { return @"S\S~\x0A"; }
            }
        }

        private class SmaScp : Device
        {
            private readonly string _pattern;
            private readonly ComParameters _comParameters;
            private readonly string[,] _testStrings;
            public SmaScp(string name, string display)
                : base(name, display)
            {
                // The leading "s*" matches literal lowercase s characters, not whitespace. The
                // greedy ".*" then takes everything it can, so the match runs from the start of
                // the line to the end of the last decimal number. The decimal part is mandatory,
                // so "Net 42 g" gives no match, while "Net 42.80 g" matches "Net 42.80". There is
                // no capture group.
                _pattern = @"s*.* *\d+(?:[.,]\d+)";
                // The fifth argument is 13, as in AdamCpwPlus, and Handshake.None is passed
                // explicitly.
                _comParameters = new ComParameters(9600, 8, StopBits.One, Parity.None, 13, Handshake.None);
                _testStrings = new[,]
                               {
                                   { "Kes Biasa gram gr", "42.80", "42.80" },
                                   { "Sekarang berat gram", "42.80", "32.80" }
                               };
            }

            public override string Pattern
            {
                get { return _pattern; }
            }

            public override ComParameters ComParameters
            {
                get { return _comParameters; }
            }

            public override string Command
            {
                // A verbatim string of three characters, S, P and a backslash.
                get { return @"SP\"; }
            }

            public override string[,] TestStrings
            {
                get { return _testStrings; }
            }
        }
    }
}
