/*
 * Builds a one-line device label from application settings and tells data-bound listeners when to
 * re-read it. Name stores nothing and reads the settings on every get. Refresh therefore only has
 * to raise PropertyChanged for Name when a relevant setting changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SimpleDataLogger1 {
    [Guid("48D6AD6F-DC67-4268-8C35-24C42EB2810C")]
    public class DeviceBindingDataSource : INotifyPropertyChanged {
        public string Name {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // If this check fails, the label falls through to "No Device". A serial setup with
                // an empty COMPORT falls through the same way.
                if (DraroNex.Device.Valid(Properties.Settings.Default.DEVICE)) {
                    if (Properties.Settings.Default.USECOM) {
                        if(!string.IsNullOrEmpty(Properties.Settings.Default.COMPORT)) {
                            // Example: a valid device with COMPORT "COM3" gives the device's
                            // Display text followed by " : COM3".
                            return DraroNex.Device.ByName(Properties.Settings.Default.DEVICE).Display
                                + " : "
                                + Properties.Settings.Default.COMPORT;
                        }
                    } else {
                        return DraroNex.Device.ByName(Properties.Settings.Default.DEVICE).Display
                            + " : "
                            + Properties.Settings.Default.IPADDRESS
                            + " : "
                            + Properties.Settings.Default.IPPORT;
                    }

                }
                return "No Device";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh(object sender, EventArgs e) {

            // An event that is not a PropertyChangedEventArgs yields a null name, and Contains
            // rejects it. A name outside these five settings is also rejected, so nothing is
            // raised.
            if(new string[] {
                "DEVICE",
                "IPADDRESS",
                "IPPORT",
                "USECOM",
                "COMPORT"
            }
            .Contains((e as PropertyChangedEventArgs)?.PropertyName)) {
                NotifyPropertyChanged(nameof(Name));
            }
           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeviceBindingDataSource() {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NotifyPropertyChanged(string info = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

    }

}
