namespace SettingsBootstrap
{
    /// <summary>
    /// Runs before the settings are first read; there is nothing to prepare.
    /// </summary>
    internal static class Placeholder
    {
        internal static void NoOperation()
        {
        }
    }
}
