/*
 * Declares a disposable contract for connecting, reading lines, sending byte commands and
 * reporting status.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex
{
	public interface IInput : IDisposable
	{
		Encoding Encoding { get; }

		int Terminator { get; }

		CancellationToken CtsToken { get; }

		bool Connected { get; }


		int WriteTimeout { get; set; }

		int ReadTimeout { get; set; }


		Task<Line> ReadLineAsync();

		string Connect();

		void Close();

		string StatusMessage();

		/// <summary>
		/// The void return and single object parameter match the System.Threading.TimerCallback
		/// delegate shape.
		/// </summary>
		void CommandTimerTickAsync(object state);

		Task SendCommandAsync(byte[] command);
	}
}
