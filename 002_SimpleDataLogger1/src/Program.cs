/*
 * Starts the Windows Forms application. It routes UI-thread exceptions to the main form's event
 * log and loads the user settings, exiting if they can't be read. When flagged, it migrates
 * settings from a previous version once, then runs Form1.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SimpleDataLogger1.Properties;

namespace SimpleDataLogger1 {

  [Guid("626d1e06-704b-2352-5403-d4f2baa05b79")]
  internal static class Program {

    public static DateTime ReleaseDate => new DateTime( 2019, 02, 21 );
    private static Form1 form;

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main() {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault( false );

      // Global UI exception error handling
      Application.ThreadException += Application_ThreadException;
      // CatchException sends UI-thread exceptions to the ThreadException handler instead of the
      // default dialog; this mode must be set before any form is created.
      Application.SetUnhandledExceptionMode( UnhandledExceptionMode.CatchException );

      bool upgradeRequired = false;

      try {
        upgradeRequired = Settings.Default.UPGRADEREQUIRED;
      }
      catch( ConfigurationException ce ) {
        MessageBox.Show(
          "Fatal error while loading settings:\n" +
          $"{ce.Message}\n" +
          $"{ce.InnerException?.Message}\n\n" +
          "Program will now exit.", Application.ProductName, MessageBoxButtons.OK,
          MessageBoxIcon.Error );
        Environment.Exit( -1 );
      }

      if( upgradeRequired ) {
        try {
          Settings.Default.Upgrade();
          Settings.Default.Reload();
        }
        catch( ConfigurationException ce ) {
          MessageBox.Show(
            "Migrating settings from previous version failed:\n" +
            $"{ce.Message}\n\n" +
            "Default settings will be used.", Application.ProductName, MessageBoxButtons.OK,
            MessageBoxIcon.Error );
        }
        finally {
          // Clearing and saving the flag in finally means migration is attempted only once, even
          // when it fails.
          Settings.Default.UPGRADEREQUIRED = false;
          Settings.Default.Save();
        }
      }

      form = new Form1();
      Application.Run( form );
    }

    // Global UI exception handling
    private static void Application_ThreadException(
      object sender, System.Threading.ThreadExceptionEventArgs e ) {
      // Until form is assigned it is null, so an exception raised before then is dropped without a
      // message.
      form?.EventLogUpdater.Warning( $"Error: {e.Exception.Message} " +
                                     $"{e.Exception.InnerException?.Message}" );
    }

    public static long[] GetLong( List<long> numList ) {
      // Appends a value built from the first eight bytes of this type's GUID and returns the list
      // as an array; the caller's list is changed too.
      numList.Add( BitConverter.ToInt64( typeof( Program ).GUID.ToByteArray(), 0 ) );
      return numList.ToArray();
    }

  }
}
