/*
 * Chooses and builds the loop that will run a session, copying the caller's settings onto it as
 * object-initializer properties. Value filtering takes precedence over bounds checking, and a
 * plain Loop is returned when neither is requested.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;

namespace DraroNex
{
	public static class LoopFactory
	{
		/// <summary>
		/// The last five parameters are optional; with their defaults (checkOutOfBounds false,
		/// lessThan decimal.MinValue, greaterThan decimal.MaxValue, filterValues false, keep 1) the
		/// call yields a plain Loop.
		/// </summary>
		public static Loop CreateLoop(
			IInput input, 
			IOutput output, 
			CancellationTokenSource cts, 
			Regex rx, 
			bool pollingEnabled, 
			bool pollingUseTimer, 
			int pollingDelay, 
			byte[] command, 
			bool removeCharacters, 
			char[] charsToRemove, 
			bool formatData, 
			bool useComma, 
			bool eventLogEnabled, 
			State state, 
			IProgress<ProgressReport> progress, 
			bool ignoreEmptyLines, 
			bool checkOutOfBounds = false, 
			decimal lessThan = Decimal.MinValue, 
			decimal greaterThan = Decimal.MaxValue, 
			bool filterValues = false, 
			int keep = 1)
		{
			// Tested first, so filterValues true selects FilterLoop even when checkOutOfBounds is
			// also true; that flag is then passed in as CheckOutOfBounds.
			if (filterValues)
			{
				return new FilterLoop {
					Input = input, 
					Output = output, 
					Cts = cts, 
					Rx = rx, 
					PollingEnabled = pollingEnabled, 
					PollingUseTimer = pollingUseTimer, 
					PollingDelay = pollingDelay, 
					Command = command, 
					RemoveCharacters = removeCharacters, 
					CharsToRemove = charsToRemove, 
					FormatData = formatData, 
					UseComma = useComma, 
					EventLogEnabled = eventLogEnabled, 
					State = state, 
					Progress = progress, 
					IgnoreEmptyLines = ignoreEmptyLines,
					CheckOutOfBounds = checkOutOfBounds,
					LessThan = lessThan,
					GreaterThan = greaterThan,
					Keep = keep
				};
			}
			if (checkOutOfBounds)
			{
				// Unlike FilterLoop, CheckLoop is given no CheckOutOfBounds or Keep value, only
				// the two bounds.
				return new CheckLoop
				{
					Input = input,
					Output = output,
					Cts = cts,
					Rx = rx,
					PollingEnabled = pollingEnabled,
					PollingUseTimer = pollingUseTimer,
					PollingDelay = pollingDelay,
					Command = command,
					RemoveCharacters = removeCharacters,
					CharsToRemove = charsToRemove,
					FormatData = formatData,
					UseComma = useComma,
					EventLogEnabled = eventLogEnabled,
					State = state,
					Progress = progress,
					IgnoreEmptyLines = ignoreEmptyLines,
					LessThan = lessThan,
					GreaterThan = greaterThan
				};
			}
			// Reached only with both flags false, so lessThan, greaterThan and keep are not used.
			return new Loop {
				Input = input, 
				Output = output, 
				Cts = cts, 
				Rx = rx, 
				PollingEnabled = pollingEnabled, 
				PollingUseTimer = pollingUseTimer, 
				PollingDelay = pollingDelay, 
				Command = command, 
				RemoveCharacters = removeCharacters, 
				CharsToRemove = charsToRemove, 
				FormatData = formatData, 
				UseComma = useComma, 
				EventLogEnabled = eventLogEnabled, 
				State = state, 
				Progress = progress, 
				IgnoreEmptyLines = ignoreEmptyLines
			};
		}
	}
}
