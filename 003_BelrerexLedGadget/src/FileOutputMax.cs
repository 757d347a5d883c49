using System;
using System.Numerics;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace DraroNex
{
	/// <summary>
	/// FileOutputMax class. Derived from FileOutputCombine.
	/// </summary>
	public class FileOutputMax : FileOutputCombine
	{
		/// <summary>
		/// The max lines.
		/// </summary>
		protected internal BigInteger MaxLines;

		internal FileOutputMax(System.IO.Stream stream) : base(stream)
		{
			MaxLines = 0;
		}

		/// <summary>
		/// Outputs the line asynchronously.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns>Task.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override async Task OutputAsync(Line line)
		{
			// The line is written before the check, so the line that reaches MaxLines is still
			// output.
			await base.OutputAsync(line).ConfigureAwait(false);
			// With MaxLines = 0 this never matches, because LineNumber is at least 1. Cts must be
			// set before the limit is hit.
			if (LineNumber == MaxLines)
			{
				Cts.Cancel();
			}
		}
	}
}
