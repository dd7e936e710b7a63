/*
 * Lists the packet type codes used by the packet classes. Each is a value no larger than 0xFF. The
 * aliases at the end reuse existing codes rather than adding new ones.
 */
namespace TORLANOR.CyraNia.Packets
{
    public enum CyraNiaPacketTypes
    {
        Unknown = 0,
        OriginalRequestInformation = 0x1,
        ConfigurationDeviceReport = 0x2,
        UserItemReport = 3,
        ExtendedUserItemReport = 4,
        ItemPacket = 5,
        ExtendedItemPacket = 6,
        SavedItemReport = 7,
        ExtendedSavedItemReport = 8,
        HeaderInformationReport = 9,
        ImageInformationReport = 0xa,
        SetSerialNumberReport = 11,
        SignalPCCommunicating = 12,
        ClearSavedReadings = 13,
        LargeConfigurationPacket = 15,
        LargeItemPacket = 0x10,
        LargeSavedItemPacket = 0x11,
        RemedialsPacket = 0x13,

        V2SavedReadingsPacket = 0x14,
        V2InstrumentCore = 0x15,
        V2Checklist = 0x16,
        V2AdditionalItems = 0x17,
        V2RequestInformation = 0x18,
        V2SetNumberChecklists = 0x19,

        V3SavedReadingsPacket = 0x1A,  

        DownloadImage = 0xFE,
        GetAllInformation = 0xff,

        /// <summary>
        /// The names the program requests under, each the packet whose reply it awaits.
        /// </summary>
        Request_Channel_RAM_Area = ConfigurationDeviceReport,
        /// <summary>
        /// Aliases share values with other members, so ToString or Enum.GetName on such a value may
        /// return any name that shares it. A switch also cannot have case labels for both an alias
        /// and its target.
        /// </summary>
        SAFTconfigType = ConfigurationDeviceReport,
        Request_Image_Report = ImageInformationReport,
        Request_Instrument_Core_Config = V2InstrumentCore,
        Request_Checklist = V2Checklist,
        Request_Part_Of_128K_Of_Ram = GetAllInformation
    }
}
