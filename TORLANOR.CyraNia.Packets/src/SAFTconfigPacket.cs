/*
 * Holds the device configuration report exchanged between the PC and a device as a fixed 127-byte
 * packet, and converts it in both directions. Initialize checks the length, then decodes names, a
 * BCD clock, units, counts, version numbers, a 16-byte MD5 hash, nibble-packed report column
 * positions and a trim value. Byte 122 becomes FirmwareSupport, whose flags decide whether bytes
 * 123–126 are read. ToBytes(firmwareSupport) writes the same offsets, with the given flags gating
 * those trailing bytes in the same way, and the parameterless ToBytes passes the decoded
 * FirmwareSupport. Trim is checked against Units when it is set, so Units must be assigned first,
 * as Initialize does.
 */
using TORLANOR.CyraNia;
using System;
namespace TORLANOR.CyraNia.Packets
{
    public class SAFTconfigPacket : ICyraNiaPacket
    {
        private decimal trim = (decimal)0.0;
        /// <summary>
        /// Begins as 16 zero bytes so ToBytes can copy a hash even when none was set; the setter
        /// keeps it at exactly 16 bytes.
        /// </summary>
        private byte[] md5Hash = new byte[16];

        public SAFTconfigPacket()
        {
            // Stays 1 unless Initialize sees the MultipleChecklists flag and reads byte 125.
            this.NumberOfChecklists = 1;
        }

        /// <summary>
        /// Initialize yields MDY only when byte 98 is 0x01 and DMY for any other value, so Unknown
        /// never comes from a packet; ToBytes writes 0x01 only for MDY.
        /// </summary>
        public enum DateFormat
        {
            Unknown,
            DMY,
            MDY,
            // Other names the program and its saved report data use for the same values.
            UK = DMY,
            US = MDY,
            DayMonthYearNumeric = DMY
        }

        /// <summary>
        /// Bit values of packet byte 122. Each of the four optional-field flags unlocks one
        /// trailing byte (123–126); for example, 0x28 is ExtendedItemRange plus MultipleChecklists.
        /// </summary>
        [Flags]
        public enum CyraNiaExtendedSupport
        {
            Unknown = 0,
            Spare1 = 1 << 0,
            Spare2 = 1 << 1,
            DelayedItems = 1 << 2,
            MultipleChecklists = 1 << 3,
            RemedialActions = 1 << 4,
            ExtendedItemRange = 1 << 5,
            YesNoItems = 1 << 6,
            GenerateExceptionReport = 1 << 7,
            /// <summary>
            /// A combination, 0x14, not a bit of its own.
            /// </summary>
            RemedialsAndItemDelay = RemedialActions | DelayedItems,
        }

        /// <summary>
        /// Byte 100 decodes to Hour24 only for 0x01, and to Hour12 otherwise.
        /// </summary>
        public enum TimeFormat
        {
            Unknown,
            Hour12,
            Hour24,
            // Other names the program and its saved report data use for the same values.
            Mode12 = Hour12,
            t12h = Hour12,
            Mode24 = Hour24,
            Hours24 = Hour24
        }

        /// <summary>
        /// Byte 41 decodes to DegreesF only for 0x01, and to DegreesC otherwise. The Trim setter
        /// applies the Celsius limits to every value except DegreesF, including Unknown.
        /// </summary>
        public enum UnitsType
        {
            Unknown,
            DegreesC,
            DegreesF,
            // Other names the program and its saved report data use for the same values; OldSAFT
            // is the units of report data that does not record them.
            Celsius = DegreesC,
            Fahrenheit = DegreesF,
            Farenheit = DegreesF,
            OldSAFT = Unknown
        }

        /// <summary>
        /// Sometimes the header packet is sent to the PC, sometimes the PC sends it...
        /// </summary>
        public enum WhatToDoWithPacket
        {
            Unknown,
            Retrieve,
            Set,
            Configuration = Set
        }

        public byte BatteryLevel { get; set; }
        public WhatToDoWithPacket CommandType { get; set; }
        public string CompanyName { get; set; }

        public string ConfigurationName { get; set; }

        /// <summary>
        /// Each column position is null when its nibble is 0xF; ToBytes writes null, and any value
        /// of 14 or more, back as 0xF.
        /// </summary>
        public int? DateColumnPosition { get; set; }
        public string DeviceName { get; set; }
        public Version DeviceVersion { get; set; }
        public int ExpectedNumberOfBytes
        {
            get
            {
                return 127;
            }
        }

        public CyraNiaExtendedSupport FirmwareSupport { get; set; }
        public DateFormat FormatOfDate { get; set; }
        public TimeFormat FormatOfTime { get; set; }
        public bool GenerateExceptionReport { get; set; }
        public int? HighLimitColumnPosition { get; set; }
        public int? ItemColumnPosition { get; set; }
        /// <summary>
        /// Sent in tens of seconds, so encoding drops the remainder: 25 s goes out as 2 and reads
        /// back as 20 s.
        /// </summary>
        public TimeSpan ItemDelay { get; set; }

        public string Location { get; set; }

        public int? LowLimitColumnPosition { get; set; }
        /// <summary>
        /// Rejects null and any length other than 16, so the fixed 16-byte copies in Initialize and
        /// ToBytes always fit. The array itself is stored, not a copy.
        /// </summary>
        public byte[] MD5Hash
        {
            get { return this.md5Hash; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (value.Length != 16)
                    throw new ArgumentException("MD5 hash must be 16 bytes in length", "value");

                this.md5Hash = value;
            }
        }
        public int? NoteLimitColumnPosition { get; set; }
        public byte NumberOfChecklists { get; set; }
        public uint NumberOfHighAlarms { get; set; }
        public uint NumberOfItems { get; set; }
        public uint NumberOfLowAlarms { get; set; }
        public byte NumberOfRemedialItems { get; set; }
        public uint NumberOfSavedReadings { get; set; }

        public uint NumberOfUsers { get; set; }

        public Version PCVersion { get; set; }

        public int PCVersionBuild
        {
            get
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                return this.PCVersion.Build;
            }
            set
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                this.PCVersion = new Version(
                    this.PCVersion.Major >= 0 ? this.PCVersion.Major : 0,
                    this.PCVersion.Minor >= 0 ? this.PCVersion.Minor : 0,
                    value,
                    this.PCVersion.Revision >= 0 ? this.PCVersion.Revision : 0);
            }
        }

        /// <summary>
        /// Same pattern as PCVersionBuild, replacing only the major part.
        /// </summary>
        public int PCVersionMajor
        {
            get
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                return this.PCVersion.Major;
            }
            set
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                this.PCVersion = new Version(
                    value,
                    this.PCVersion.Minor >= 0 ? this.PCVersion.Minor : 0,
                    this.PCVersion.Build >= 0 ? this.PCVersion.Build : 0,
                    this.PCVersion.Revision >= 0 ? this.PCVersion.Revision : 0);
            }
        }

        public int PCVersionMinor
        {
            get
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                return this.PCVersion.Minor;
            }
            set
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                this.PCVersion = new Version(
                    this.PCVersion.Major >= 0 ? this.PCVersion.Major : 0,
                    value,
                    this.PCVersion.Build >= 0 ? this.PCVersion.Build : 0,
                    this.PCVersion.Revision >= 0 ? this.PCVersion.Revision : 0);
            }
        }

        public int PCVersionRevision
        {
            get
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                return this.PCVersion.Revision;
            }
            set
            {
                if (this.PCVersion == null)
                {
                    this.PCVersion = new Version(0, 0, 0, 0);
                }

                this.PCVersion = new Version(
                    this.PCVersion.Major >= 0 ? this.PCVersion.Major : 0,
                    this.PCVersion.Minor >= 0 ? this.PCVersion.Minor : 0,
                    this.PCVersion.Build >= 0 ? this.PCVersion.Build : 0,
                    value);
            }
        }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get
            {
                return CyraNiaPacketTypes.ConfigurationDeviceReport;
            }
        }

        public int? ReadingColumnPosition { get; set; }

        public DateTime RealTimeClock { get; set; }

        public int? SpareLimitColumnPosition { get; set; }

        /// <summary>
        /// An out-of-range value is not clamped but replaced by 0.0. The limit is ±5.4 for DegreesF
        /// and ±3.0 otherwise, the same span since 3.0 × 9/5 = 5.4; so 4.0 becomes 0.0 under
        /// DegreesC but is kept under DegreesF. Changing Units afterwards does not recheck the
        /// stored value.
        /// </summary>
        public decimal Trim
        {
            get { return this.trim; }
            set
            {
                if (this.Units == UnitsType.DegreesF)
                {
                    if (value > (decimal)5.4 || value < (decimal)-5.4)
                    {
                        this.trim = (decimal)0.0;
                        return;
                    }
                }
                else
                {
                    if (value > (decimal)3.0 || value < (decimal)-3.0)
                    {
                        this.trim = (decimal)0.0;
                        return;
                    }
                }

                this.trim = value;
            }
        }

        public UnitsType Units { get; set; }

        public int? UserColumnPosition { get; set; }

        public void Initialize(byte[] value, UnitsType units, CyraNiaExtendedSupport instrumentSupport)
        {
            // Exactly 127 bytes are required; the decoding below reads offsets 0 to 126.
            if (value.Length != ExpectedNumberOfBytes)
                throw new ArgumentException("SAFTconfigPacket is not 127 bytes in length", "value");

            // 00
            this.DeviceName = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 0, 16).Trim('\0'));

            // 10
            this.ConfigurationName = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 16, 16).Trim('\0'));

            // 32
            try
            {
                // BCD
                this.RealTimeClock = new DateTime(
                    2000 + value[35].FromBCD(), // BCD
                    value[33].FromBCD(), // BCD
                    value[34].FromBCD(), // BCD
                    value[36].FromBCD(), // BCD
                    value[37].FromBCD(), // BCD
                    value[38].FromBCD()); // BCD
            }
            catch (Exception)
            {
                // An unset or corrupt clock, such as month byte 0x00 or day 31 in a 30-day month,
                // makes the DateTime constructor throw. The packet is still decoded, with
                // DateTime.MinValue as the clock; year, month, day, hour, minute and second come
                // from bytes 35, 33, 34, 36, 37 and 38.
                this.RealTimeClock = DateTime.MinValue;
            }

            // 39 (reserved)
            // 40 (reserved)

            this.FirmwareSupport = (CyraNiaExtendedSupport)Enum.ToObject(typeof(CyraNiaExtendedSupport), value[122]);

            // 41
            this.Units = value[41] == 0x01 ? UnitsType.DegreesF : UnitsType.DegreesC;

            // 42
            this.NumberOfUsers = value[42];

            // 43
            this.NumberOfItems = value[43];

            // 44-47
            this.PCVersion = new Version(value[44], value[45],
                value[46], value[47]);

            // 48-51
            this.DeviceVersion = new Version(value[48], value[49],
                value[50], value[51]);

            // 52-53
            this.NumberOfSavedReadings = BitConverter.ToUInt16(value, 52);

            // 54-55
            this.NumberOfHighAlarms = BitConverter.ToUInt16(value, 54);

            // 56-57
            this.NumberOfLowAlarms = BitConverter.ToUInt16(value, 56);

            // 58-77
            this.CompanyName = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 58, 20).Trim('\0'));

            // 78-97
            this.Location = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 78, 20).Trim('\0'));

            // 98
            this.FormatOfDate = value[98] == 0x01 ? DateFormat.MDY : DateFormat.DMY;

            // 99
            this.BatteryLevel = value[99];

            // 100
            this.FormatOfTime = value[100] == 0x01 ? TimeFormat.Hour24 : TimeFormat.Hour12;

            // 101-116
            this.MD5Hash = new byte[16];
            // The setter was just given a fresh array, so this copy never writes into an array a
            // caller supplied earlier.
            Array.Copy(value, 101, this.MD5Hash, 0, 16);

            // Report configuration
            // 117-127

            // 117
            this.ItemColumnPosition = ConvertHighNibbleToColumnPosition(value[117]);
            // Byte 117 packs Item in the high nibble and User in the low one, so 0x3F gives Item 3
            // and User null. Bytes 118–120 pack their pairs the same way.
            this.UserColumnPosition = ConvertLowNibbleToColumnPosition(value[117]);

            // 118
            this.DateColumnPosition = ConvertHighNibbleToColumnPosition(value[118]);
            this.ReadingColumnPosition = ConvertLowNibbleToColumnPosition(value[118]);

            // 119
            this.HighLimitColumnPosition = ConvertHighNibbleToColumnPosition(value[119]);
            this.LowLimitColumnPosition = ConvertLowNibbleToColumnPosition(value[119]);

            // 120
            this.NoteLimitColumnPosition = ConvertHighNibbleToColumnPosition(value[120]);
            this.SpareLimitColumnPosition = ConvertLowNibbleToColumnPosition(value[120]);

            // 121
            this.Trim = ConvertFromTrim(value[121]);

            // The flag comes from byte 122, read above. Bytes 123–126 below are read only when
            // their flag is set; otherwise those fields keep their earlier values. With
            // ExtendedItemRange, byte 123 adds to byte 43: 100 + 150 gives 250 items.
            this.GenerateExceptionReport = FirmwareSupport.HasFlag(CyraNiaExtendedSupport.GenerateExceptionReport);

            // Only used when firmware supports these

            // 123 - only used when extended ranges are supported
            if (this.FirmwareSupport.HasFlag(CyraNiaExtendedSupport.ExtendedItemRange))
                this.NumberOfItems += value[123];

            // 124 - only used when remedial actions are supported
            if (this.FirmwareSupport.HasFlag(CyraNiaExtendedSupport.RemedialActions))
                this.NumberOfRemedialItems = value[124];

            // 125 - only used when multiple checklits are supported
            if (this.FirmwareSupport.HasFlag(CyraNiaExtendedSupport.MultipleChecklists))
                NumberOfChecklists = value[125];

            // 126 - only used when item delays are supported
            if (this.FirmwareSupport.HasFlag(CyraNiaExtendedSupport.DelayedItems))
            {
                // The byte counts tens of seconds, so 6 gives 60 s; the full range is 0 to 2550 s.
                ItemDelay = TimeSpan.FromSeconds(value[126] * 10);
            }
        }
        /// <summary>
        /// Uses FirmwareSupport as decoded. On a fresh instance it is Unknown, so none of bytes
        /// 123–126 is written.
        /// </summary>
        public byte[] ToBytes()
        {
            return this.ToBytes(this.FirmwareSupport);
        }

        /// <summary>
        /// The byte holds (trim + 6) × 10: 72 gives 1.2 and 60 gives 0.0. The full range 0–255
        /// spans −6.0 to 19.5, before the Trim setter zeroes values beyond its limit.
        /// </summary>
        internal static decimal ConvertFromTrim(byte value)
        {
            decimal t = value;

            t /= (decimal)10.0;
            t -= (decimal)6.0;

            return t;
        }

        /// <summary>
        /// The byte cast drops fractional tenths: −1.25 → 47.5 → 47, which reads back as −1.3.
        /// </summary>
        internal static byte ConvertToTrim(decimal value)
        {
            value += (decimal)6.0;
            value *= (decimal)10.0;
            return (byte)value;
        }

        internal byte[] ToBytes(CyraNiaExtendedSupport firmwareSupport)
        {
            // The buffer starts zeroed, so null fields, byte 99 (battery level, not written) and
            // optional bytes whose flag is absent all go out as zero.
            byte[] result = new byte[ExpectedNumberOfBytes];

            int byteCount;

            if (this.DeviceName != null)
            {
                // Names pass through MakeSafeString before encoding and are cut to 16 bytes;
                // CompanyName and Location below are encoded as they are and cut to 20.
                byteCount = EncodingExtensions.ST7032.GetByteCount(StringChecks.MakeSafeString(this.DeviceName));
                if (byteCount > 16) byteCount = 16;
                Array.Copy(EncodingExtensions.ST7032.GetBytes(StringChecks.MakeSafeString(this.DeviceName)), 0, result, 0, byteCount);
            }
            if (this.ConfigurationName != null)
            {
                byteCount = EncodingExtensions.ST7032.GetByteCount(StringChecks.MakeSafeString(this.ConfigurationName));
                if (byteCount > 16) byteCount = 16;
                Array.Copy(EncodingExtensions.ST7032.GetBytes(StringChecks.MakeSafeString(this.ConfigurationName)), 0, result, 16, byteCount);
            }

            // 32-37
            result[32] = (byte)((int)this.RealTimeClock.DayOfWeek + 1);
            // Byte 32 above is DayOfWeek + 1, from Sunday = 1 to Saturday = 7, and Initialize does
            // not read it. Each clock field is two BCD digits, so month 12 becomes 0x12; the year
            // keeps only its offset from 2000, which Initialize adds back.
            result[33] = ((byte)this.RealTimeClock.Month).ToBCD();
            result[34] = ((byte)this.RealTimeClock.Day).ToBCD();
            result[35] = ((byte)(this.RealTimeClock.Year - 2000)).ToBCD();
            result[36] = ((byte)this.RealTimeClock.Hour).ToBCD();
            result[37] = ((byte)this.RealTimeClock.Minute).ToBCD();

            // 38
            result[38] = ((byte)this.RealTimeClock.Second).ToBCD();

            // 39
            result[39] = 0;

            // 40
            result[40] = (byte)(this.RealTimeClock.Hour >= 12 ? 0x40 : 0x00);

            // 41
            result[41] = (byte)(this.Units == UnitsType.DegreesF ? 0x01 : 0x00);

            // 42
            result[42] = (byte)this.NumberOfUsers;

            // 43
            result[43] = (byte)(this.NumberOfItems >= 100 ? 100 : this.NumberOfItems); // Keep to 100 for backwards compatability. HF unit supports up to 300

            // 44-47
            if (this.PCVersion != null)
            {
                // Version parts are cast to byte, which keeps the low 8 bits in the default
                // unchecked context: 300 becomes 44.
                result[44] = (byte)this.PCVersion.Major;
                result[45] = (byte)this.PCVersion.Minor;
                result[46] = (byte)this.PCVersion.Build;
                result[47] = (byte)this.PCVersion.Revision;
            }

            // 48-51
            if (this.DeviceVersion != null)
            {
                result[48] = (byte)this.DeviceVersion.Major;
                result[49] = (byte)this.DeviceVersion.Minor;
                result[50] = (byte)this.DeviceVersion.Build;
                result[51] = (byte)this.DeviceVersion.Revision;
            }

            // 52-53
            Array.Copy(BitConverter.GetBytes(this.NumberOfSavedReadings), 0, result, 52, 2);

            // 54-55
            Array.Copy(BitConverter.GetBytes(this.NumberOfHighAlarms), 0, result, 54, 2);

            // 56-57
            Array.Copy(BitConverter.GetBytes(this.NumberOfLowAlarms), 0, result, 56, 2);

            // 58-77
            if (this.CompanyName != null)
            {
                byteCount = EncodingExtensions.ST7032.GetByteCount(this.CompanyName);
                if (byteCount > 20) byteCount = 20;
                Array.Copy(EncodingExtensions.ST7032.GetBytes(this.CompanyName), 0, result, 58, byteCount);
            }

            // 78-97
            if (this.Location != null)
            {
                byteCount = EncodingExtensions.ST7032.GetByteCount(this.Location);
                if (byteCount > 20) byteCount = 20;
                Array.Copy(EncodingExtensions.ST7032.GetBytes(this.Location), 0, result, 78, byteCount);
            }

            // 98
            if (this.FormatOfDate == DateFormat.MDY)
            {
                result[98] = 0x01;
            }
            else
            {
                result[98] = 0x00;
            }

            // 99 - read only
            result[100] = (byte)(this.FormatOfTime == TimeFormat.Hour24 ? 0x01 : 0x00);

            // 101-116
            Array.Copy(this.MD5Hash, 0, result, 101, 16);

            // Adds the high nibble and the low nibble; since each is confined to its own half, the
            // sum equals an OR. Positions 2 and 5 give 0x25, and two nulls give 0xFF.
            result[117] = (byte)(ConvertToPacketHighNibble(this.ItemColumnPosition) + ConvertToPacketLowNibble(this.UserColumnPosition));
            result[118] = (byte)(ConvertToPacketHighNibble(this.DateColumnPosition) + ConvertToPacketLowNibble(this.ReadingColumnPosition));
            result[119] = (byte)(ConvertToPacketHighNibble(this.HighLimitColumnPosition) + ConvertToPacketLowNibble(this.LowLimitColumnPosition));
            result[120] = (byte)(ConvertToPacketHighNibble(this.NoteLimitColumnPosition) + ConvertToPacketLowNibble(this.SpareLimitColumnPosition));

            // Encoded with ConvertToTrim, so 1.2 becomes 72.
            result[121] = ConvertToTrim(this.Trim);

            // Only the exception-report bit is written, so a packet built here and decoded again
            // shows FirmwareSupport as that bit or Unknown.
            result[122] = (byte)(this.GenerateExceptionReport ? 0x80 : 0x00);

            // Byte 43 carries at most 100 items and byte 123 the excess: 250 becomes 100 and 150,
            // which Initialize sums back. Without this flag, any count over 100 is not sent.
            if (firmwareSupport.HasFlag(CyraNiaExtendedSupport.ExtendedItemRange))
                result[123] = (byte)(this.NumberOfItems > 100 ? this.NumberOfItems - 100 : 0x00);

            if (firmwareSupport.HasFlag(CyraNiaExtendedSupport.RemedialActions))
                result[124] = this.NumberOfRemedialItems;

            if (firmwareSupport.HasFlag(CyraNiaExtendedSupport.MultipleChecklists))
                result[125] = this.NumberOfChecklists;

            // The byte cast drops the remainder: 95 s → 9.5 → 9, which reads back as 90 s.
            if (firmwareSupport.HasFlag(CyraNiaExtendedSupport.DelayedItems))
                result[126] = (byte)(this.ItemDelay.TotalSeconds / 10);

            return result;
        }

        /// <summary>
        /// Takes bits 4–7. 0xF is the no-column marker, so values 0–14 decode to positions, though
        /// the encoders below write only 0–13.
        /// </summary>
        private int? ConvertHighNibbleToColumnPosition(byte packed)
        {
            byte value = (byte)(packed & 0xF0);
            value >>= 4;
            if (value == 0x0F) return null;
            return value;
        }

        private int? ConvertLowNibbleToColumnPosition(byte packed)
        {
            byte value = (byte)(packed & 0x0F);
            if (value == 0x0F) return null;
            return value;
        }

        private byte ConvertToPacketHighNibble(int? value)
        {
            // Values 0–13 move into bits 4–7; null and values of 14 or more give 0xF0, which
            // decodes as null.
            if (value.HasValue && value < 14) return (byte)((byte)value.Value << 4);
            return 0xF0;
        }

        private byte ConvertToPacketLowNibble(int? value)
        {
            // Low-nibble counterpart: values 0–13 are kept as they are, and null and values of 14
            // or more give 0x0F.
            if (value.HasValue && value < 14) return (byte)(value & 0x0F);
            return 0x0F;
        }
    }
}
