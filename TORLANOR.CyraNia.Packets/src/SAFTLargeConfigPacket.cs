/*
 * Parses and builds a 1023-byte large configuration packet carrying device identity, clock, units,
 * version numbers, counters, column layout, trim, four header lines, 25 user names and 15 items.
 * Initialize checks the length and passes bytes 0–122 plus 1005–1008 to an inner SAFTconfigPacket.
 * It then decodes each field from fixed offsets into properties, setting Units before Trim because
 * the Trim setter's range depends on Units. ToBytes writes the same offsets back into a zeroed
 * buffer, cutting strings to their slot sizes. Users and Items are fixed-size slot collections
 * used in both directions, with index and length checks in their indexers.
 */
using System;
using System.Text;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTLargeConfigPacket : ICyraNiaPacket
    {
        /// <summary>
        /// Backing store for MD5Hash; it starts as 16 zero bytes, so ToBytes can copy it even when
        /// nothing was assigned.
        /// </summary>
        byte[] md5Hash = new byte[16];

        /// <summary>
        /// Read from byte 98, where 1 gives MDY and any other value gives DMY; Initialize never
        /// produces Unknown.
        /// </summary>
        public enum DateFormat
        {
            Unknown = 0,
            DMY,
            MDY,
        }

        /// <summary>
        /// Read from byte 100, where 1 gives Hour24 and anything else gives Hour12.
        /// </summary>
        public enum TimeFormat
        {
            Unknown = 0,
            Hour12,
            Hour24,
        }

        public enum WhatToDoWithPacket
        {
            Unknown = 0,
            Retrieve,
            Set
        }

        /// <summary>
        /// Both collections start with every slot null, so ToBytes on a new packet writes zeroed
        /// user and item areas.
        /// </summary>
        public SAFTLargeConfigPacket()
        {
            Users = new UserCollection();
            Items = new ItemCollection();
        }

        public byte BatteryLevel { get; set; }

        public WhatToDoWithPacket CommandType { get; set; }

        public string CompanyName { get; set; }

        public string ConfigurationName { get; set; }

        public int? DateColumnPosition { get; set; }

        public string DeviceName { get; set; }

        public Version DeviceVersion { get; set; }

        /// <summary>
        /// Fixed wire size that Initialize demands; ToBytes returns a 1024-byte array whose extra
        /// last byte is set to 1.
        /// </summary>
        public int ExpectedNumberOfBytes
        {
            get { return 1023; }
        }

        /// <summary>
        /// Decoded from the whole of byte 122 and tested as flags to decide which of bytes
        /// 1005–1008 are read.
        /// </summary>
        public SAFTconfigPacket.CyraNiaExtendedSupport FirmwareSupport { get; set; }

        public DateFormat FormatOfDate { get; set; }

        public TimeFormat FormatOfTime { get; set; }

        public bool GenerateExceptionReport { get; set; }

        public string HeaderLine1 { get; set; }

        public string HeaderLine2 { get; set; }

        public string HeaderLine3 { get; set; }

        public string HeaderLine4 { get; set; }

        public int? HighLimitColumnPosition { get; set; }

        public ushort ImageSize { get; set; }

        public byte IndexOfFirstUser { get; set; }

        public SAFTconfigPacket InnerConfiguration { get; private set; }

        public int? ItemColumnPosition { get; set; }

        /// <summary>
        /// Set only when DelayedItems is supported: byte 1008 counts tens of seconds, so 6 gives 60
        /// seconds; otherwise it stays zero.
        /// </summary>
        public TimeSpan ItemDelay { get; set; }

        public ItemCollection Items { get; set; }

        public string Location { get; set; }

        public int? LowLimitColumnPosition { get; set; }

        /// <summary>
        /// The setter stores the given array itself, not a copy, so later changes to the caller's
        /// array show here; the array must hold exactly 16 bytes.
        /// </summary>
        public byte[] MD5Hash
        {
            get
            {
                return md5Hash;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value.Length != 16)
                {
                    throw new ArgumentException("MD5 hash must be 16 bytes in length", "value");
                }

                md5Hash = value;
            }
        }

        public int? NoteLimitColumnPosition { get; set; }

        public byte NumberOfChecklists { get; set; }

        public uint NumberOfHighAlarms { get; set; }

        /// <summary>
        /// Byte 43, plus byte 1005 when ExtendedItemRange is supported, so 100 and 20 give 120.
        /// </summary>
        public uint NumberOfItems { get; set; }

        public uint NumberOfLowAlarms { get; set; }

        public byte NumberOfRemedialItems { get; set; }

        public uint NumberOfSavedReadings { get; set; }

        public uint NumberOfUsers { get; set; }

        public byte NumberOfUsersInPacket { get; set; }

        public Version PCVersion { get; set; }

        public int PCVersionBuild
        {
            get
            {
                return PCVersion.Build;
            }
            set
            {
                if (PCVersion == null)
                {
                    PCVersion = new Version(0, 0, 0, 0);
                }
                PCVersion = new Version(PCVersion.Major >= 0 ? PCVersion.Major : 0, PCVersion.Minor >= 0 ? PCVersion.Minor : 0, value, PCVersion.Revision >= 0 ? PCVersion.Revision : 0);
            }
        }

        public int PCVersionMajor
        {
            get
            {
                return PCVersion.Major;
            }
            set
            {
                if (PCVersion == null)
                {
                    PCVersion = new Version(0, 0, 0, 0);
                }
                PCVersion = new Version(value, PCVersion.Minor >= 0 ? PCVersion.Minor : 0, PCVersion.Build >= 0 ? PCVersion.Build : 0, PCVersion.Revision >= 0 ? PCVersion.Revision : 0);
            }
        }

        public int PCVersionMinor
        {
            get
            {
                return PCVersion.Minor;
            }
            set
            {
                if (PCVersion == null)
                {
                    PCVersion = new Version(0, 0, 0, 0);
                }

                PCVersion = new Version(PCVersion.Major >= 0 ? PCVersion.Major : 0, value, PCVersion.Build >= 0 ? PCVersion.Build : 0, PCVersion.Revision >= 0 ? PCVersion.Revision : 0);
            }
        }

        public int PCVersionRevision
        {
            get
            {
                return PCVersion.Revision;
            }
            set
            {
                if (PCVersion == null)
                {
                    PCVersion = new Version(0, 0, 0, 0);
                }
                PCVersion = new Version(PCVersion.Major >= 0 ? PCVersion.Major : 0, PCVersion.Minor >= 0 ? PCVersion.Minor : 0, PCVersion.Build >= 0 ? PCVersion.Build : 0, value);
            }
        }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.LargeConfigurationPacket; }
        }

        public int? ReadingColumnPosition { get; set; }

        public DateTime RealTimeClock { get; set; }

        public int? SpareLimitColumnPosition { get; set; }

        decimal trim;

        /// <summary>
        /// Out-of-range values are replaced by 0 rather than rejected. The limit is ±5.4 when Units
        /// is DegreesF and ±3.0 otherwise, so 4.0 is kept in F but becomes 0 in C, and Units must
        /// be set first.
        /// </summary>
        public decimal Trim
        {
            get
            {
                return trim;
            }
            set
            {
                if (this.Units == SAFTconfigPacket.UnitsType.DegreesF)
                {
                    if (value > 5.4m || value < -5.4m)
                    {
                        trim = 0.0m;
                        return;
                    }
                }
                else if (value > 3.0m || value < -3.0m)
                {
                    trim = 0.0m;
                    return;
                }
                trim = value;
            }
        }

        public SAFTconfigPacket.UnitsType Units { get; set; }

        public int? UserColumnPosition { get; set; }

        public UserCollection Users { get; set; }

        /// <summary>
        /// Fills every property from a 1023-byte image; the units and support arguments are not
        /// read, because units come from byte 41 and support from byte 122. Layout: 0–122 header
        /// fields, 123–242 four 30-byte header lines, 243–244 image size, 245–644 twenty-five
        /// 16-byte users, 645–1004 fifteen 24-byte items, 1005–1008 extended values.
        /// </summary>
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            if (value.Length != ExpectedNumberOfBytes)
            {
                throw new ArgumentException("Large Config Packet not 1023 bytes in size", "value");
            }

            // Take the first 123 bytes and put them in a regular packet
            byte[] regularPacketBytes = new byte[127];
            System.Array.Copy(value, 0, regularPacketBytes, 0, 123);
            // Bytes 1005–1008 are appended at positions 123–126 to fill out the 127-byte inner
            // packet.
            System.Array.Copy(value, 1005, regularPacketBytes, 123, 4);

            InnerConfiguration = new SAFTconfigPacket();
            // The inner packet is decoded with Unknown units and support, independent of the
            // values this packet decodes below.
            InnerConfiguration.Initialize(regularPacketBytes, SAFTconfigPacket.UnitsType.Unknown, SAFTconfigPacket.CyraNiaExtendedSupport.Unknown);

            // Byte 122 also carries the exception-report bit (128), which is read separately
            // below.
            FirmwareSupport = (SAFTconfigPacket.CyraNiaExtendedSupport)Enum.ToObject(typeof(SAFTconfigPacket.CyraNiaExtendedSupport), value[122]);

            // Names are NUL-trimmed before MakeSafeString; the header lines and user names below
            // are not NUL-trimmed.
            DeviceName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 0, 16).Trim(new char[] { '\0' }));
            ConfigurationName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 16, 16).Trim(new char[] { '\0' }));

            try
            {
                // Byte 33 is month, 34 day, 35 the year counted from 2000, and 36–38 hour, minute
                // and second, each passed through FromBCD; byte 32 is not read.
                RealTimeClock = new DateTime(2000 + value[35].FromBCD(), value[33].FromBCD(), value[34].FromBCD(), value[36].FromBCD(), value[37].FromBCD(), value[38].FromBCD());
            }
            catch (Exception)
            {
                // An impossible date such as month 0 makes the DateTime constructor throw, and the
                // clock falls back to MinValue instead of failing the whole parse.
                RealTimeClock = DateTime.MinValue;
            }

            // Must stay before the Trim assignment, since the Trim setter picks its range from
            // Units.
            Units = value[41] == 1 ? SAFTconfigPacket.UnitsType.DegreesF : SAFTconfigPacket.UnitsType.DegreesC;
            NumberOfUsers = value[42];
            NumberOfItems = value[43];
            PCVersion = new Version(value[44], value[45], value[46], value[47]);
            DeviceVersion = new Version(value[48], value[49], value[50], value[51]);
            // Counters are two bytes in the host's byte order, as BitConverter reads them.
            NumberOfSavedReadings = BitConverter.ToUInt16(value, 52);
            NumberOfHighAlarms = BitConverter.ToUInt16(value, 54);
            NumberOfLowAlarms = BitConverter.ToUInt16(value, 56);
            CompanyName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 58, 20).Trim(new char[] { '\0' }));
            Location = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 78, 20).Trim(new char[] { '\0' }));
            FormatOfDate = value[98] == 1 ? DateFormat.MDY : DateFormat.DMY;
            BatteryLevel = value[99];
            FormatOfTime = value[100] == 1 ? TimeFormat.Hour24 : TimeFormat.Hour12;
            // MD5Hash returns the stored array, so copying into it through the getter fills the
            // new 16-byte buffer.
            MD5Hash = new byte[16];
            System.Array.Copy(value, 101, MD5Hash, 0, 16);
            // Each of bytes 117–120 packs two column positions, high nibble first, with 15 meaning
            // no column; 0x3F gives item column 3 and no user column.
            ItemColumnPosition = ConvertHighNibbleToColumnPosition(value[117]);
            UserColumnPosition = ConvertLowNibbleToColumnPosition(value[117]);
            DateColumnPosition = ConvertHighNibbleToColumnPosition(value[118]);
            ReadingColumnPosition = ConvertLowNibbleToColumnPosition(value[118]);
            HighLimitColumnPosition = ConvertHighNibbleToColumnPosition(value[119]);
            LowLimitColumnPosition = ConvertLowNibbleToColumnPosition(value[119]);
            NoteLimitColumnPosition = ConvertHighNibbleToColumnPosition(value[120]);
            SpareLimitColumnPosition = ConvertLowNibbleToColumnPosition(value[120]);
            // Byte 121 maps to value / 10 − 6, so 66 gives 0.6; a byte of 0 gives −6.0, which the
            // setter replaces with 0.
            Trim = ConvertFromTrim(value[121]);
            HeaderLine1 = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 123, 30));
            HeaderLine2 = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 153, 30));
            HeaderLine3 = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 183, 30));
            HeaderLine4 = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 213, 30));
            ImageSize = BitConverter.ToUInt16(value, 243);
            // Bit 128 of byte 122 is also part of the FirmwareSupport value decoded above.
            GenerateExceptionReport = (value[122] & 128) > 0;

            // Fresh collections drop any users or items left from an earlier Initialize.
            Users = new UserCollection();
            Items = new ItemCollection();

            for (int i = 0; i < 25; i++)
            {
                string s = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 245 + (i * 16), 16));
                // The UserCollection setter rejects null or empty strings, so blank slots are
                // skipped and stay null.
                if (!string.IsNullOrEmpty(s))
                {
                    Users[i] = s;
                }
            }

            for (int i = 0; i < 15; i++)
            {
                SAFTitemList.Item item = new SAFTitemList.Item();
                // Items are decoded with this packet's Units from byte 41, and all 15 slots are
                // filled, blank ones included.
                item.FromBytes(value, 645 + (i * 24), Units);
                // The ItemCollection setter throws if the decoded name is longer than 16
                // characters.
                Items[i] = item;
            }

            if (FirmwareSupport.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.ExtendedItemRange))
            {
                NumberOfItems += value[1005];
            }
            if (FirmwareSupport.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.RemedialActions))
            {
                NumberOfRemedialItems = value[1006];
            }
            if (FirmwareSupport.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.MultipleChecklists))
            {
                NumberOfChecklists = value[1007];
            }
            if (FirmwareSupport.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.DelayedItems))
            {
                ItemDelay = TimeSpan.FromSeconds(value[1008] * 10);
            }

        }

        /// <summary>
        /// Explicit interface member that forwards to the internal ToBytes.
        /// </summary>
        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }

        /// <summary>
        /// Writes into a zeroed 1024-byte buffer, so any null or unset field leaves its bytes at 0.
        /// Strings are encoded and cut at their slot size in bytes.
        /// </summary>
        internal byte[] ToBytes()
        {
            byte[] toPacket = new byte[1024];

            // Names longer than 16 encoded bytes are cut to 16, and shorter ones leave the rest of
            // the slot zero.
            if (DeviceName != null)
            {
                int len = EncodingExtensions.ST7032.GetByteCount(DeviceName);
                if (len > 16)
                {
                    len = 16;
                }
                Array.Copy(EncodingExtensions.ST7032.GetBytes(DeviceName), 0, toPacket, 0, len);
            }

            if (ConfigurationName != null)
            {
                int len = EncodingExtensions.ST7032.GetByteCount(ConfigurationName);
                if (len > 16)
                {
                    len = 16;
                }
                Array.Copy(EncodingExtensions.ST7032.GetBytes(ConfigurationName), 0, toPacket, 16, len);
            }


            // Day of week is stored as 1–7 with Sunday as 1, since DayOfWeek counts Sunday as 0.
            toPacket[32] = (byte)(((int)RealTimeClock.DayOfWeek) + 1);
            toPacket[33] = ((byte)(RealTimeClock.Month)).ToBCD();
            toPacket[34] = ((byte)(RealTimeClock.Day)).ToBCD();
            // The year is stored as an offset from 2000, mirroring 2000 + value[35] in Initialize.
            toPacket[35] = ((byte)(RealTimeClock.Year - 2000)).ToBCD();
            toPacket[36] = ((byte)(RealTimeClock.Hour)).ToBCD();
            toPacket[37] = ((byte)(RealTimeClock.Minute)).ToBCD();
            toPacket[38] = ((byte)(RealTimeClock.Second)).ToBCD();
            toPacket[39] = 0;
            toPacket[40] = (byte)(RealTimeClock.Hour >= 12 ? 64 : 0); //AM/PM - We don't use it, though it would be smarter to base it on 24 hour clock
            toPacket[41] = (byte)(Units == SAFTconfigPacket.UnitsType.DegreesF ? 1 : 0);
            // The counts are cast to a byte, which keeps only their low 8 bits.
            toPacket[42] = (byte)NumberOfUsers; // No Spares
            toPacket[43] = (byte)NumberOfItems; // No Spares
            // With no PCVersion, the four version bytes stay 0.
            if (PCVersion != null)
            {
                toPacket[44] = (byte)PCVersion.Major;
                toPacket[45] = (byte)PCVersion.Minor;
                toPacket[46] = (byte)PCVersion.Build;
                toPacket[47] = (byte)PCVersion.Revision;

            }

            if (DeviceVersion != null)
            {
                toPacket[48] = (byte)DeviceVersion.Major;
                toPacket[49] = (byte)DeviceVersion.Minor;
                toPacket[50] = (byte)DeviceVersion.Build;
                toPacket[51] = (byte)DeviceVersion.Revision;

            }

            // GetBytes of a uint gives four bytes and only the first two are copied; on a
            // little-endian host these are the low 16 bits, matching the ToUInt16 reads.
            Array.Copy(BitConverter.GetBytes(NumberOfSavedReadings), 0, toPacket, 52, 2);
            Array.Copy(BitConverter.GetBytes(NumberOfHighAlarms), 0, toPacket, 54, 2);
            Array.Copy(BitConverter.GetBytes(NumberOfLowAlarms), 0, toPacket, 56, 2);
            // Spares                    
            if (CompanyName != null)
            {
                // Company name and location are read from 20-byte slots (58–77 and 78–97) but cut
                // to 16 bytes here, so bytes 74–77 and 94–97 stay 0.
                int len = EncodingExtensions.ST7032.GetByteCount(CompanyName);
                if (len > 16)
                {
                    len = 16;
                }
                Array.Copy(EncodingExtensions.ST7032.GetBytes(CompanyName), 0, toPacket, 58, len);
            }

            if (Location != null)
            {
                int len = EncodingExtensions.ST7032.GetByteCount(Location);
                if (len > 16)
                {
                    len = 16;
                }
                Array.Copy(EncodingExtensions.ST7032.GetBytes(Location), 0, toPacket, 78, len);
            }

            if (FormatOfDate == DateFormat.MDY)
            {
                toPacket[98] = 1;
            }
            else
            {
                toPacket[98] = 0;
            }

            toPacket[100] = (byte)(FormatOfTime == TimeFormat.Hour24 ? 1 : 0);

            // The MD5Hash setter rejects null and wrong lengths, so this copy always has 16 bytes
            // to read.
            Array.Copy(MD5Hash, 0, toPacket, 101, 16);

            // Each byte is a high nibble plus a low nibble. Null positions and positions above 13
            // are written as 15, which Initialize reads back as null; item 2 with no user gives
            // 0x2F.
            toPacket[117] = (byte)(ConvertToPacketHighNibble(ItemColumnPosition) + ConvertToPacketLowNibble(UserColumnPosition));
            toPacket[118] = (byte)(ConvertToPacketHighNibble(DateColumnPosition) + ConvertToPacketLowNibble(ReadingColumnPosition));
            toPacket[119] = (byte)(ConvertToPacketHighNibble(HighLimitColumnPosition) + ConvertToPacketLowNibble(LowLimitColumnPosition));
            toPacket[120] = (byte)(ConvertToPacketHighNibble(NoteLimitColumnPosition) + ConvertToPacketLowNibble(SpareLimitColumnPosition));
            // Inverse of ConvertFromTrim: 0.6 becomes 66.
            toPacket[121] = ConvertToTrim(Trim);
            // Only the exception-report bit is written into byte 122.
            toPacket[122] = (byte)(GenerateExceptionReport ? 128 : 0);

            // Header lines take 30 bytes each at 123, 153, 183 and 213, and a null or empty line
            // leaves its slot zero.
            if (!string.IsNullOrEmpty(HeaderLine1))
            {
                byte[] lineBytes = EncodingExtensions.ST7032.GetBytes(HeaderLine1);
                int len = lineBytes.Length;
                if (len > 30)
                {
                    len = 30;
                }
                Array.Copy(lineBytes, 0, toPacket, 123, len);
            }

            if (!string.IsNullOrEmpty(HeaderLine2))
            {
                byte[] lineBytes = EncodingExtensions.ST7032.GetBytes(HeaderLine2);
                int len = lineBytes.Length;
                if (len > 30)
                {
                    len = 30;
                }
                Array.Copy(lineBytes, 0, toPacket, 153, len);
            }

            if (!string.IsNullOrEmpty(HeaderLine3))
            {
                byte[] lineBytes = EncodingExtensions.ST7032.GetBytes(HeaderLine3);
                int len = lineBytes.Length;
                if (len > 30)
                {
                    len = 30;
                }
                Array.Copy(lineBytes, 0, toPacket, 183, len);
            }

            if (!string.IsNullOrEmpty(HeaderLine4))
            {
                byte[] lineBytes = EncodingExtensions.ST7032.GetBytes(HeaderLine4);
                int len = lineBytes.Length;
                if (len > 30)
                {
                    len = 30;
                }
                Array.Copy(lineBytes, 0, toPacket, 213, len);
            }

            Array.Copy(BitConverter.GetBytes(ImageSize), 0, toPacket, 243, 2);

            // An empty user slot encodes an empty string, leaving its 16 bytes zero.
            for (int i = 0; i < 25; i++)
            {
                byte[] userBytes = EncodingExtensions.ST7032.GetBytes(Users[i] ?? string.Empty);
                int len = userBytes.Length;
                if (len > 16)
                {
                    len = 16;
                }
                Array.Copy(userBytes, 0, toPacket, 245 + (i * 16), len);
            }

            // Empty slots leave their 24 bytes zeroed.
            for (int i = 0; i < 15; i++)
            {
                if (Items[i] != null)
                {
                    byte[] itemBytes = Items[i].ToBytes();
                    Array.Copy(itemBytes, 0, toPacket, 645 + (i * 24), 24);
                }

            }

            // The byte past the 1023-byte image is set to 1.
            toPacket[1023] = 1;
            return toPacket;
        }

        /// <summary>
        /// For example, 60 gives 0.0, 30 gives −3.0 and 90 gives 3.0.
        /// </summary>
        private decimal ConvertFromTrim(byte value)
        {
            decimal calcTrim = value;
            calcTrim /= 10.0m;
            calcTrim -= 6.0m;

            return calcTrim;
        }

        /// <summary>
        /// Masks and shifts the top four bits, so 0xA3 gives 10 and 0xF0 through 0xFF give null.
        /// </summary>
        private int? ConvertHighNibbleToColumnPosition(byte packed)
        {
            byte result = (byte)(packed & 0xF0);
            result >>= 4;
            if (result == 15)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// 0xA3 gives 3, and any byte ending in F gives null.
        /// </summary>
        private int? ConvertLowNibbleToColumnPosition(byte packed)
        {
            byte result = (byte)(packed & 0x0F);
            if (result == 15)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Values up to 13 shift into the top four bits, so 5 gives 0x50; null or anything above 13
        /// gives 0xF0, the no-column marker.
        /// </summary>
        private byte ConvertToPacketHighNibble(int? value)
        {
            if (value.HasValue)
            {
                if (value <= 13 && value.HasValue)
                {
                    return (byte)((byte)value.Value << 4);
                }
                return 0xF0;
            }

            return 0xF0;
        }

        /// <summary>
        /// Same rule as the high nibble but unshifted: 5 gives 0x05, and null or anything above 13
        /// gives 0x0F.
        /// </summary>
        private byte ConvertToPacketLowNibble(int? value)
        {
            if (value.HasValue)
            {
                if (value <= 13 && value.HasValue)
                {
                    return (byte)value.Value;
                }
                return 0xF;
            }

            return 0xF;
        }

        /// <summary>
        /// Adds 6, scales by 10 and truncates toward zero in the cast, so −0.55 gives 54.5 and
        /// writes 54. Since the Trim setter keeps values within ±5.4, the result stays in 6–114.
        /// </summary>
        private byte ConvertToTrim(decimal value)
        {
            value += 6.0m;
            value *= 10.0m;
            return (byte)value;
        }

        /// <summary>
        /// Holds 25 fixed user-name slots matching the 25 16-byte user areas of the packet; unset
        /// slots read as null.
        /// </summary>
        public class UserCollection
        {
            private readonly string[] userRaw;

            public UserCollection()
            {
                userRaw = new string[25];
            }

            public string this[int i]
            {
                get
                {
                    // Indices outside 0–24 throw rather than growing the collection.
                    if (i < 0 || i > 24)
                    {
                        throw new ArgumentOutOfRangeException("i");
                    }
                    return userRaw[i];
                }
                set
                {
                    if (i < 0 || i > 24)
                    {
                        throw new ArgumentOutOfRangeException("i");
                    }
                    // Once a slot is set it cannot be cleared, because null and empty are
                    // rejected; the length is checked in characters, not encoded bytes.
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (value.Length > 16)
                    {
                        throw new ArgumentOutOfRangeException("The parameter value must be 16 characters or less", "value");
                    }

                    userRaw[i] = value;
                }
            }
        }

        /// <summary>
        /// Holds 15 fixed item slots matching the 15 24-byte item areas at offset 645.
        /// </summary>
        public class ItemCollection
        {
            private readonly SAFTitemList.Item[] listOfItems;

            public ItemCollection()
            {
                listOfItems = new SAFTitemList.Item[15];
            }

            public SAFTitemList.Item this[int i]
            {
                get
                {
                    if (i < 0 || i > 14)
                    {
                        throw new ArgumentOutOfRangeException("i");
                    }
                    return listOfItems[i];
                }
                set
                {
                    if (i < 0 || i > 14)
                    {
                        throw new ArgumentOutOfRangeException("i");
                    }
                    // Null items and items with null names are both rejected, so a filled slot can
                    // be replaced but not cleared.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (value.Name == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    if (value.Name.Length > 16)
                    {
                        throw new ArgumentOutOfRangeException("The parameter value must be 16 characters or less", "value");
                    }

                    listOfItems[i] = value;
                }
            }
        }
    }
}
