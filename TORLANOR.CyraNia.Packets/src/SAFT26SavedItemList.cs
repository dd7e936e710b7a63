using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Holds the structure used to hold a packet containing a list of saved items
    /// </summary>
    public partial class SAFT26SavedItemList : ICyraNiaPacket
    {
        /// <summary>
        /// Basic initialisation of the item holder
        /// </summary>
        public SAFT26SavedItemList()
        {
            // This default array holds 72 slots, but Initialize replaces it with an 84 slot array,
            // so the two sizes differ.
            ListOfItems = new SAFTExtendedLargeSavedItemList.SavedItem[72];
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
        public SAFTExtendedLargeSavedItemList.SavedItem[] ListOfItems { get; set; }

        /// <summary>
        /// How many valid enteries are held in this network packet with a valid ID number
        /// </summary>
        public byte NumberOfItemsInPacket { get; set; }

        /// <summary>
        /// What network packet ID this is mapped to (for v2.6.0 and above instruments)
        /// </summary>
        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.V3SavedReadingsPacket; }
        }

        /// <summary>
        /// Initialise this packet from a corresponding network packet of the right size
        /// </summary>
        /// <param name="value">The network data received from an instrument containing product config data</param>
        /// <param name="units">The unit mode to use when reporting temperatures</param>        
        /// <param name="instrumentSupport">The extended number bytes that request was made on</param>        
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            if (value.Length != ExpectedNumberOfBytes)
            {
                // The size is checked before any index is read, because the units byte at 1011 and
                // the source ID at 1012 to 1015 require the full 1023 bytes.
                throw new ArgumentException("SAFT26SavedItemList should be " + ExpectedNumberOfBytes+" bytes in length", "value");
            }

            NumberOfItemsInPacket = value[0];
            IndexOfFirstItem = BitConverter.ToUInt16(value, 1);
            // 84 slots of 14 bytes starting at offset 3 end at byte 1179, beyond 1023, so the
            // bounds check inside the loop limits reading to the first 72 slots (3 + 72 * 14 =
            // 1011).
            ListOfItems = new SAFTExtendedLargeSavedItemList.SavedItem[84];
            // Only the value for Fahrenheit is recognised; any other byte, including zero, is read
            // as Celsius.
            Units = value[1011] == (int)SAFTconfigPacket.UnitsType.DegreesF ? SAFTconfigPacket.UnitsType.DegreesF : SAFTconfigPacket.UnitsType.DegreesC;
            for (int c = 0; c < NumberOfItemsInPacket && c < ListOfItems.Length; c++)
            {
                if (ListOfItems[c] == null) 
                {
                    ListOfItems[c] = new SAFTExtendedLargeSavedItemList.SavedItem();
                }
                // Items whose absolute index (IndexOfFirstItem + c) reaches 1001 are created but
                // left empty, so their fields keep default values.
                if (c + IndexOfFirstItem < 1001 && 3 + (c + 1) * 14 <= value.Length)
                {
                    ListOfItems[c].FromBytes(value, 3 + c * 14, Units);
                }
            }
            RequestSourceID = BitConverter.ToUInt32(value, 1012);
        }

        /// <summary>
        /// What id number of PC or app requested this
        /// </summary>
        public uint RequestSourceID { get; set; }

        /// <summary>
        /// The units that this configuration was stored in (for temperature restriction and conversion purposes)
        /// </summary>
        public SAFTconfigPacket.UnitsType Units { get; set; }

        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>        
        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }
    }
}
