/*
 * Turns the polling settings into a short text label for data binding and signals listeners when
 * it should be re-read. Name is computed from the settings on every get. Refresh therefore only
 * raises PropertyChanged for Name when a polling setting changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SimpleDataLogger1
{
    public class TimerBindingDataSource : INotifyPropertyChanged
    {

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Properties.Settings.Default.POLLINGENABLED)
                {
                    if (Properties.Settings.Default.POLLINGUSETIMER)
                    {
                        // Timer mode takes priority over the delay, so POLLINGDELAY is ignored
                        // here. For example, POLLINGTIMER 5 gives "Each 5 Second(s)".
                        return $"Each {Properties.Settings.Default.POLLINGTIMER} Second(s)";
                    }
                    else
                    {
                        // A zero delay gets its own wording. Any other value, such as 250, gives
                        // "250 ms Delay".
                        if (Properties.Settings.Default.POLLINGDELAY ==0)
                        {
                            return "Fast as Possible";
                        }
                        else
                        {
                            return $"{Properties.Settings.Default.POLLINGDELAY} ms Delay";
                        }
                    }
                }
                else
                {
                    return "Polling Disabled";
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh(object sender, EventArgs e)
        {

            // No notification is raised for an event that is not a PropertyChangedEventArgs, or
            // for one that names another setting. In both cases the null or unlisted name fails
            // Contains.
            if (new string[] {
                "POLLINGENABLED",
                "POLLINGTIMER",
                "POLLINGDELAY",
                "POLLINGUSETIMER"
            }
            .Contains((e as PropertyChangedEventArgs)?.PropertyName))
            {
                NotifyPropertyChanged(nameof(Name));
            }

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimerBindingDataSource()
        {
        }



        public event PropertyChangedEventHandler PropertyChanged;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NotifyPropertyChanged(string info = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

    }

}
