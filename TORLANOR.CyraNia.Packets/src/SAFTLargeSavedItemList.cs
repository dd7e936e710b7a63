using System;
using System.Collections.Generic;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Class that defines the ability for an instrument to log 1000+ points at once.
    /// </summary>
    public partial class SAFTLargeSavedItemList : ICyraNiaPacket
    {
        #region Constructors
        /// <summary>
        /// Constructor for SAFTLargeSavedItemList class.
        /// </summary>
        public SAFTLargeSavedItemList()
        {
            // 84 slots at 12 bytes each after a 3-byte header occupy 3 + 84*12 = 1011 bytes,
            // within the 1023-byte packet.
            ListOfItems = new SAFTSavedItemList.SavedItem[84];
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Command Type (Get, Set, Response, error).
        /// </summary>
        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }
        /// <summary>
        /// Expected number of bytes.
        /// </summary>
        public int ExpectedNumberOfBytes
        {
            get { return 1023; }
        }
        /// <summary>
        /// Index of first item.
        /// </summary>
        public ushort IndexOfFirstItem { get; set; }
        /// <summary>
        /// An array of SafTItem types.
        /// </summary>
        public SAFTSavedItemList.SavedItem[] ListOfItems { get; set; }
        /// <summary>
        /// Number of items in packet.
        /// </summary>
        public byte NumberOfItemsInPacket { get; set; }
        /// <summary>
        /// Packet maps to packet type (Large saved item packet).
        /// </summary>
        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.LargeSavedItemPacket; }
        }
        #endregion Properties

        #region Implementation of ICyraNiaPacket
        /// <summary>
        /// Initializes the ListOfItems property.
        /// </summary>
        /// <param name="value">An array of bytes.</param>
        /// <param name="units">Temperature units (F or C, F if List of items returns a Temp).</param>
        /// <param name="instrumentSupport">SAFTConfig packet supported data fields, needed for referencing data parameter or parameters while compiling item list.</param>
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            // The packet must be exactly 1023 bytes; shorter or longer input is rejected.
            if (value.Length != ExpectedNumberOfBytes)
                throw new ArgumentException("SAFTSavedItemList should be 1023 bytes in length", "value");
            // Byte 0 is the item count; bytes 1-2 are the absolute index of the first item.
            this.NumberOfItemsInPacket = value[0];
            this.IndexOfFirstItem = BitConverter.ToUInt16(value, 1);
            // A fresh array on every call means no items from an earlier packet survive. Slots
            // past the count stay null.
            this.ListOfItems = new SAFTSavedItemList.SavedItem[84];
            // The count is not capped at 84, so a count above 84 throws IndexOutOfRangeException.
            for(int i = 0; i < NumberOfItemsInPacket; ++i)
            {
                if (ListOfItems[i] == null)
                    ListOfItems[i] = new SAFTSavedItemList.SavedItem();
                // Slots whose absolute index is 1001 or more are created but left default.
                // Example: first index 980, i = 21 gives 1001, which is skipped.
                if (( i + IndexOfFirstItem) < 1001)  // Prevent the last item from being a ghost
                    ListOfItems[i].FromBytes(value, 3 + (i * 12), units);
            }

        }
        /// <summary>
        /// Converts a packet class to a byte array.
        /// </summary>
        /// <returns>A byte array of converted packet class data.</returns>
        byte[] ICyraNiaPacket.ToBytes()
        {
            // Forwards to the public ToBytes defined in another part of this partial class.
            return this.ToBytes();
        }
        #endregion
    }
}
