namespace DraroNex
{
    /// <summary>
    /// Texts of the library.
    /// </summary>
    public class Strings
    {
        public static readonly Strings Instance = new Strings();

        /// <summary>
        /// A value followed by the value separator.
        /// </summary>
        public string ValueSeparatorCaption => "{0}{1}";
    }
}
