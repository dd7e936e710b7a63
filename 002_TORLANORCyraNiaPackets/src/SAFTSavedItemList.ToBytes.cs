using System;

namespace TORLANOR.CyraNia.Packets
{
    public partial class SAFTSavedItemList
    {
        /// <summary>
        /// The inverse of Initialize: the count, the first item index, then a 12-byte record per
        /// item from byte 3. Ten records fit in the 127 bytes; a null slot stays zero.
        /// </summary>
        public byte[] ToBytes()
        {
            var result = new byte[127];
            result[0] = NumberOfItemsInPacket;
            Array.Copy(BitConverter.GetBytes(IndexOfFirstItem), 0, result, 1, 2);
            for (int loop = 0; loop < NumberOfItemsInPacket && loop < ListOfItems.Length && loop < 10; loop++)
            {
                if (ListOfItems[loop] != null)
                    Array.Copy(ListOfItems[loop].ToBytes(), 0, result, 3 + loop * 12, 12);
            }
            return result;
        }
    }
}
