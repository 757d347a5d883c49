/*
 * Turns a captured number string into a decimal and writes it back out in a culture that uses a
 * dot or a comma as the decimal separator.
 */
using System;
using System.Globalization;
using System.Text;

namespace DraroNex
{
    public static class NumberFormatter
    {
        public static string Format(string capturedString, bool useComma, NumberStyles numberStyles)
        {
            if (string.IsNullOrEmpty(capturedString))
            {
                return "";
            }

            // Every whitespace character is dropped before parsing, so "1 234,5" becomes "1234,5".
            var capturedStringSB = new StringBuilder(capturedString.Length);
            foreach (var c in capturedString)
            {
                if (!char.IsWhiteSpace(c))
                {
                    capturedStringSB.Append(c);
                }
            }
            // Commas become dots and the string is parsed with the invariant culture, so "1234,5"
            // parses as 1234.5. If parsing fails, the original input is returned unchanged,
            // whitespace included.
            if (!decimal.TryParse(capturedStringSB.ToString().Replace(',', '.'), numberStyles, CultureInfo.InvariantCulture, out var decimalValue))
            {
                return capturedString;
            }
            if (!useComma)
            {
                // With en-GB the value 1234.5 prints as "1234.5", and with de-DE below it prints
                // as "1234,5".
                return decimalValue.ToString(CultureInfo.GetCultureInfo("en-GB"));
            }
            return decimalValue.ToString(CultureInfo.GetCultureInfo("de-DE"));
        }
    }
}
