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
            return ToBytes(ExpectedNumberOfBytes, 10, NumberOfItemsInPacket, IndexOfFirstItem, ListOfItems);
        }

        /// <summary>
        /// Writes a list of 12-byte saved-item records into a buffer of the given length: the count,
        /// the first item index, then up to maxItems records from byte 3. A null slot stays zero.
        /// </summary>
        internal static byte[] ToBytes(int length, int maxItems, byte numberOfItemsInPacket, ushort indexOfFirstItem, SavedItem[] listOfItems)
        {
            var result = new byte[length];
            result[0] = numberOfItemsInPacket;
            Array.Copy(BitConverter.GetBytes(indexOfFirstItem), 0, result, 1, 2);
            for (int loop = 0; loop < numberOfItemsInPacket && loop < listOfItems.Length && loop < maxItems; loop++)
            {
                if (listOfItems[loop] != null)
                    Array.Copy(listOfItems[loop].ToBytes(), 0, result, 3 + loop * 12, 12);
            }
            return result;
        }
    }
}
