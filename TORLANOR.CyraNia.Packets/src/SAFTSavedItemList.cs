/*
 * Parses a saved-readings packet into timestamped readings. Initialize checks the 127-byte length,
 * reads a count and a starting index, then builds one SavedItem per counted record, each decoding
 * its own 12-byte slice. SavedItem.FromBytes turns the date bytes, decoded with FromBCD, into a
 * nullable DateTime and the last four bytes into a SAFTTemperature in the caller's units.
 * SavedItem.ToBytes writes the same record back. Initialize replaces ListOfItems with an array
 * sized to the count, dropping the twelve empty slots the constructor made.
 */
using System;
using System.Diagnostics;

namespace TORLANOR.CyraNia.Packets
{
    public partial class SAFTSavedItemList : ICyraNiaPacket
    {
        public SAFTSavedItemList()
        {
            ListOfItems = new SavedItem[12];
        }

        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.SavedItemReport; }
        }

        public int ExpectedNumberOfBytes { get { return 127; } }

        public ushort IndexOfFirstItem { get; set; }

        public SavedItem[] ListOfItems { get; set; }

        public byte NumberOfItemsInPacket { get; set; }

        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            if (value.Length != ExpectedNumberOfBytes)
                throw new ArgumentException("SAFTSavedItemList should be 127 bytes in length", "value");
            NumberOfItemsInPacket = value[0];
            // Bytes 1 and 2 hold the first item's index, read by BitConverter in the machine's
            // byte order.
            IndexOfFirstItem = BitConverter.ToUInt16(value, 1);
            ListOfItems = new SavedItem[NumberOfItemsInPacket];
            for (int loop = 0; loop < NumberOfItemsInPacket; loop++)
            {
                if (ListOfItems[loop] == null)
                    ListOfItems[loop] = new SavedItem();
                // Record n starts at 3 + 12n. Within 127 bytes, whole records fit for n from 0 to
                // 9, and the last one ends at byte 122.
                ListOfItems[loop].FromBytes(value, 3 + loop * 12, units);
            }
        }

        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }

        [DebuggerDisplay("{Reading} @ {SavedAt}")]
        public class SavedItem
        {
            public SavedItem()
            {
            }

            public SavedItem(byte userid, SAFTTemperature value, DateTime dateTime, byte itemID)
            {
                Reading = value;
                SavedAt = dateTime;
                UserID = userid;
                ItemID = itemID;
            }

            public byte ItemID { get; set; }

            public SAFTTemperature Reading { get; set; }

            public DateTime? SavedAt { get; set; }

            public byte UserID { get; set; }

            /// <summary>
            /// Record layout: byte 0 is the user, byte 1 the item, bytes 2 to 7 are year, month,
            /// day, hour, minute and second, and bytes 8 to 11 are the reading.
            /// </summary>
            public void FromBytes(byte[] value, int offset, SAFTconfigPacket.UnitsType ut)
            {
                UserID = value[offset];
                ItemID = value[1 + offset];
                int year = value[2 + offset].FromBCD();
                if (year < 1) //if the time is not preset
                    SavedAt = null;
                else
                {
                    // A year value of n becomes 2000 + n.
                    year += 2000;
                    int month = value[3 + offset].FromBCD();
                    int day = value[4 + offset].FromBCD();
                    int hour = value[5 + offset].FromBCD();
                    int min = value[6 + offset].FromBCD();
                    int secs = value[7 + offset].FromBCD();
                    // An out-of-range month or day, or a combination DateTime rejects (such as
                    // hour 24 or day 31 in a 30-day month), gives DateTime.MinValue instead of
                    // null. This lets callers tell a bad stamp from a missing one.
                    if ((month > 0) && (month < 13) && (day > 0) && (day < 32))
                    {
                        try
                        {
                            SavedAt = new DateTime(year, month, day, hour, min, secs--);
                        }
                        catch (Exception)
                        {
                            SavedAt = DateTime.MinValue;
                        }
                    }
                    else
                        SavedAt = DateTime.MinValue;
                }
                // The reading is decoded even when the timestamp is absent or bad.
                Reading = new SAFTTemperature(value, 8 + offset, ut);
            }

            /// <summary>
            /// The inverse of FromBytes: the 12-byte record.
            /// </summary>
            internal byte[] ToBytes()
            {
                var record = new byte[12];
                record[0] = UserID;
                record[1] = ItemID;
                ExtensionMethods.CopyToBCDYearFirst(SavedAt, record, 2);
                // A null Reading leaves bytes 8 to 11 zero.
                if (Reading != null)
                    Reading.CopyToArray(record, 8);
                return record;
            }
        }
    }
}
