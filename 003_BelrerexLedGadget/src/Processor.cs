/*
 * Strips a set of characters from a string.
 */
using System;
using System.IO.Ports;

namespace DraroNex
{
    public static class Processor
    {

        public static string RemoveCharacters(string originalString, char[] charsToRemove)
        {
            string newString = originalString;
            // Each character is removed in turn, wherever it occurs. An empty array returns the
            // input as it is.
            foreach (var c in charsToRemove)
            {
                newString = newString.Replace(c.ToString(), string.Empty);
            }
            return newString;
        }
    }
}
