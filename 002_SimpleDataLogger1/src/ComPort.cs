/*
 * Wraps a serial port as a display label plus a port name. Entries order "COMn" labels by their
 * number and count as equal when their port names match, so lists of ports can be sorted, searched
 * and checked against the ports that are available.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace SimpleDataLogger1 {

  [Guid( "91CDD19F-B2A7-41E8-89C6-682AC1E58952" )]
  public class ComPort : IComparable {

    public string Display { get; }
    public string Port { get; }

    public ComPort( string display, string port ) {
      Display = display;
      Port = port;
    }

    /// <summary>
    /// A label starting with "COM" compares by the number after that prefix, so "COM3" sorts before
    /// "COM10". An unparsable suffix or a non-ComPort argument ends up in the catch and falls back
    /// to an ordinal comparison of Port.
    /// </summary>
    public int CompareTo( object obj ) {
      ComPort comPort = obj as ComPort;

      try {
        if( Display.IndexOf( "COM", StringComparison.Ordinal ) == 0 ) {
          int comA = int.Parse( Display.Substring( 3, Display.Length - 3 ) );
          int comB = int.Parse(
            comPort.Display.Substring( 3, comPort.Display.Length - 3 ) );

          if( comA < comB ) {
            return -1;
          }

          if( comA == comB ) {
            return 0;
          }

          return 1;
        }
      } catch {
        // ignore
      }

      return string.CompareOrdinal( Port, comPort?.Port );
    }

    /// <summary>
    /// Validates if the read port is among currently available ports.
    /// </summary>
    public static bool IsValid( string port, BindingList<ComPort> list ) {
      return list.Any( comPort => comPort.Port.Equals( port ) );
    }

    /// <summary>
    /// Display is ignored here, which keeps equality consistent with GetHashCode.
    /// </summary>
    public override bool Equals( object obj ) {
      ComPort comPort = obj as ComPort;
      return comPort != null &&
             Port == comPort.Port;
    }

    public override int GetHashCode() {
      // ReSharper disable once NonReadonlyMemberInGetHashCode
      return unchecked( 823604163 * -1521134295 ) + EqualityComparer<string>.Default.GetHashCode( Port );
    }

  }
}
