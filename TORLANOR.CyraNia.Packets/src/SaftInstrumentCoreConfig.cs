/*
 * Converts the instrument core configuration packet to and from bytes at fixed offsets. Initialize
 * reads a received buffer field by field: text through the ST7032 encoding, times as six BCD bytes
 * through ExtensionMethods.MakeDateTime, and multi-byte numbers through BitConverter in the
 * machine's byte order. ToBytes builds a 128-byte buffer using the same offsets for the fields it
 * sends. Firmware version, counters, battery level, calibration and selection values are read by
 * Initialize but left as zero by ToBytes.
 */
using System;
using System.Text;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// This is a class to represent the Instrument Configuration Command type packet
    /// </summary>
    public class SaftInstrumentCoreConfig : ICyraNiaPacket
    {
        #region Fields

        /// <summary>
        /// Starts empty so a new instance writes an all-zero name field.
        /// </summary>
        private string deviceName = string.Empty;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Taken from the single byte at offset 51, so it ranges 0-255.
        /// </summary>
        public decimal BatteryLevelPercentage { get; set; }
        /// <summary>
        /// Decoded from 8-byte doubles at offsets 71 and 79; they become 0 when decoding fails.
        /// </summary>
        public decimal Calibration0Value { get; private set; }
        public decimal Calibration1000Value { get; private set; }
        public ushort CalibrationCJCValue { get; private set; }
        /// <summary>
        /// Date format
        /// </summary>
        public SAFTconfigPacket.DateFormat DateFormat { get; set; }
        /// <summary>
        /// Device firmware version
        /// </summary>
        public Version DeviceFirmwareVersion { get; set; }
        /// <summary>
        /// Device Name (2000 series = SAF2K, 4000 series = SAF4K, ME21X = ME21X)
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                // The 30-character limit matches the 30-byte name field, but ToBytes cuts on
                // encoded byte count, not character count.
                if (value == null)
                    throw new ArgumentNullException("value");

                if (value.Length > 30)
                    throw new ArgumentOutOfRangeException("value", "string must be less than 30 charachters in length");

                this.deviceName = value;
            } 
        }
        /// <summary>
        /// ToBytes produces 128 bytes, and Initialize reads no further than offset 126.
        /// </summary>
        public int ExpectedNumberOfBytes
        {
            get { return 1023; }
        }
        /// <summary>
        /// Raw readings at offsets 89 and 91.
        /// </summary>
        public ushort LastCJCReadingRaw { get; private set; }
        public ushort LastInput1RawRead { get; private set; }
        /// <summary>
        /// BCD time at offsets 93-98, or DateTime.MinValue when those bytes are not a valid time.
        /// </summary>
        public DateTime LastTurnOnTime { get; private set; }
        public byte[] MD5ImageHash { get; set; }
        /// <summary>
        /// Units type - Degrees F or C
        /// </summary>
        public SAFTconfigPacket.UnitsType MeasurementUnits { get; set; }
        /// <summary>
        /// Number of configurations supported by the instrument (0-80)
        /// </summary>
        public byte NumberOfConfigurationsSupported { get; private set; }
        /// <summary>
        /// Number of configurations currently loaded into the instrument (0-80)
        /// </summary>
        public byte NumberOfConfigurationsValid { get; set; }
        /// <summary>
        /// Counts at offsets 45, 47, 49 and 125, each two bytes.
        /// </summary>
        public ushort NumberOfHighAlarmsLogged { get; set; }
        public ushort NumberOfLowAlarmsLogged { get; set; }
        public ushort NumberOfNoItemsLogged { get; set; }
        public ushort NumberOfReadingsStored { get; set; }
        /// <summary>
        /// PC Software Version
        /// </summary>
        public Version PCSoftwareVersion { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.V2InstrumentCore; }
        }

        /// <summary>
        /// BCD time at offsets 30-35, or DateTime.MinValue when not valid.
        /// </summary>
        public DateTime RealTimeClock { get; set; }
        /// <summary>
        /// The request source ID defined by the request packet (Used to tell 
        /// who had written the last configuration to the SAFT-LOG)
        /// </summary>
        public uint RequestSourceID { get; set; }
        /// <summary>
        /// Offsets 99, 100-101 and 102.
        /// </summary>
        public byte SelectedChecklist { get; set; }
        public ushort SelectedItem { get; set; }
        public byte SelectedUser { get; set; }
        /// <summary>
        /// Time format
        /// </summary>
        public SAFTconfigPacket.TimeFormat TimeFormat { get; set; }
        /// <summary>
        /// Calibration "trim" added to inputs
        /// </summary>
        public decimal Trim { get; set; }


        /// <summary>
        /// Offsets 107 (four bytes), 111 (an 8-byte double) and 119-124 (BCD time).
        /// </summary>
        public uint ImageLength { get; set; }
        public DateTime InstrumentTrimmedAt { get; set; }
        public decimal InstrumentTrim { get; set; }
        #endregion Properties

        #region Implementation of ICyraNiaPacket

        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            // Name bytes 0-29 with trailing NUL padding removed.
            this.DeviceName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, 0, 30).Trim('\0'));
            // Reads month, day, year, hour, minute, second in that order; for example 0x07 0x15
            // 0x23 0x14 0x30 0x05 gives 15 July 2023 14:30:05, since FromBCD(0x23) = 3 + 2*10. A
            // year outside 12-60, a non-BCD byte or an impossible date such as 31 February yields
            // null.
            DateTime? time = ExtensionMethods.MakeDateTime(value, 30);
            this.RealTimeClock = time.HasValue ? time.Value : DateTime.MinValue;
            // Each of the four version parts is one byte.
            this.PCSoftwareVersion = new Version(value[37], value[38], value[39], value[40]);
            this.DeviceFirmwareVersion = new Version(value[41], value[42], value[43], value[44]);
            this.NumberOfReadingsStored = BitConverter.ToUInt16(value, 45);
            this.NumberOfHighAlarmsLogged = BitConverter.ToUInt16(value, 47);
            this.NumberOfLowAlarmsLogged = BitConverter.ToUInt16(value, 49);
            this.NumberOfNoItemsLogged = BitConverter.ToUInt16(value, 125);
            this.BatteryLevelPercentage = value[51];

            this.MD5ImageHash = new byte[16];
            Array.Copy(value, 52, this.MD5ImageHash, 0, 16);

            // Byte 68 holds three flags: 0x80 for Fahrenheit, 0x40 for month-first dates and 0x20
            // for the 24-hour clock; ToBytes sets the same bits.
            this.MeasurementUnits = ((value[68] & 0x80) > 0 ? SAFTconfigPacket.UnitsType.DegreesF : SAFTconfigPacket.UnitsType.DegreesC);
            this.DateFormat = ((value[68] & 0x40) > 0 ? SAFTconfigPacket.DateFormat.MDY : SAFTconfigPacket.DateFormat.DMY);
            this.TimeFormat = ((value[68] & 0x20) > 0 ? SAFTconfigPacket.TimeFormat.Hour24 : SAFTconfigPacket.TimeFormat.Hour12);
            this.NumberOfConfigurationsValid = value[69];
            this.NumberOfConfigurationsSupported = value[70];
            // Any exception here leaves 0; casting a NaN or out-of-range double to decimal throws
            // OverflowException.
            try
            {
                this.Calibration0Value = (decimal)BitConverter.ToDouble(value, 71);
            }
            catch
            {
                Calibration0Value = 0.0M;
            }
            try
            {
                this.Calibration1000Value = (decimal)BitConverter.ToDouble(value, 79);
            }
            catch
            {
                Calibration1000Value = 0.0M;
            }
            try
            {
                this.CalibrationCJCValue = BitConverter.ToUInt16(value, 87);
            }
            catch
            {
                CalibrationCJCValue = 0;
            }
            this.LastCJCReadingRaw = BitConverter.ToUInt16(value, 89);
            this.LastInput1RawRead = BitConverter.ToUInt16(value, 91);
            time = ExtensionMethods.MakeDateTime(value, 93);
            this.LastTurnOnTime = time.HasValue ? time.Value : DateTime.MinValue;
            this.SelectedChecklist = value[99];
            this.SelectedItem = BitConverter.ToUInt16(value, 100);
            this.SelectedUser = value[102];
            this.RequestSourceID = BitConverter.ToUInt32(value, 103);
            this.ImageLength = BitConverter.ToUInt32(value, 107);
            // Only OverflowException is caught here, so any other exception leaves Initialize.
            try
            {
                this.InstrumentTrim = (decimal)BitConverter.ToDouble(value, 111);
            }
            catch(OverflowException)
            {
                InstrumentTrim = 0.0M;
            }
            time = ExtensionMethods.MakeDateTime(value, 119);
            this.InstrumentTrimmedAt = time.HasValue ? time.Value : DateTime.MinValue;
        }
        public byte[] ToBytes()
        {
            // Bytes not set below stay zero.
            byte[] answer = new byte[128];
            int charSize;

            if (this.DeviceName != null)
            {
                // The encoded name is cut to its first 30 bytes so it cannot run into the clock at
                // offset 30.
                charSize = EncodingExtensions.ST7032.GetByteCount(StringChecks.MakeSafeString(DeviceName));
                if (charSize > 30)
                    charSize = 30;
                Array.Copy(EncodingExtensions.ST7032.GetBytes(StringChecks.MakeSafeString(DeviceName)), 0, answer, 0, charSize);
            }
            // Written in the order MakeDateTime reads. A year after 2099 gives a value over 99, so
            // ToBCD throws, and nothing here catches it.
            answer[30] = ((byte)this.RealTimeClock.Month).ToBCD();
            answer[31] = ((byte)this.RealTimeClock.Day).ToBCD();
            answer[32] = (byte)(this.RealTimeClock.Year - 2000);// This value is trustworthy until the year 2100 or so LOL
            answer[32] = answer[32].ToBCD();
            answer[33] = ((byte)this.RealTimeClock.Hour).ToBCD();
            answer[34] = ((byte)this.RealTimeClock.Minute).ToBCD();
            answer[35] = ((byte)this.RealTimeClock.Second).ToBCD();
            // Byte 36 gets 0x40 for the afternoon, from 12:00. Initialize never reads this byte.
            answer[36] = (byte)(this.RealTimeClock.Hour >= 12 ? 0x40 : 0); //AM/PM bit
            // When null the version bytes stay zero; a Version made from only major and minor has
            // Build and Revision of -1, written as 0xFF.
            if (this.PCSoftwareVersion != null)
            {
                answer[37] = (byte)this.PCSoftwareVersion.Major;
                answer[38] = (byte)this.PCSoftwareVersion.Minor;
                answer[39] = (byte)this.PCSoftwareVersion.Build;
                answer[40] = (byte)this.PCSoftwareVersion.Revision;
            }

            // The source array must hold at least 16 bytes; a null hash is sent as sixteen 0xFF
            // bytes.
            if (this.MD5ImageHash != null)
            {
                Array.Copy(this.MD5ImageHash, 0, answer, 52, 16);
            }
            else
            {
                for (int i = 0; i < 16; ++i)
                {
                    answer[52 + i] = 0xFF;
                }
            }
            if (this.MeasurementUnits == SAFTconfigPacket.UnitsType.DegreesF) // degrees F
                answer[68] |= 0x80;
            if( this.DateFormat == SAFTconfigPacket.DateFormat.MDY) // MDY instead of DMY
                answer[68] |= 0x40;
            if (this.TimeFormat == SAFTconfigPacket.TimeFormat.Hour24) // and 24 Hr clock instead of a 12 hr one!
                answer[68] |= 0x20;

            // Only the valid count is sent; byte 70, the supported count, stays zero.
            answer[69] = this.NumberOfConfigurationsValid;
            Array.Copy(BitConverter.GetBytes(RequestSourceID), 0, answer, 103, 4);
            Array.Copy(BitConverter.GetBytes(ImageLength), 0, answer, 107, 4);
            // Decimal to double can lose digits, so a trim read back may differ slightly.
            Array.Copy(BitConverter.GetBytes((double)InstrumentTrim), 0, answer, 111, 8);
            // If ToBCD throws partway, the property becomes DateTime.MinValue and any bytes
            // already written stay. For example a year of 2150 writes month and day at 119-120,
            // then throws at the year.
            try
            {
                answer[119] = ((byte)this.InstrumentTrimmedAt.Month).ToBCD();
                answer[120] = ((byte)this.InstrumentTrimmedAt.Day).ToBCD();
                answer[121] = (byte)(this.InstrumentTrimmedAt.Year - 2000);// This value is trustworthy until the year 2100 or so LOL
                answer[121] = answer[121].ToBCD();
                answer[122] = ((byte)this.InstrumentTrimmedAt.Hour).ToBCD();
                answer[123] = ((byte)this.InstrumentTrimmedAt.Minute).ToBCD();
                answer[124] = ((byte)this.InstrumentTrimmedAt.Second).ToBCD();
            }
            catch(Exception)
            {
                this.InstrumentTrimmedAt = DateTime.MinValue;
            }
            return answer;
        }

        #endregion Implementation of ICyraNiaPacket
    }
}
