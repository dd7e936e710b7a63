using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// The data for a full 3.2.0 checklist and its details items
    /// </summary>
    public class SAFTChecklistPacket : ICyraNiaPacket
    {
        /// <summary>
        /// The storage for the company name (from base packet) eg company this instrument
        /// was supplied to
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// The name of this checklist, or empty if not in use
        /// </summary>
        public string ChecklistName { get; set; }

        /// <summary>
        /// The number of this checklist, between zero and nine
        /// </summary>
        public byte ChecklistNumber { get; set; }

        /// <summary>
        /// What column number should the date string be printed in, or null for default placement in column three
        /// </summary>
        public int? DateColumnPosition { get; set; }

        /// <summary>
        /// What size packet is expected when converting a network byte array into this structure
        /// </summary>
        public int ExpectedNumberOfBytes
        {
            // The packet is 1344 bytes, but the fields in use end at byte 1320; the remaining
            // bytes stay zero when encoded.
            get { return 1344; }
        }
        
        /// <summary>
        /// The value of the item delay for the entire checklist
        /// </summary>
        public byte GlobalItemDelay { get; set; }

        /// <summary>
        /// The header line strings
        /// </summary>
        public string[] HeaderLine
        {
            get
            {
                return headerLine;
            }
            set
            {
                headerLine = value;
            }
        }

        /// <summary>
        /// What column number should the high alarm string be printed in, or null for default placement in column five
        /// </summary>
        public int? HighLimitColumnPosition { get; set; }

        /// <summary>
        /// The first item (first gridline) in this checklist
        /// </summary>
        public SAFTitemList.Item Item0 { get; set; }

        /// <summary>
        /// The second item in this checklist
        /// </summary>
        public SAFTitemList.Item Item1 { get; set; }

        /// <summary>
        /// What column number should the item title be printed in, or null for default placement in column one
        /// </summary>
        public int? ItemColumnPosition { get; set; }

        /// <summary>
        /// The storage for the location eg what site this instrument was shipped to
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// What column number should the low alarm string be printed in, or null for default placement in column six
        /// </summary>
        public int? LowLimitColumnPosition { get; set; }

        /// <summary>
        /// What column number should the note string be printed in, or null for default placement in column seven
        /// </summary>
        public int? NoteLimitColumnPosition { get; set; }

        /// <summary>
        /// How many items are there (grid lines)
        /// </summary>
        public uint NumberOfItems { get; set; }

        /// <summary>
        /// The total number of remedial actions in this checklist
        /// </summary>
        public uint NumberOfTemperatureCorrectiveActions { get; set; }

        /// <summary>
        /// The total number of yes and no remedial actions in this checklist
        /// </summary>
        public uint NumberOfYesNoCorrectiveActions { get; set; }

        /// <summary>
        /// How many items are stored in this checklist (ie with times, temperatures and serial numbers)
        /// </summary>
        public uint NumberOfReadingsSavedInChecklist { get; set; }

        /// <summary>
        /// How many trips did this checklist go through the HI alarm fo the sensor
        /// </summary>
        public uint NumberOfHighAlarmReadingsSavedInChecklist { get; set; }

        /// <summary>
        /// How many trips did this checklist go through the LO alarm fo the sensor
        /// </summary>
        public uint NumberOfLowAlarmReadingsSavedInChecklist { get; set; }

        /// <summary>
        /// What number of items did not have readings stored in them
        /// </summary>
        public uint NumberOfNoReadingsSavedInChecklist { get; set; }


        /// <summary>
        /// The total number of names in the checklist (the uniqie users that could sign it
        /// </summary>
        public uint NumberOfUsers { get; set; }

        /// <summary>
        /// What network packet ID this is mapped to
        /// </summary>
        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.V2Checklist; }
        }

        /// <summary>
        /// What column number should the reading be printed in, or null for default placement in column four
        /// </summary>
        public int? ReadingColumnPosition { get; set; }

        /// <summary>
        /// The collection of all temperature based remedial actions
        /// </summary>
        public string[] TemperatureCorrectiveActions
        {
            get
            {
                return remedialActionStorage;
            }
            set
            {
                remedialActionStorage = value;
            }
        }

        /// <summary>
        /// The collection of all yes and no based remedial actions
        /// </summary>
        public string[] YesNoCorrectiveActions
        {
            get
            {
                return yesNoCorrectiveActionsStorage;
            }
            set
            {
                yesNoCorrectiveActionsStorage = value;
            }
        }

        /// <summary>
        /// What id number of PC or app requested this
        /// </summary>
        public uint RequestSourceID { get; set; }

        /// <summary>
        /// What column number should the default string be printed in, or null for default placement in column eight
        /// </summary>
        public int? SpareLimitColumnPosition { get; set; }

        /// <summary>
        /// What column number should the user's name be printed in, or null for default placement in column 2
        /// </summary>
        public int? UserColumnPosition { get; set; }

        /// <summary>
        /// The collection of all names of users allowed to sign the checklist
        /// </summary>
        public string[] Users
        {
            get
            {
                return users;
            }
            set
            {
                users = value;
            }
        }

        /// <summary>
        /// The units that this configuration was stored in (for temperature restriction and conversion purposes)
        /// </summary>
        public SAFTconfigPacket.UnitsType Units { get; set; }

        /// <summary>
        /// NOT IN SPECIFICATION AS UPDATED ON V2 Product(!!) : Are we to automatically run and save an exception report when this collection run is completed
        /// </summary>
        public bool GenerateExceptionReport { get; set; }

        /// <summary>
        /// For a given item number (0-167) see if the item ahs its item specific delay working for it or
        /// if the global delay defintion applies
        /// </summary>
        /// <param name="index">Which entity id (from 0 to 167)</param>
        /// <returns>True if this item has a dedicated delay defined for it, false if default checklist delay is used</returns>
        public bool GetItemDelay(int index)
        {
            // A bit map of 38 bytes gives 304 bits, one for each item; for example index 13 maps
            // to byte 1, bit 5.
            int byteid = index / 8;
            int offset = index - byteid * 8;
            // No range check is made; an index of 304 or more, or a negative one, throws
            // IndexOutOfRangeException.
            return (itemDelayStorageBytes[byteid] & 1 << offset) > 0;
        }


        /// <summary>
        /// Initialise this packet from a corresponding network packet of the right size
        /// </summary>
        /// <param name="source">The network data received from an instrument containing product config data</param>
        /// <param name="units">The unit mode to use when reporting temperatures</param>        
        /// <param name="instrumentSupport">The extended number bytes that request was made on</param>        
        public void Initialize(byte[] source, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            // Units are read first because Item0 and Item1 decode their temperatures with them
            // further down.
            Units = (SAFTconfigPacket.UnitsType)source[1010];

            ChecklistNumber = source[0];
            // Fixed width text fields are padded with zero bytes, so trailing NULs are trimmed
            // before the text is made safe.
            ChecklistName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 1, 30).Trim('\0'));
            NumberOfUsers = source[31];
            // The item count is two bytes, but the user and corrective action counts are single
            // bytes, so values above 255 for those cannot be sent.
            NumberOfItems = BitConverter.ToUInt16(source, 32);
            NumberOfTemperatureCorrectiveActions = source[34];
            // The yes/no count lives at 1311, after the main block, beside the other fields added
            // later.
            NumberOfYesNoCorrectiveActions = source[1311];
            CompanyName = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 35, 30).Trim('\0'));
            Location = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 65, 30).Trim('\0'));
            
            // Each byte at 95 to 98 packs two column positions, high nibble first; a nibble of 0xF
            // means default placement (null).
            ItemColumnPosition = ConvertHighNibbleToColumnPosition(source[95]);
            UserColumnPosition = ConvertLowNibbleToColumnPosition(source[95]);
            
            DateColumnPosition = ConvertHighNibbleToColumnPosition(source[96]);
            ReadingColumnPosition = ConvertLowNibbleToColumnPosition(source[96]);
           
            HighLimitColumnPosition = ConvertHighNibbleToColumnPosition(source[97]);
            LowLimitColumnPosition = ConvertLowNibbleToColumnPosition(source[97]);
            
            NoteLimitColumnPosition = ConvertHighNibbleToColumnPosition(source[98]);
            SpareLimitColumnPosition = ConvertLowNibbleToColumnPosition(source[98]);

            GlobalItemDelay = source[99];

            // Users, header lines and action lists fill the existing arrays in place; setting any
            // of them to a shorter array or null makes this throw.
            for (int c = 0; c < 25; c++)
            {
                Users[c] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 100 + (c * 16), 16).Trim('\0'));
            }

            for (int c = 0; c < 4; c++)
            {
                HeaderLine[c] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 500 + (c * 30), 30).Trim('\0'));
            }

            for (int c = 0; c < 10; c++)
            {
                TemperatureCorrectiveActions[c] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 620 + (c * 30), 30).Trim('\0'));
            }

            for (int c = 0; c < 10; c++)
            {
                // The yes/no actions span 1011 to 1310 and so overlap the units byte at 1010 only
                // at its edge; the bytes 1011 and up share space with nothing else.
                YesNoCorrectiveActions[c] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(source, 1011 + (c * 30), 30).Trim('\0'));
            }


            // 38 bytes at 920 to 957 sit directly before Item0 at 958.
            Array.Copy(source, 920, itemDelayStorageBytes, 0, 38);

            Item0 = new SAFTitemList.Item();
            Item0.FromBytes(source, 958, Units);

            Item1 = new SAFTitemList.Item();
            Item1.FromBytes(source, 982, Units);

            // The source ID at 1006 to 1009 is followed by the units byte at 1010.
            RequestSourceID = BitConverter.ToUInt32(source, 1006);

            GenerateExceptionReport = source[1312] > 0;

            // These saved reading counts are decoded but never written by ToBytes, so they are
            // zero on a round trip.
            NumberOfReadingsSavedInChecklist = BitConverter.ToUInt16(source, 1313);
            NumberOfHighAlarmReadingsSavedInChecklist = BitConverter.ToUInt16(source, 1315);
            NumberOfLowAlarmReadingsSavedInChecklist = BitConverter.ToUInt16(source, 1317);
            NumberOfNoReadingsSavedInChecklist = BitConverter.ToUInt16(source, 1319);
        }

        /// <summary>
        /// Extracts the column position value from the high nibble of a byte
        /// </summary>
        /// <param name="packed">The byte to extract the lower position from</param>
        /// <returns>The first nibble of the byte converted to a column value</returns>
        private int? ConvertHighNibbleToColumnPosition(byte packed)
        {
            // For example 0x3F gives a high column of 3 and a low nibble of 0xF, which reads as
            // null.
            byte result = (byte)(packed & 0xF0);    // We only want the top nibble
            result = (byte)(result >> 4);       // First nibble => low nibble (upto 0x0F)
            if (result == 0x0F)
            {
                return null;                    // if no column specfic return 0xF
            }


            return result;
        }

        /// <summary>
        /// Extracts the column position value from the low nibble of a byte
        /// </summary>
        /// <param name="packed">The byte to extract the lower position from</param>
        /// <returns>The first nibble of the byte converted to a column value</returns>
        private int? ConvertLowNibbleToColumnPosition(byte packed)
        {
            byte result = (byte)(packed & 0x0F);    // We only want the bottom nibble
            if (result == 0x0F)
            {
                return null;                    // if no column specfic return 0xF
            }

            return result;
        }

        /// <summary>
        /// Converts an int column position value to the start of a byte of packet
        /// </summary>
        /// <param name="value">An int column position, or null if not applicable</param>
        /// <returns>A byte with the high nibble containing valid data or 0xF in case of null</returns>
        private byte ConvertToPacketHighNibble(int? value)
        {
            // Values 14 and above, and null, all encode as 0xF; a column of 14 therefore reads
            // back as null. Negative values pass this test and are cast to byte unchanged.
            if (value.HasValue && value < 14)
            {
                return (byte)((byte)value << 4);
            }
            else
            {
                return 0xF0;
            }
        }

        /// <summary>
        /// Converts an int column position value to the start of a byte of packet
        /// </summary>
        /// <param name="value">An int column position, or null if not applicable</param>
        /// <returns>A byte with the low nibble containing valid data or 0x0F in case of null</returns>
        private byte ConvertToPacketLowNibble(int? value)
        {
            if (value.HasValue && value < 14)
            {
                // Masking keeps the result in the low nibble so that adding it to the high nibble
                // in ToBytes works as a bitwise OR.
                return (byte)((byte)value & 0x0f);
            }
            else
            {
                return 0x0F;
            }
        }

        /// <summary>
        /// For a given item (grid line/assest/entity) inside this checklist set the delay value to be
        /// </summary>
        /// <param name="index">Which entity id the value applies to (0-167)</param>
        /// <param name="value">True if this item has a dedicated delay defined for it, false if default checklist delay is used</param>
        public void SetItemDelay(int index, bool value)
        {
            int byteid = index / 8;
            int offset = index - byteid * 8;
            if (value)
            {
                itemDelayStorageBytes[byteid] |= (byte)(1 << offset);
            }
            else
            {
                // Clears only this item's bit and leaves the other seven items in the same byte
                // untouched.
                itemDelayStorageBytes[byteid] &= (byte)~(1 << offset);
            }
        }


        /// <summary>
        /// Copies a string value to a packet offset (for later convertion to bytes) but ensure that the copy
        /// cannot overrun in case of accidentally long string being but into the object by the end user
        /// </summary>
        /// <param name="value">The source string to copy into destination</param>
        /// <param name="destination">The destination array who may get overwritten</param>
        /// <param name="offset">The starting position in the destination buffer</param>
        /// <param name="count">How many bytes to write maximum</param>
        private void SafeCopyStringToBytes(string value, byte[] destination, int offset, int count = 30)
        {
            if (value != null)
            {
                // The byte count is that of the encoded string, not its character count, so the
                // copy is cut to the field width in bytes; bytes past the text stay zero as
                // padding.
                int number_of_bytes = EncodingExtensions.ST7032.GetByteCount(StringChecks.MakeSafeString(value));
                if (number_of_bytes > count)
                {
                    number_of_bytes = count;
                }
                Array.Copy(EncodingExtensions.ST7032.GetBytes(StringChecks.MakeSafeString(value)), 0, destination, offset, number_of_bytes);
            }
        }

        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>
        public byte[] ToBytes()
        {
            byte[] result = new byte[ExpectedNumberOfBytes];

            result[0] = ChecklistNumber;
            SafeCopyStringToBytes(ChecklistName, result, 1, 30);
            result[31] = (byte)NumberOfUsers;

            // NumberOfItems is a uint, but only its two low bytes are written; values above 65535
            // are cut.
            Array.Copy(BitConverter.GetBytes(NumberOfItems), 0, result, 32, 2);

            result[34] = (byte)NumberOfTemperatureCorrectiveActions;
            result[1311] = (byte)NumberOfYesNoCorrectiveActions;

            SafeCopyStringToBytes(CompanyName, result, 35, 30);
            SafeCopyStringToBytes(Location, result, 65, 30);

            // Adding the nibbles is the same as OR because each half holds only its own four bits.
            result[95] = (byte)(ConvertToPacketHighNibble(ItemColumnPosition) + ConvertToPacketLowNibble(UserColumnPosition));
            result[96] = (byte)(ConvertToPacketHighNibble(DateColumnPosition) + ConvertToPacketLowNibble(ReadingColumnPosition));
            result[97] = (byte)(ConvertToPacketHighNibble(HighLimitColumnPosition) + ConvertToPacketLowNibble(LowLimitColumnPosition));
            result[98] = (byte)(ConvertToPacketHighNibble(NoteLimitColumnPosition) + ConvertToPacketLowNibble(SpareLimitColumnPosition));

            result[99] = GlobalItemDelay;

            for (int c = 0; c < 25; c++)
            {
                SafeCopyStringToBytes(Users[c], result, 100 + (c * 16), 16);
            }

            for (int c = 0; c < 4; c++)
            {
                SafeCopyStringToBytes(HeaderLine[c], result, 500 + (c * 30), 30);
            }

            for (int c = 0; c < 10; c++)
            {
                SafeCopyStringToBytes(TemperatureCorrectiveActions[c], result, 620 + (c * 30), 30);
            }

            for (int c = 0; c < 10; c++)
            {
                SafeCopyStringToBytes(YesNoCorrectiveActions[c], result, 1011 + (c * 30), 30);
            }

            Array.Copy(itemDelayStorageBytes, 0, result, 920, 38);

            // A null item leaves its 24 bytes zero.
            if (Item0 != null)
            {
                Array.Copy(Item0.ToBytes(), 0, result, 958, 24);
            }
            if (Item1 != null)
            {
                Array.Copy(Item1.ToBytes(), 0, result, 982, 24);
            }
            
            Array.Copy(BitConverter.GetBytes(RequestSourceID), 0, result, 1006, 4);

            result[1010] = (byte)Units;

            // Any nonzero byte reads back as true, and only 1 is written.
            result[1312] = (byte)(GenerateExceptionReport ? 1 : 0);

            return result;
        }

        // Storage for the values - we'll expose them as iff we ever have to convert to and from
        // an array when using the ToBytes methods insted of held in their internla internal representation
        private readonly byte[] itemDelayStorageBytes = new byte[38];
        /// <summary>
        /// These arrays have fixed sizes matching the loop bounds in Initialize and ToBytes (4
        /// header lines, 10 and 10 actions, 25 users).
        /// </summary>
        private string[] headerLine = new string[4];
        private string[] remedialActionStorage = new string[10];
        private string[] yesNoCorrectiveActionsStorage = new string[10];
        private string[] users = new string[25];
    }
}
