using TORLANOR.CyraNia.Packets;

namespace CyraNia.Export
{
    /// <summary>
    /// The configuration whose property names key the saved-readings data read back from a report.
    /// </summary>
    internal static class AppConfigFile
    {
        internal static SAFTconfigPacket Config { get; } = new SAFTconfigPacket();
    }
}
