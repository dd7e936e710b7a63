using System;

namespace TORLANOR.CyraNia.Packets
{
    public partial class SAFT26SavedItemList
    {
        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network: the
        /// inverse of Initialize, laid out as a SAFTExtendedLargeSavedItemList (the count, the
        /// first item index, at most 72 records ending at 1010), then the units at 1011 and the
        /// source ID at 1012-1015.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>
        public byte[] ToBytes()
        {
            var result = new SAFTExtendedLargeSavedItemList { NumberOfItemsInPacket = NumberOfItemsInPacket, IndexOfFirstItem = IndexOfFirstItem, ListOfItems = ListOfItems }.ToBytes();
            result[1011] = (byte)Units;
            Array.Copy(BitConverter.GetBytes(RequestSourceID), 0, result, 1012, 4);
            return result;
        }
    }
}
