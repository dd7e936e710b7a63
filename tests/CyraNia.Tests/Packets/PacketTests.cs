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
            saved.Initialize(Saved().ToBytes(), C.UnitsType.DegreesC, All);
            var saved26 = new SAFT26SavedItemList();
            saved26.Initialize(Saved26().ToBytes(), C.UnitsType.DegreesC, All);

            Assert.Equal(3, saved.ListOfItems.Length);
            Assert.Equal(40, saved.IndexOfFirstItem);
            var first = saved.ListOfItems[0];
            Assert.Equal(new object[] { (byte)2, (byte)7, When, 4.5m, C.UnitsType.DegreesC },
                new object[] { first.UserID, first.ItemID, first.SavedAt, first.Reading.ToDecimal(), first.Reading.Units });
            Assert.True(saved.ListOfItems[1].Reading.isYes);
            Assert.Null(saved.ListOfItems[2].SavedAt);
            Assert.True(saved.ListOfItems[2].Reading.IsError);

            Assert.Equal(C.UnitsType.DegreesF, saved26.Units);
            Assert.Equal(0xDEADBEEF, saved26.RequestSourceID);
            var extended = saved26.ListOfItems[0];
            Assert.Equal(new object[] { (byte)4, 517, (byte)5, (byte)3, When, 41.5m, C.UnitsType.DegreesF },
                new object[] { extended.UserID, extended.ItemID, extended.ChecklistNumber, extended.RemedialNumber, extended.SavedAt, extended.Reading.ToDecimal(), extended.Reading.Units });
            Assert.Equal(63, saved26.ListOfItems[1].ChecklistNumber);
            Assert.True(saved26.ListOfItems[1].Reading.IsYesNo);
        }

        [Fact]
        public void SavedReadingsPastItem1000AreLeftEmpty()
        {
            var sample = Saved26();
            sample.IndexOfFirstItem = 1000;
            var saved26 = new SAFT26SavedItemList();

            saved26.Initialize(sample.ToBytes(), C.UnitsType.DegreesC, All);

            Assert.Equal(4, saved26.ListOfItems[0].UserID);
            Assert.Null(saved26.ListOfItems[1].Reading);
        }

        [Fact]
        public void ItemListsSplitAnIndexAbove100AndKeepDelayFlagsOnlyWhenTheInstrumentHasThem()
        {
            var plain = new SAFTitemList();
            plain.Initialize(Items().ToBytes(All), C.UnitsType.DegreesC, C.CyraNiaExtendedSupport.Unknown);
            var extended = new SAFTitemList();
            extended.Initialize(Items().ToBytes(All), C.UnitsType.DegreesC, All);

            Assert.Equal(new object[] { 100, false }, new object[] { plain.IndexOfFirstItem, plain.ItemHasDelayEnabled[2] });
            Assert.Equal(new object[] { 130, true }, new object[] { extended.IndexOfFirstItem, extended.ItemHasDelayEnabled[2] });
            Assert.Equal("Oven", extended.ListOfItems[2].Name);
            Assert.Equal(75.5m, extended.ListOfItems[2].LowLimit.ToDecimal());
        }

        /// <summary>
        /// The program sends its image in chunks of 960 bytes; a chunk shorter than the full 1019
        /// is read as a full one, at the offset it was written with.
        /// </summary>
        [Fact]
        public void ImageChunksReadBackTheirOffsetAndData()
        {
            var data = Image().RawBytes;
            var chunk = new SAFTImageReport { Offset = 1920 };
            chunk.CopyBytesFromArrayToPacket(data, 0, 960);
            var read = new SAFTImageReport();

            read.Initialize(chunk.ToBytes(), C.UnitsType.DegreesC, All);

            Assert.Equal(new object[] { (ushort)1920, (ushort)1019 }, new object[] { read.Offset, read.Length });
            Assert.Equal(data.Take(960), read.RawBytes.Take(960));
        }

        [Fact]
        public void ConfigurationReadsItsFieldsBack()
        {
            var config = new SAFTconfigPacket();

            config.Initialize(Sized(Config().ToBytes(), 127), C.UnitsType.Unknown, C.CyraNiaExtendedSupport.Unknown);

            Assert.Equal(new object[] { "SAFT-LOG", "Kitchen", When, C.UnitsType.DegreesC, C.DateFormat.MDY, C.TimeFormat.Hour24, 1.5m, 2, (int?)null, true },
                new object[] { config.DeviceName, config.ConfigurationName, config.RealTimeClock, config.Units, config.FormatOfDate, config.FormatOfTime, config.Trim, config.UserColumnPosition, config.SpareLimitColumnPosition, config.GenerateExceptionReport });
        }
    }
}
