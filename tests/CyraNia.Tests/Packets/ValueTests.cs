/*
 * Tests the value types beneath the packets: ST7032Encoding for display text, the BCD helpers and
 * MakeDateTime, and SAFTTemperature's four-byte form with its range limits, marker codes, equality
 * and ordering. Each test either writes and reads back or reads fixed bytes, so both directions of
 * each conversion are covered.
 */
using System;
using TORLANOR.CyraNia.Packets;
using Xunit;
using C = TORLANOR.CyraNia.Packets.SAFTconfigPacket;

namespace CyraNia.Tests.Packets
{
    public class ValueTests
    {
        [Fact]
        public void ST7032MapsTheDisplaysCharactersBothWays()
        {
            var encoding = new ST7032Encoding();
            var text = "Fridge 5°C";
            // Plain ASCII maps to the same byte, and the degree sign maps to 0xDF.
            var bytes = new byte[] { 0x46, 0x72, 0x69, 0x64, 0x67, 0x65, 0x20, 0x35, 0xDF, 0x43 };

            Assert.Equal(bytes, encoding.GetBytes(text));
            Assert.Equal(text, encoding.GetString(bytes));
            Assert.Empty(encoding.CheckCanMap(text));
        }

        [Fact]
        public void ST7032ListsAndReplacesWhatTheDisplayCannotShow()
        {
            var encoding = new ST7032Encoding();

            // CheckCanMap returns every character the display lacks, in order and with repeats, so
            // the accented letter appears twice. A backslash and a tilde are among them.
            Assert.Equal("\\~éé€", new string(System.Linq.Enumerable.ToArray(encoding.CheckCanMap("a\\b~éé€"))));
            Assert.Empty(encoding.CheckCanMap(null));
            // Each unmappable character becomes one 0x3F byte, a question mark.
            Assert.Equal(new byte[] { 0x61, 0x3F, 0x62, 0x3F, 0x3F }, encoding.GetBytes("a\\b~é"));
            // Bytes with no character, here 0x05, 0x80 and 0xE7, read back as question marks.
            Assert.Equal("?a??", encoding.GetString(new byte[] { 0x05, 0x61, 0x80, 0xE7 }));
        }

        /// <summary>
        /// Offset 1 skips the leading 0xFF. The first row is month 12, day 25, year 23, hour 13,
        /// minute 45 and second 59, each in BCD. Every other row changes one field (year 11, month
        /// 13, day 30 in month 2, hour 24, or a minute with a non-decimal nibble) and must give
        /// null rather than throw.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0xFF, 0x12, 0x25, 0x23, 0x13, 0x45, 0x59 }, true)]
        [InlineData(new byte[] { 0xFF, 0x12, 0x25, 0x11, 0x13, 0x45, 0x59 }, false)]
        [InlineData(new byte[] { 0xFF, 0x13, 0x25, 0x23, 0x13, 0x45, 0x59 }, false)]
        [InlineData(new byte[] { 0xFF, 0x02, 0x30, 0x23, 0x13, 0x45, 0x59 }, false)]
        [InlineData(new byte[] { 0xFF, 0x12, 0x25, 0x23, 0x24, 0x45, 0x59 }, false)]
        [InlineData(new byte[] { 0xFF, 0x12, 0x25, 0x23, 0x13, 0x4A, 0x59 }, false)]
        public void MakeDateTimeReadsBCDMonthDayYearHourMinuteSecond(byte[] bytes, bool valid)
        {
            Assert.Equal(valid ? new DateTime(2023, 12, 25, 13, 45, 59) : (DateTime?)null, ExtensionMethods.MakeDateTime(bytes, 1));
        }

        [Fact]
        public void MakeDateTimeRejectsAMissingOrShortArray()
        {
            Assert.Throws<ArgumentNullException>(() => ExtensionMethods.MakeDateTime(null, 0));
            // Offset 2 leaves only five bytes for six fields.
            Assert.Throws<ArgumentOutOfRangeException>(() => ExtensionMethods.MakeDateTime(new byte[7], 2));
        }

        [Theory]
        [InlineData(0xA0)]
        [InlineData(0x4F)]
        public void FromBCDRejectsNonDecimalNibbles(byte bcd)
        {
            // 0xA0 has a high nibble of 10 and 0x4F a low nibble of 15; neither is a decimal
            // digit.
            Assert.Throws<ArgumentOutOfRangeException>(() => bcd.FromBCD());
        }

        [Fact]
        public void ToBCDRejectsValuesAbove99()
        {
            // Two BCD digits hold at most 99.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((byte)100).ToBCD());
        }

        [Theory]
        [InlineData(-18.5, C.UnitsType.DegreesC)]
        [InlineData(1375.0, C.UnitsType.DegreesC)]
        [InlineData(-333.4, C.UnitsType.DegreesF)]
        [InlineData(2507.0, C.UnitsType.DegreesF)]
        public void TemperaturesWriteAndReadBack(double value, C.UnitsType units)
        {
            var bytes = new byte[5];
            // Written at offset 1 of a five-byte array, so the value fills exactly the four bytes
            // after it.
            new SAFTTemperature((decimal)value, units).CopyToArray(bytes, 1);

            var read = new SAFTTemperature(bytes, 1, units);

            Assert.Equal((decimal)value, read.ToDecimal());
            Assert.Equal(units, read.Units);
            Assert.True(read.isReadingValid);
        }

        [Theory]
        [InlineData(52134567, C.UnitsType.DegreesC, 21.3)]
        [InlineData(52135000, C.UnitsType.DegreesC, 21.4)]
        [InlineData(48145000, C.UnitsType.DegreesC, -18.5)]
        public void TemperaturesAreReadToATenth(int raw, C.UnitsType units, double expected)
        {
            // BitConverter gives the raw value's bytes in machine order. The first two rows differ
            // only below the tenth and read 21.3 and 21.4.
            Assert.Equal((decimal)expected, new SAFTTemperature(BitConverter.GetBytes(raw), 0, units).ToDecimal());
        }

        [Theory]
        [InlineData(1375.1, C.UnitsType.DegreesC)]
        [InlineData(-205.1, C.UnitsType.DegreesC)]
        [InlineData(2507.1, C.UnitsType.DegreesF)]
        [InlineData(-333.5, C.UnitsType.DegreesF)]
        [InlineData(20.0, C.UnitsType.Unknown)]
        public void TemperaturesOutOfRangeOrWithoutUnitsReadAsErrors(double value, C.UnitsType units)
        {
            var bytes = new byte[4];
            // The value is always written as Celsius, then read with the row's units.
            new SAFTTemperature((decimal)value, C.UnitsType.DegreesC).CopyToArray(bytes, 0);

            var read = new SAFTTemperature(bytes, 0, units);

            Assert.True(read.IsError);
            Assert.Equal(SAFTTemperature.Error, read);
            Assert.Equal("ERROR", read.ToString());
        }

        /// <summary>
        /// A marker is no temperature: it is no valid reading and no 0.0 degrees, and equals the
        /// same marker.
        /// </summary>
        [Theory]
        [InlineData(0xFF, "ERROR")]
        [InlineData(0xFE, "YES/NO")]
        [InlineData(0xFD, "YES")]
        [InlineData(0xFC, "NO")]
        [InlineData(0xFB, "")]
        public void MarkerReadingsReadAndWriteTheirCodes(byte code, string text)
        {
            // The marker code sits in the first byte, and the other three bytes are all ones.
            var bytes = new byte[] { code, 0xFF, 0xFF, 0xFF };
            var read = new SAFTTemperature(bytes, 0, C.UnitsType.DegreesC);
            var written = new byte[4];

            // Writing a marker back must give the same four bytes it was read from.
            read.CopyToArray(written, 0);

            Assert.Equal(text, read.ToPrettyString());
            Assert.Equal(bytes, written);
            Assert.Equal(code == 0xFF, read.IsError);
            Assert.False(read.isReadingValid);
            // A marker never equals a real 0.0 reading, even though it carries no value.
            Assert.NotEqual(PacketSamples.Celsius(0m), read);
            Assert.Equal(new SAFTTemperature(bytes, 0, C.UnitsType.DegreesC), read);
        }

        /// <summary>
        /// A document's yes/no limits (decimal.MaxValue and MinValue) are written as yes and no.
        /// </summary>
        [Fact]
        public void MaxAndMinValuesWriteTheYesAndNoCodes()
        {
            Assert.Equal(new byte[] { 0xFD, 0xFF, 0xFF, 0xFF }, Written(new SAFTTemperature(decimal.MaxValue, C.UnitsType.DegreesC)));
            Assert.Equal(new byte[] { 0xFC, 0xFF, 0xFF, 0xFF }, Written(new SAFTTemperature(decimal.MinValue, C.UnitsType.DegreesC)));
        }

        [Fact]
        public void ValidReadingsCompareByValueAndSortBeforeMarkers()
        {
            var cold = PacketSamples.Celsius(-18m);
            var warm = PacketSamples.Celsius(4.5m);

            // Valid readings order by value. Error and Yes sort after any valid reading, and equal
            // markers compare as 0.
            Assert.True(cold.CompareTo(warm) < 0);
            Assert.True(warm.CompareTo(SAFTTemperature.Error) < 0);
            Assert.True(SAFTTemperature.Yes.CompareTo(warm) > 0);
            Assert.Equal(0, SAFTTemperature.No.CompareTo(SAFTTemperature.No));
            // The == operator compares values, so two separately built 4.5 Celsius readings are
            // equal.
            Assert.True(warm == PacketSamples.Celsius(4.5m));
            Assert.False(SAFTTemperature.Yes == SAFTTemperature.No);
        }

        private static byte[] Written(SAFTTemperature value)
        {
            // Four bytes hold one encoded temperature.
            var bytes = new byte[4];
            value.CopyToArray(bytes, 0);
            return bytes;
        }
    }
}
