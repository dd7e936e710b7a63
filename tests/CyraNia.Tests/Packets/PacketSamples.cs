/*
 * Supplies a recording IHIDPort and filled sample packets for the packet tests. RecordingPort
 * plays the instrument side: it logs writes and pushes received reports to subscribers.
 * PacketSamples builds one filled instance of each packet class. Reports turns every sample into a
 * row of report id, bytes sized by Sized to that report's length, and expected class;
 * CyraNiaPortTests feeds these rows through the port. The sample values cover the cases the
 * decoding tests check: null and unused slots, marker readings, an item index above 100, a reading
 * with no time, and an item number larger than a byte.
 */
using System;
using System.Collections.Generic;
using TORLANOR.CyraNia.Packets;
using C = TORLANOR.CyraNia.Packets.SAFTconfigPacket;

namespace CyraNia.Tests.Packets
{
    /// <summary>
    /// A port that records each report written to it and feeds reports in, as the instrument would.
    /// </summary>
    internal sealed class RecordingPort : IHIDPort
    {
        /// <summary>
        /// Every write is kept in order, keyed by report id, so tests can check both the report and
        /// the payload.
        /// </summary>
        public readonly List<KeyValuePair<uint, byte[]>> Written = new List<KeyValuePair<uint, byte[]>>();

        /// <summary>
        /// Raised only by Feed, and synchronously, so the port's handlers have run by the time Feed
        /// returns.
        /// </summary>
        public event EventHandler<DataEventArgs<GenericPacketAsBytes>> ReceivedPacket;

        /// <summary>
        /// Settable so a test can pick the protocol the port sees; it is 0 unless set.
        /// </summary>
        public short ProtocolVersion { get; set; }

        public string FriendlyName => "test";

        public bool IsOpen => true;

        public uint ProductID => 0xA07A;

        public string SerialNumber => "000000001";

        public uint VendorID => 0x0483;

        /// <summary>
        /// Wraps the id and bytes in a GenericPacketAsBytes as a received report and raises it.
        /// With no subscriber it does nothing.
        /// </summary>
        public void Feed(byte reportId, byte[] report) =>
            ReceivedPacket?.Invoke(this, new DataEventArgs<GenericPacketAsBytes>(new GenericPacketAsBytes(reportId, report)));

        public int WriteReport(uint reportId, byte[] payload)
        {
            Written.Add(new KeyValuePair<uint, byte[]>(reportId, payload));
            // Reports the whole payload as written, so every write counts as successful.
            return payload.Length;
        }

        /// <summary>
        /// There is nothing to release, because no device is held.
        /// </summary>
        public void CloseDevice()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One filled packet of each class, and its report as the instrument sends it.
    /// </summary>
    internal static class PacketSamples
    {
        /// <summary>
        /// One time shared by the samples, so decoded times can be compared with it directly.
        /// </summary>
        public static readonly DateTime When = new DateTime(2023, 12, 25, 13, 45, 59);

        /// <summary>
        /// Every bit of the extended-support flags is set. It is passed where the tests want all
        /// extended behaviour, such as item delay flags, to apply.
        /// </summary>
        public const C.CyraNiaExtendedSupport All = (C.CyraNiaExtendedSupport)0xFF;

        public static SAFTTemperature Celsius(decimal value) => new SAFTTemperature(value, C.UnitsType.DegreesC);

        public static SAFTitemList.Item Item(string name, decimal high, decimal low) =>
            new SAFTitemList.Item { Name = name, HighLimit = Celsius(high), LowLimit = Celsius(low) };

        /// <summary>
        /// Both limits carry the YesNoItem marker instead of a temperature.
        /// </summary>
        public static SAFTitemList.Item YesNo(string name) =>
            new SAFTitemList.Item { Name = name, HighLimit = SAFTTemperature.YesNoItem, LowLimit = SAFTTemperature.YesNoItem };

        /// <summary>
        /// The bytes, cut or zero padded to the report's length.
        /// </summary>
        public static byte[] Sized(byte[] bytes, int length)
        {
            var report = new byte[length];
            // Copies at most length bytes: a longer array is cut, and the rest of a shorter one
            // stays zero. For example, 10 bytes sized to 127 gives the 10 bytes followed by 117
            // zeros.
            Array.Copy(bytes, report, Math.Min(length, bytes.Length));
            return report;
        }

        /// <summary>
        /// Every field gets a distinct, non-default value, so a field read from the wrong place
        /// shows up in a round trip. SpareLimitColumnPosition is not set and reads back as null.
        /// </summary>
        public static SAFTconfigPacket Config() => new SAFTconfigPacket
        {
            DeviceName = "SAFT-LOG", ConfigurationName = "Kitchen", RealTimeClock = When, Units = C.UnitsType.DegreesC,
            NumberOfUsers = 3, NumberOfItems = 12, PCVersion = new Version(2, 1, 0, 7), DeviceVersion = new Version(3, 2, 0, 1),
            NumberOfSavedReadings = 300, NumberOfHighAlarms = 4, NumberOfLowAlarms = 2, CompanyName = "Acme Foods",
            Location = "Leeds", FormatOfDate = C.DateFormat.MDY, FormatOfTime = C.TimeFormat.Hour24, Trim = 1.5m,
            MD5Hash = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }, ItemColumnPosition = 1,
            UserColumnPosition = 2, DateColumnPosition = 0, ReadingColumnPosition = 5, HighLimitColumnPosition = 3,
            LowLimitColumnPosition = 4, NoteLimitColumnPosition = 6, GenerateExceptionReport = true
        };

        public static SAFTLargeConfigPacket LargeConfig()
        {
            // NumberOfItems is 15, matching the 15 item slots filled below.
            var config = new SAFTLargeConfigPacket
            {
                DeviceName = "SAFT-LOG", ConfigurationName = "Kitchen", RealTimeClock = When, Units = C.UnitsType.DegreesC,
                NumberOfUsers = 2, NumberOfItems = 15, CompanyName = "Acme", Location = "Leeds", PCVersion = new Version(2, 1, 0, 7),
                FormatOfTime = SAFTLargeConfigPacket.TimeFormat.Hour24, Trim = -0.5m, HeaderLine1 = "Daily checks",
                HeaderLine4 = "Sign below", ImageSize = 4000, ItemColumnPosition = 1, ReadingColumnPosition = 5
            };
            config.Users[0] = "Anna";
            config.Users[1] = "Ben";
            for (int i = 0; i < 15; i++)
                config.Items[i] = i == 3 ? YesNo("Clean?") : Item("Fridge " + i, 5m, -1.5m);
            return config;
        }

        public static SAFTuserList Users() => new SAFTuserList
        { NumberOfUsersInPacket = 3, IndexOfFirstUser = 5, Users = new[] { "Anna", "Ben", "Chloé", null, null, null, null } };

        public static SAFTitemList Items()
        {
            // The first index is 130, which is above 100; it only reads back as 130 when all
            // extended support is given.
            var items = new SAFTitemList { NumberOfItemsInPacket = 3, IndexOfFirstItem = 130 };
            items.ListOfItems[0] = Item("Fridge", 5m, 0m);
            items.ListOfItems[1] = YesNo("Clean?");
            items.ListOfItems[2] = Item("Oven", 250m, 75.5m);
            // Only the third item has its delay flag set.
            items.ItemHasDelayEnabled[2] = true;
            return items;
        }

        public static SAFTLargeItemList LargeItems()
        {
            // Large item lists also carry a checklist number, here 4.
            var items = new SAFTLargeItemList { NumberOfItemsInPacket = 2, IndexOfFirstItem = 130, ChecklistNumber = 4 };
            items.ListOfItems[0] = Item("Fridge", 5m, 0m);
            items.ListOfItems[1] = YesNo("Clean?");
            return items;
        }

        public static SAFTHeaderInfo Header() => new SAFTHeaderInfo
        { HeaderLine1 = "Daily checks", HeaderLine3 = "Kitchen 2", ImageSize = 3000 };

        public static SAFTImageReport Image()
        {
            // Offset 2038 is two full 1019-byte chunks in, so this is the third chunk.
            var image = new SAFTImageReport { Offset = 2038 };
            var data = new byte[1019];
            // Each byte is i*7 cut to a byte, so neighbouring bytes differ; for example, index 40
            // gives 280, which is stored as 24.
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i * 7);
            image.CopyBytesFromArrayToPacket(data, 0, data.Length);
            return image;
        }

        public static SAFTRemedialActions Remedials() => new SAFTRemedialActions
        { CheckListNumber = 2, Items = new[] { "Discard", "Reheat", null, null, null, null, null, null, null, "Call manager" } };

        /// <summary>
        /// Uses Fahrenheit and 12-hour time, unlike the other samples, so the unit and format
        /// fields are checked with non-default values.
        /// </summary>
        public static SaftInstrumentCoreConfig Core() => new SaftInstrumentCoreConfig
        {
            DeviceName = "SAFT-LOG", RealTimeClock = When, PCSoftwareVersion = new Version(2, 1, 0, 7),
            MD5ImageHash = new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2, 3, 4, 5, 6 },
            MeasurementUnits = C.UnitsType.DegreesF, DateFormat = C.DateFormat.MDY, TimeFormat = C.TimeFormat.Hour12,
            NumberOfConfigurationsValid = 3, RequestSourceID = 0xCAFE, ImageLength = 4000, InstrumentTrim = 0.25m,
            InstrumentTrimmedAt = When.AddDays(-3)
        };

        public static SAFTChecklistPacket Checklist()
        {
            // Forty items are declared, but only Item0 and Item1 are filled; Item1 is a yes/no
            // item.
            var checklist = new SAFTChecklistPacket
            {
                ChecklistNumber = 2, ChecklistName = "Morning", NumberOfUsers = 2, NumberOfItems = 40,
                NumberOfTemperatureCorrectiveActions = 1, NumberOfYesNoCorrectiveActions = 1, CompanyName = "Acme",
                Location = "Leeds", ItemColumnPosition = 1, DateColumnPosition = 0, GlobalItemDelay = 6,
                Item0 = Item("Fridge", 5m, 0m), Item1 = YesNo("Clean?"), RequestSourceID = 0xBEEF,
                Units = C.UnitsType.DegreesC, GenerateExceptionReport = true
            };
            // Setting the first and the 25th user slot checks that widely separated slots are both
            // kept.
            checklist.Users[0] = "Anna";
            checklist.Users[24] = "Zoe";
            checklist.HeaderLine[2] = "Kitchen 2";
            checklist.TemperatureCorrectiveActions[0] = "Discard";
            // The tenth yes/no corrective action slot.
            checklist.YesNoCorrectiveActions[9] = "Clean again";
            // Sets delay flags for items 13 and 303, so one flag lies beyond item 255.
            checklist.SetItemDelay(13, true);
            checklist.SetItemDelay(303, true);
            return checklist;
        }

        public static SAFTChecklistAdditionalItems AdditionalItems()
        {
            // Uses Fahrenheit and a first item number of 300. The Items array has 42 slots, two of
            // them filled.
            var items = new SAFTChecklistAdditionalItems
            {
                ChecklistNumber = 3, FirstItemNumber = 300, NumberOfItemsInPacket = 2, RequestSourceID = 0xBEEF,
                MeasurementUnits = C.UnitsType.DegreesF, Items = new SAFTitemList.Item[42]
            };
            items.Items[0] = new SAFTitemList.Item
            { Name = "Freezer", HighLimit = new SAFTTemperature(0m, C.UnitsType.DegreesF), LowLimit = new SAFTTemperature(-40m, C.UnitsType.DegreesF) };
            items.Items[1] = YesNo("Clean?");
            return items;
        }

        public static SAFTSavedItemList Saved()
        {
            // Three saved readings starting at index 40: a Celsius value, a Yes marker, and one
            // with no time and an Error reading.
            var saved = new SAFTSavedItemList { NumberOfItemsInPacket = 3, IndexOfFirstItem = 40 };
            saved.ListOfItems[0] = new SAFTSavedItemList.SavedItem(2, Celsius(4.5m), When, 7);
            saved.ListOfItems[1] = new SAFTSavedItemList.SavedItem(3, SAFTTemperature.Yes, When, 8);
            // Built without a time, so SavedAt stays null and reads back null.
            saved.ListOfItems[2] = new SAFTSavedItemList.SavedItem { UserID = 1, ItemID = 9, Reading = SAFTTemperature.Error };
            return saved;
        }

        public static SAFTLargeSavedItemList LargeSaved()
        {
            // Starts at 300 and pairs a negative Celsius value with a No marker one minute later.
            var saved = new SAFTLargeSavedItemList { NumberOfItemsInPacket = 2, IndexOfFirstItem = 300 };
            saved.ListOfItems[0] = new SAFTSavedItemList.SavedItem(2, Celsius(-18.2m), When, 7);
            saved.ListOfItems[1] = new SAFTSavedItemList.SavedItem(3, SAFTTemperature.No, When.AddMinutes(1), 8);
            return saved;
        }

        public static SAFTExtendedLargeSavedItemList ExtendedSaved() => new SAFTExtendedLargeSavedItemList
        { NumberOfItemsInPacket = 2, IndexOfFirstItem = 500, ListOfItems = ExtendedItems(C.UnitsType.DegreesC) };

        /// <summary>
        /// Two readings, at 998 and 999, in Fahrenheit, with the packet's units set to match.
        /// </summary>
        public static SAFT26SavedItemList Saved26() => new SAFT26SavedItemList
        { NumberOfItemsInPacket = 2, IndexOfFirstItem = 998, ListOfItems = ExtendedItems(C.UnitsType.DegreesF), Units = C.UnitsType.DegreesF, RequestSourceID = 0xDEADBEEF };

        private static SAFTExtendedLargeSavedItemList.SavedItem[] ExtendedItems(C.UnitsType units)
        {
            // 72 slots with two filled. The first has item ID 517, which is too large for a byte,
            // plus checklist 5 and remedial 3. The second has checklist 63, no time and a
            // YesNoItem reading.
            var items = new SAFTExtendedLargeSavedItemList.SavedItem[72];
            items[0] = new SAFTExtendedLargeSavedItemList.SavedItem(4, new SAFTTemperature(41.5m, units), When, 517)
            { ChecklistNumber = 5, RemedialNumber = 3 };
            items[1] = new SAFTExtendedLargeSavedItemList.SavedItem { UserID = 1, ItemID = 2, ChecklistNumber = 63, Reading = SAFTTemperature.YesNoItem };
            return items;
        }

        /// <summary>
        /// Each packet class: its name, the report the instrument sends it on, its report bytes,
        /// the class and the report's length.
        /// </summary>
        public static IEnumerable<object[]> Reports()
        {
            // Report lengths are 127 for the small reports, 1023 for the large ones and 1343 for a
            // checklist.
            yield return Row(2, () => Config().ToBytes(), typeof(SAFTconfigPacket), 127);
            yield return Row(3, () => Users().ToBytes(), typeof(SAFTuserList), 127);
            // Item lists are written with all extended support, matching the configuration the
            // port test feeds first.
            yield return Row(5, () => Items().ToBytes(All), typeof(SAFTitemList), 127);
            yield return Row(7, () => Saved().ToBytes(), typeof(SAFTSavedItemList), 127);
            yield return Row(9, () => Header().ToBytes(), typeof(SAFTHeaderInfo), 127);
            yield return Row(10, () => Image().ToBytes(), typeof(SAFTImageReport), 1023);
            yield return Row(15, () => LargeConfig().ToBytes(), typeof(SAFTLargeConfigPacket), 1023);
            yield return Row(16, () => LargeItems().ToBytes(All), typeof(SAFTLargeItemList), 1023);
            yield return Row(17, () => LargeSaved().ToBytes(), typeof(SAFTLargeSavedItemList), 1023);
            yield return Row(19, () => Remedials().ToBytes(), typeof(SAFTRemedialActions), 1023);
            yield return Row(20, () => ExtendedSaved().ToBytes(), typeof(SAFTExtendedLargeSavedItemList), 1023);
            yield return Row(21, () => Core().ToBytes(), typeof(SaftInstrumentCoreConfig), 127);
            yield return Row(22, () => Checklist().ToBytes(), typeof(SAFTChecklistPacket), 1343);
            yield return Row(23, () => AdditionalItems().ToBytes(), typeof(SAFTChecklistAdditionalItems), 1023);
            yield return Row(26, () => Saved26().ToBytes(), typeof(SAFT26SavedItemList), 1023);
        }

        /// <summary>
        /// The bytes are produced when the row is built and sized to the report length, so every
        /// row is exactly as long as the report the port receives.
        /// </summary>
        private static object[] Row(byte report, Func<byte[]> write, Type type, int length) =>
            new object[] { report, Sized(write(), length), type };
    }
}
