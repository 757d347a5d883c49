using System;
using System.Text;
using System.Windows.Forms;
using SimpleDataLogger1.Properties;

namespace SimpleDataLogger1
{
    /// <summary>
    /// Sets the polling command to the default command of its device.
    /// </summary>
    public class SetDefaultCommandButton : Button
    {
        public string Device { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Stores the device command as bytes in the ENCODING setting; an unknown encoding name
            // makes GetEncoding throw here.
            Settings.Default.COMMAND = Encoding.GetEncoding(Settings.Default.ENCODING).GetBytes(DraroNex.Device.ByName(Device).Command);
        }
    }
}
