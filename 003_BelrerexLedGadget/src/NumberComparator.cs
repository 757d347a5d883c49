/*
 * Reports whether a number string parses to a value outside the inclusive range from lower to
 * upper, turning a decimal comma into a dot first when usesComma is set.
 */
using System;
using System.Globalization;

namespace DraroNex
{
    public static class NumberComparator
    {
        public static bool IsOutOfBounds(string numberString, bool usesComma, decimal lower, decimal upper)
        {
            if (usesComma)
            {
                numberString = numberString.Replace(',', '.');
            }
            // A string that fails to parse falls through to false, the same as an in-range value.
            // Without usesComma, "1,000" still parses as 1000, because NumberStyles.Number accepts
            // thousands separators.
            if (decimal.TryParse(numberString, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal decimalValue))
            {
                if (decimalValue < lower || decimalValue > upper)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
