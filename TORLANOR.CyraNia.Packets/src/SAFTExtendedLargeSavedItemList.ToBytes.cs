using System;

namespace TORLANOR.CyraNia.Packets
{
    public partial class SAFTExtendedLargeSavedItemList
    {
        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network: the
        /// inverse of Initialize, the count, the first item index, then a 14-byte record per item
        /// from byte 3, at most 72. A null slot stays zero.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>
        public byte[] ToBytes()
        {
            var result = new byte[ExpectedNumberOfBytes];
            result[0] = NumberOfItemsInPacket;
            Array.Copy(BitConverter.GetBytes(IndexOfFirstItem), 0, result, 1, 2);
            for (int c = 0; c < NumberOfItemsInPacket && c < ListOfItems.Length && c < 72; c++)
            {
                if (ListOfItems[c] != null)
                    Array.Copy(ListOfItems[c].ToBytes(), 0, result, 3 + (c * 14), 14);
            }
            return result;
        }
    }
}
