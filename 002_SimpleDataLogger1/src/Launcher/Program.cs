/*
 * Entry point of the program. It routes UI-thread exceptions to a handler that logs them, reads
 * the settings and exits when the configuration is corrupt, and upgrades the settings once when
 * the upgrade flag is set. It then runs the main form until it closes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SettingsBootstrap;
using SimpleDataLogger1;
using SimpleDataLogger1.Properties;
namespace Launcher
{
    
    [Guid("626d1e06-704b-2352-5403-d4f2baa05b79")]
    internal static class Program
    {
        
        private static Form1 mainForm;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public static DateTime GetBuildDate()
        {
            return DateTime.Parse("2020-09-22");
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // With CatchException, unhandled UI-thread exceptions go to OnThreadException instead
            // of ending the program. This mode must be set before any control is created.
            Application.ThreadException += OnThreadException;
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Placeholder.NoOperation();
            bool upgradeRequired = false;
            try
            {
                // This first read of the settings is where a corrupt user configuration throws
                // ConfigurationException.
                upgradeRequired = Settings.Default.UPGRADEREQUIRED;
            }
            catch (ConfigurationException ex)
            {
                MessageBox.Show(Resources2.Decoder.GetString(16292) + ex.Message + Resources2.Decoder.GetString(16368) + ex.InnerException?.Message + Resources2.Decoder.GetString(16374), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(-1);
            }
            if (upgradeRequired)
            {
                try
                {
                    // Upgrade brings in values from the earlier settings, and Reload refreshes the
                    // in-memory copy.
                    Settings.Default.Upgrade();
                    Settings.Default.Reload();
                }
                catch (ConfigurationException ex)
                {
                    MessageBox.Show("Upgrading the application settings failed: " + ex.Message + Resources2.Decoder.GetString(16528), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    // The flag is cleared and saved even when the upgrade fails, so the upgrade is
                    // tried only once.
                    Settings.Default.UPGRADEREQUIRED = false;
                    Settings.Default.Save();
                }
            }
            mainForm = new Form1();
            Application.Run(mainForm);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnThreadException(object sender, ThreadExceptionEventArgs args)
        {
            // Before the form exists, mainForm is null and the exception is not logged.
            mainForm?.eventLogUpdater.Warning("Unexpected exception occurred: " + args.Exception.Message + ": " + args.Exception.InnerException?.Message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long[] AppendGuidTicks(List<long> values)
        {
            // Eight bytes of the type's Guid become an Int64 that is added to the caller's list,
            // and the method returns a new array holding all the values.
            values.Add(BitConverter.ToInt64(typeof(Program).GUID.ToByteArray(), 0));
            return values.ToArray();
        }
    }
}
