/*
 * Holds a large item packet of up to 42 items of 24 bytes each, and converts it to and from a
 * 1024-byte buffer. Byte 0 holds the item count, byte 1 the first-item index and items start at
 * offset 2. Bytes 1017 and 1018 carry the index overflow and the checklist number when the support
 * flags allow. Initialize stores the flags that the parameterless ToBytes reuses, so a round-trip
 * needs Initialize first.
 */
using System;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTLargeItemList : ICyraNiaPacket
    {
        private SAFTconfigPacket.CyraNiaExtendedSupport loggerSupports;

        public SAFTLargeItemList()
        {
            ListOfItems = new SAFTitemList.Item[43];
            NumberOfItemsInPacket = 42;
        }

        #region ICyraNiaPacket Members

        public byte ChecklistNumber { get; set; }

        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        public int ExpectedNumberOfBytes
        {
            get { return 1024; }
        }

        public int IndexOfFirstItem { get; set; }

        public SAFTitemList.Item[] ListOfItems { get; set; }

        public int NumberOfItemsInPacket { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.LargeItemPacket; }
        }

        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            this.loggerSupports = instrumentSupport;
            ListOfItems = new SAFTitemList.Item[43];
            int itemCount = value[0];
            // Clamps the count byte to what both the buffer and the array hold. A 1024-byte buffer
            // gives (1024-2)/24 = 42, below the 43 slots, so a count byte of 50 becomes 42.
            int maxItems = Math.Min(ListOfItems.Length, (value.Length - 2) / 24);
            if (itemCount > maxItems)
                itemCount = maxItems;
            this.NumberOfItemsInPacket = itemCount;

            this.IndexOfFirstItem = value[1];
            if (loggerSupports.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.ExtendedItemRange))
            {
                // With the extended range the full index is byte 1 plus byte 1017. ToBytes writes
                // 130 as 100 and 30.
                this.IndexOfFirstItem += value[1017];
            }
            if (loggerSupports.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.MultipleChecklists))
            {
                this.ChecklistNumber = value[1018];
            }

            for (int i = 0; i < NumberOfItemsInPacket; i++)
            {
                if (ListOfItems[i] == null)
                    ListOfItems[i] = new SAFTitemList.Item();
                ListOfItems[i].FromBytes(value, 2 + (i * 24), units);
            }
        }

        public byte[] ToBytes()
        {
            return this.ToBytes(this.loggerSupports);
        }
        internal byte[] ToBytes(SAFTconfigPacket.CyraNiaExtendedSupport loggerSupports)
        {
            int startIndex = this.IndexOfFirstItem;
            byte[] returnValue = new byte[ExpectedNumberOfBytes];
            returnValue[0] = (byte)this.NumberOfItemsInPacket;
            // Byte 1 saturates at 100. The remainder goes to byte 1017 only when ExtendedItemRange
            // is set, so without that flag an index above 100 is written as 100.
            if (startIndex > 100)
            {
                returnValue[1] = 100;
            }
            else
                returnValue[1] = (byte)this.IndexOfFirstItem;

            // Uses the same clamp as Initialize, so a NumberOfItemsInPacket above 42 never writes
            // past the buffer.
            int itemCount = Math.Min(NumberOfItemsInPacket, Math.Min(ListOfItems.Length, (returnValue.Length - 2) / 24));
            for (int i = 0; i < itemCount; i++)
            {
                // A null slot leaves its 24 bytes as zeros.
                if (ListOfItems[i] != null)
                {
                    Array.Copy(ListOfItems[i].ToBytes(), 0, returnValue, (i * 24) + 2, 24);
                }
            }
            if (loggerSupports.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.ExtendedItemRange))
            {
                returnValue[1017] = (byte)(startIndex > 100 ? startIndex - 100 : 0);
            }
            if (loggerSupports.HasFlag(SAFTconfigPacket.CyraNiaExtendedSupport.MultipleChecklists))
            {
                returnValue[1018] = this.ChecklistNumber;
            }
            return returnValue;
        }
        #endregion
    }
}
