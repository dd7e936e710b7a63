using System;
using System.Diagnostics;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Holds the structure used to hold a packet containing a list of saved items
    /// </summary>
    public partial class SAFTExtendedLargeSavedItemList : ICyraNiaPacket
    {
        /// <summary>
        /// Basic initialisation of the item holder
        /// </summary>
        public SAFTExtendedLargeSavedItemList()
        {
            // This 12 slot default is replaced by a 72 slot array when a packet is decoded.
            ListOfItems = new SavedItem[12];
        }

        /// <summary>
        /// The original command that invoked the transfer of this packg8et to the host application
        /// </summary>
        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        /// <summary>
        /// What size packet is expected when converting a network byte array into this structure
        /// </summary>
        public int ExpectedNumberOfBytes { get { return 1023; } }

        /// <summary>
        /// What was the first item number in this packet
        /// </summary>
        public ushort IndexOfFirstItem { get; set; }

        /// <summary>
        /// The collection of items that are held in this packet
        /// </summary>
        public SavedItem[] ListOfItems { get; set; }

        /// <summary>
        /// How many valid enteries are held in this network packet with a valid ID number
        /// </summary>
        public byte NumberOfItemsInPacket { get; set; }

        /// <summary>
        /// What network packet ID this is mapped to (for v2.6.0 and above instruments)
        /// </summary>
        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.ExtendedSavedItemReport; }
        }

        /// <summary>
        /// Initialise this packet from a corresponding network packet of the right size
        /// </summary>
        /// <param name="value">The network data received from an instrument containing product config data</param>
        /// <param name="units">The unit mode to use when reporting temperatures</param>        
        /// <param name="instrumentSupport">The extended number bytes that request was made on</param>        
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            // 72 items of 14 bytes from offset 3 end at byte 1010, within the 1023 byte packet.
            if (value.Length != ExpectedNumberOfBytes)
            {
                throw new ArgumentException("SAFTSavedItemList should be 1023 bytes in length", "value");
            }
            NumberOfItemsInPacket = value[0];
            IndexOfFirstItem = BitConverter.ToUInt16(value, 1);
            ListOfItems = new SavedItem[72];
            // A count above 72 is tolerated, and only the first 72 items are decoded.
            for (int c = 0; c < NumberOfItemsInPacket; c++)
            {
                if (c < ListOfItems.Length)
                {
                    if (ListOfItems[c] == null)
                    {
                        ListOfItems[c] = new SavedItem();
                    }

                    // Unlike SAFT26SavedItemList, the units come from the caller, not from the
                    // packet.
                    ListOfItems[c].FromBytes(value, 3 + (c * 14), units);
                }
            }
        }

        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>        
        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }

        /// <summary>
        /// Encapsulation of a saved event on the instrument, contains
        /// a structure that can be manipuated empirically, or initialised
        /// and written back to the instrument / logger
        /// </summary>
        [DebuggerDisplay("{Reading} @ {SavedAt}")]
        public class SavedItem
        {
            public SavedItem()
            {

            }

            public SavedItem(byte userid, SAFTTemperature value, DateTime dateTime, int itemID)
            {
                Reading = value;
                SavedAt = dateTime;
                UserID = userid;
                ItemID = itemID;
            }

            /// <summary>
            /// Gets or sets the checklist associated with this item.
            /// </summary>
            public byte ChecklistNumber { get; set; }

            /// <summary>
            /// Gets or sets a value related to the header. Currently undefined by the API.
            /// </summary>
            public int ItemID { get; set; }

            /// <summary>
            /// Gets or sets the reading associated with this item.
            /// </summary>
            public SAFTTemperature Reading { get; set; }

            /// <summary>
            /// Gets or sets the remedial number for this item.
            /// </summary>
            public byte RemedialNumber { get; set; }

            /// <summary>
            /// Gets or sets the date and time at which this entity was saved.
            /// </summary>
            public DateTime? SavedAt { get; set; }

            /// <summary>
            /// Gets or sets the user that holds the responsiblity for this entity
            /// </summary>
            public byte UserID { get; set; }

            /// <summary>
            /// Convert a network serizalised saved item back into the object
            /// </summary>
            /// <param name="value">The network data holding the serialised item</param>
            /// <param name="offset">The byte offset of the first byte of the tiem</param>
            /// <param name="ut">The units of the equipment fwhen generating the item</param>
            public void FromBytes(byte[] value, int offset, SAFTconfigPacket.UnitsType ut)
            {
                // Each saved item is 14 bytes: user (0), BCD year to second (1 to 6), reading (7
                // to 10), item and checklist (11 to 12) and remedial number (13).
                UserID = value[0 + offset];

                int yearValue = ExtensionMethods.FromBCD(value[1 + offset]);

                // A year byte of zero means no time was saved (SavedAt is null); an unreadable
                // date becomes DateTime.MinValue, so callers can tell the two apart.
                if (yearValue >= 1)
                {
                    // A BCD year of 0x24, for example, decodes to 24 and becomes 2024.
                    yearValue += 2000;

                    try
                    {
                        int month = ExtensionMethods.FromBCD(value[2 + offset]);
                        int day = ExtensionMethods.FromBCD(value[3 + offset]);
                        int hour = ExtensionMethods.FromBCD(value[4 + offset]);
                        int minute = ExtensionMethods.FromBCD(value[5 + offset]);
                        int seconds = ExtensionMethods.FromBCD(value[6 + offset]);

                        // This check lets hour 24 and minute 60 through, and the DateTime
                        // constructor then throws; the catch turns such values into
                        // DateTime.MinValue.
                        if (month > 0 && day > 0 && month < 13 && day < 32 && hour < 25 && minute < 61)
                        {
                            try
                            {
                                SavedAt = new DateTime(yearValue, month, day, hour, minute, seconds);
                            }
                            catch (Exception)
                            {
                                SavedAt = DateTime.MinValue;
                            }
                        }
                        else
                        {
                            SavedAt = DateTime.MinValue;
                        }
                    }
                    catch
                    {
                        SavedAt = DateTime.MinValue;

                    }
                }
                else
                {
                    SavedAt = null;
                }

                Reading = new SAFTTemperature(value, 7 + offset, ut);

                // The item ID has 10 bits: all of byte 11 plus the low two bits of byte 12, for
                // example 0x05 and 0x06 give 5 + 2 * 256 = 517.
                ItemID = value[11 + offset] + (value[12 + offset] & 0x03) * 256;
                // The upper six bits of byte 12 hold the checklist number, 0 to 63.
                ChecklistNumber = (byte)((value[12 + offset] & 0xfc) >> 2);
                RemedialNumber = value[13 + offset];
            }

            /// <summary>
            /// The inverse of FromBytes: the 14-byte record.
            /// </summary>
            internal byte[] ToBytes()
            {
                var record = new byte[14];
                record[0] = UserID;
                ExtensionMethods.CopyToBCDYearFirst(SavedAt, record, 1);
                if (Reading != null)
                    Reading.CopyToArray(record, 7);
                record[11] = (byte)ItemID;
                record[12] = (byte)(((ItemID >> 8) & 0x03) | (ChecklistNumber << 2));
                record[13] = RemedialNumber;
                return record;
            }
        }
    }
}
