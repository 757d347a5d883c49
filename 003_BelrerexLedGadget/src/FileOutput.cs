using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DraroNex
{
	/// <summary>
	/// FileOutput class. Base of all file output classes.
	/// </summary>
	public class FileOutput : StreamWriter, IOutput
	{
		/// <summary>
		/// Cancellation token.
		/// </summary>
		protected internal CancellationTokenSource Cts;

		/// <summary>
		/// StreamWriter takes ownership of the stream, so disposing this output also closes the
		/// stream.
		/// </summary>
		internal FileOutput(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// The separator character to separate values.
		/// </summary>
		protected internal char ValueSeparator { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// Date format.
		/// </summary>
		protected internal string DateFormat { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// Time format.
		/// </summary>
		protected internal string TimeFormat { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// Date-Time format.
		/// </summary>
		protected internal DateTimeFormatInfo Dtfi { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// Outputs the line asynchronously.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns>Task.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual async Task OutputAsync(Line line)
		{
			// Date-time columns, data and the writer's NewLine go out in one write call, so the
			// parts of a line are never interleaved with another write. ConfigureAwait(false) lets
			// the continuation run off the caller's context.
			await this.WriteAsync($@"{Utility.GetDateTimeCsv(line.DateTime, DateFormat, TimeFormat, Dtfi, ValueSeparator)}{line.Data}{NewLine}").ConfigureAwait(false);
		}
	}
}
