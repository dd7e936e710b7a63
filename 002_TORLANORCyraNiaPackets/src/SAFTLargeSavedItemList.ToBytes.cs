using System;

namespace TORLANOR.CyraNia.Packets
{
    public partial class SAFTLargeSavedItemList
    {
        /// <summary>
        /// The inverse of Initialize: the count, the first item index, then a 12-byte record per
        /// item from byte 3, at most 84. A null slot stays zero.
        /// </summary>
        public byte[] ToBytes()
        {
            var result = new byte[1023];
            result[0] = NumberOfItemsInPacket;
            Array.Copy(BitConverter.GetBytes(IndexOfFirstItem), 0, result, 1, 2);
            for (int i = 0; i < NumberOfItemsInPacket && i < ListOfItems.Length && i < 84; i++)
            {
                if (ListOfItems[i] != null)
                    Array.Copy(ListOfItems[i].ToBytes(), 0, result, 3 + (i * 12), 12);
            }
            return result;
        }
    }
}
