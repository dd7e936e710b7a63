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
            return SAFTSavedItemList.ToBytes(ExpectedNumberOfBytes, 84, NumberOfItemsInPacket, IndexOfFirstItem, ListOfItems);
        }
    }
}
