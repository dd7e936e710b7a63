// Stand-in for GemBox.Spreadsheet's SpreadsheetInfo (an outside library no registry serves): it keeps the
// licence key the program sets at start-up, and nothing depends on it.
namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Library-wide settings.
    /// </summary>
    public static class SpreadsheetInfo
    {
        private static string licenseKey;

        /// <summary>
        /// Keeps the licence key. The stand-in writes the same files with or without one.
        /// </summary>
        public static void SetLicense(string serialKey)
        {
            licenseKey = serialKey;
        }
    }
}
