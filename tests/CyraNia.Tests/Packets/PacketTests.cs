/*
 * Decodes each sample packet straight from its own ToBytes output through Initialize, passing the
 * units and extended support the port would pass. The tests check the fields that need conversion:
 * saved readings, the split item index, image chunks, configurations and item equality.
 */
using System.Collections.Generic;
using System.Linq;
using TORLANOR.CyraNia.Packets;
using Xunit;
using static CyraNia.Tests.Packets.PacketSamples;
using C = TORLANOR.CyraNia.Packets.SAFTconfigPacket;

namespace CyraNia.Tests.Packets
{
    public class PacketTests
    {
        [Fact]
        public void SavedReadingsKeepTheirUserItemTimeAndReading()
        {
            var saved = new SAFTSavedItemList();
            // Celsius and All are what the port would pass once a Celsius configuration with every
            // feature has been seen.
            saved.Initialize(Saved().ToBytes(), C.UnitsType.DegreesC, All);
            var saved26 = new SAFT26SavedItemList();
            // Celsius is passed here, yet this packet reads Fahrenheit back below, because it
            // takes its units from its own bytes.
            saved26.Initialize(Saved26().ToBytes(), C.UnitsType.DegreesC, All);

            // The decoded list holds exactly the three readings in the packet.
            Assert.Equal(3, saved.ListOfItems.Length);
            Assert.Equal(40, saved.IndexOfFirstItem);
            var first = saved.ListOfItems[0];
            Assert.Equal(new object[] { (byte)2, (byte)7, When, 4.5m, C.UnitsType.DegreesC },
                new object[] { first.UserID, first.ItemID, first.SavedAt, first.Reading.ToDecimal(), first.Reading.Units });
            Assert.True(saved.ListOfItems[1].Reading.isYes);
            // The reading built without a time decodes to a null SavedAt rather than a default
            // time.
            Assert.Null(saved.ListOfItems[2].SavedAt);
            Assert.True(saved.ListOfItems[2].Reading.IsError);

            Assert.Equal(C.UnitsType.DegreesF, saved26.Units);
            Assert.Equal(0xDEADBEEF, saved26.RequestSourceID);
            var extended = saved26.ListOfItems[0];
            // Item ID 517 survives as an int, while the user, checklist and remedial numbers stay
            // bytes.
            Assert.Equal(new object[] { (byte)4, 517, (byte)5, (byte)3, When, 41.5m, C.UnitsType.DegreesF },
                new object[] { extended.UserID, extended.ItemID, extended.ChecklistNumber, extended.RemedialNumber, extended.SavedAt, extended.Reading.ToDecimal(), extended.Reading.Units });
            Assert.Equal(63, saved26.ListOfItems[1].ChecklistNumber);
            Assert.True(saved26.ListOfItems[1].Reading.IsYesNo);
        }

        [Fact]
        public void SavedReadingsPastItem1000AreLeftEmpty()
        {
            var sample = Saved26();
            // Moving the start from 998 to 1000 puts the second reading at 1001.
            sample.IndexOfFirstItem = 1000;
            var saved26 = new SAFT26SavedItemList();

            saved26.Initialize(sample.ToBytes(), C.UnitsType.DegreesC, All);

            Assert.Equal(4, saved26.ListOfItems[0].UserID);
            // The reading at 1000 still decodes, while the one past it is left null.
            Assert.Null(saved26.ListOfItems[1].Reading);
        }

        [Fact]
        public void ItemListsSplitAnIndexAbove100AndKeepDelayFlagsOnlyWhenTheInstrumentHasThem()
        {
            var plain = new SAFTitemList();
            // The same bytes are decoded twice: once with no extended support and once with all of
            // it.
            plain.Initialize(Items().ToBytes(All), C.UnitsType.DegreesC, C.CyraNiaExtendedSupport.Unknown);
            var extended = new SAFTitemList();
            extended.Initialize(Items().ToBytes(All), C.UnitsType.DegreesC, All);

            // Without extended support the index above 100 reads back as 100 and the delay flag as
            // false; with it, they read back as 130 and true.
            Assert.Equal(new object[] { 100, false }, new object[] { plain.IndexOfFirstItem, plain.ItemHasDelayEnabled[2] });
            Assert.Equal(new object[] { 130, true }, new object[] { extended.IndexOfFirstItem, extended.ItemHasDelayEnabled[2] });
            Assert.Equal("Oven", extended.ListOfItems[2].Name);
            Assert.Equal(75.5m, extended.ListOfItems[2].LowLimit.ToDecimal());
        }

        /// <summary>
        /// The program sends its image in chunks of 960 bytes; a chunk shorter than the full 1019
        /// reads back its own length and data, at the offset it was written with.
        /// </summary>
        [Fact]
        public void ImageChunksReadBackTheirOffsetAndData()
        {
            var data = Image().RawBytes;
            // Offset 1920 is two 960-byte chunks in, and the chunk copies the first 960 bytes of
            // the sample image.
            var chunk = new SAFTImageReport { Offset = 1920 };
            chunk.CopyBytesFromArrayToPacket(data, 0, 960);
            var read = new SAFTImageReport();

            read.Initialize(chunk.ToBytes(), C.UnitsType.DegreesC, All);

            // Length reads back as the 960 bytes copied, not the full 1019.
            Assert.Equal(new object[] { (ushort)1920, (ushort)960 }, new object[] { read.Offset, read.Length });
            Assert.Equal(data.Take(960), read.RawBytes);
        }

        [Fact]
        public void ConfigurationReadsItsFieldsBack()
        {
            var config = new SAFTconfigPacket();

            // Unknown units are passed, yet Units reads back as Celsius, because the configuration
            // carries its own units.
            config.Initialize(Config().ToBytes(), C.UnitsType.Unknown, C.CyraNiaExtendedSupport.Unknown);

            // SpareLimitColumnPosition was never set and decodes as null.
            Assert.Equal(new object[] { "SAFT-LOG", "Kitchen", When, C.UnitsType.DegreesC, C.DateFormat.MDY, C.TimeFormat.Hour24, 1.5m, 2, (int?)null, true },
                new object[] { config.DeviceName, config.ConfigurationName, config.RealTimeClock, config.Units, config.FormatOfDate, config.FormatOfTime, config.Trim, config.UserColumnPosition, config.SpareLimitColumnPosition, config.GenerateExceptionReport });
        }

        [Fact]
        public void LargeConfigurationWritesEmptyItemSlotsAsEmpty()
        {
            var config = new SAFTLargeConfigPacket { DeviceName = "SAFT-LOG", RealTimeClock = When };
            config.Items[0] = Item("Fridge", 5m, 0m);
            var read = new SAFTLargeConfigPacket();

            // The written bytes are zero-padded to the 1023-byte report length before decoding.
            read.Initialize(Sized(config.ToBytes(), 1023), C.UnitsType.DegreesC, All);

            Assert.Equal(new object[] { "SAFT-LOG", "Fridge", 5m }, new object[] { read.DeviceName, read.Items[0].Name, read.Items[0].HighLimit.ToDecimal() });
            // The last slot, never set, decodes with an error limit.
            Assert.True(read.Items[14].HighLimit.IsError);
        }

        [Fact]
        public void ItemsThatDifferOnlyInCaseOrOuterSpacesAreOneKey()
        {
            // Letter case and leading or trailing spaces are ignored by the item's equality and
            // hash, so the two items collapse into one set entry.
            Assert.Single(new HashSet<SAFTitemList.Item> { Item("Fridge", 5m, 0m), Item(" FRIDGE ", 5m, 0m) });
        }
    }
}
