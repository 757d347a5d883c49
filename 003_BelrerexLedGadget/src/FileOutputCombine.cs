using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DraroNex
{
	/// <summary>
	/// FileOutputCombine class. Derived from FileOutputAddInfo.
	/// </summary>
	public class FileOutputCombine : FileOutputAddInfo
	{
		/// <summary>
		/// User choice. Combine lines in the result file to a given amount of lines.
		/// </summary>
		protected internal int CombineLines { [MethodImpl(MethodImplOptions.NoInlining)] private get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

		internal FileOutputCombine(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// Line counter for combining lines.
		/// </summary>
		int LineCount;

		/// <summary>
		/// Additional DateTime.
		/// </summary>
		DateTime AdditionalDateTime;

		/// <summary>
		/// Additional data.
		/// </summary>
		string AdditionalData;

		/// <summary>
		/// Outputs the line asynchronously.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns>Task.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override async Task OutputAsync(Line line)
		{
			LineCount++;
			if (LineCount == 1)
			{
				AdditionalDateTime = line.DateTime;
			}
			// With CombineLines = 1, every line is written at once. With 0 or less, this equality
			// is never met.
			if (LineCount == CombineLines)
			{
				// The base class numbers this as a single line, so LineNumber counts combined
				// lines, not input lines.
				await base.OutputAsync(new Line(AdditionalDateTime, $@"{AdditionalData}{line.Data}", true)).ConfigureAwait(false);
				LineCount = 0;
				AdditionalData = "";
			}
			else
			{
				// The resource string gets the data as argument 0 and the separator as argument 1.
				AdditionalData = $@"{AdditionalData}{string.Format(Strings.Instance.ValueSeparatorCaption, line.Data, ValueSeparator)}";
			}
		}
	}
}
