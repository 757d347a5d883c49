using System;
using System.IO;
using System.Threading.Tasks;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace DraroNex
{
	/// <summary>
	/// FileOutputAddInfo class. Derived from FileOutput.
	/// </summary>
	public class FileOutputAddInfo : FileOutput
	{
		/// <summary>
		/// User choice. If true, some additional information before a line is added.
		/// </summary>
		protected internal bool AddInfo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// User choice. If true, add line number to the result file.
		/// </summary>
		protected internal bool AddLineNo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// User input. A comment text to add.
		/// </summary>
		protected internal string Comment { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		/// <summary>
		/// Line number (after filter)
		/// </summary>
		protected BigInteger LineNumber;

		internal FileOutputAddInfo(Stream stream) : base(stream)
		{
			LineNumber = 0;
		}

		/// <summary>
		/// Outputs the line asynchronously.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns>Task.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override async Task OutputAsync(Line line)
		{
			// Counted before the branch, so every line passed in is numbered, with or without
			// AddInfo. The first line is 1. BigInteger cannot overflow here. FileOutputMax
			// compares against this count.
			LineNumber++;
			if (AddInfo)
			{
				// The additional info columns come before the date-time columns.
				await this.WriteAsync($@"{Utility.GetAdditionalInfo(LineNumber, AddLineNo, ValueSeparator, Comment)}{Utility.GetDateTimeCsv(line.DateTime, DateFormat, TimeFormat, Dtfi, ValueSeparator)}{line.Data}{Environment.NewLine}").ConfigureAwait(false);
			}
			else
			{
				// Without AddInfo the line matches the base format, so no line number or comment
				// is written even when AddLineNo is set.
				await base.OutputAsync(line).ConfigureAwait(false);
			}
		}
	}
}
