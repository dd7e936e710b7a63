using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// This attribute type is used to describe arrays of properties in a packet.
    /// Used to make it easier to describe and implment serializiers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class ArrayMappingAttribute : Attribute
    {
        /// <summary>
        /// The length of each item in the array
        /// </summary>
        public int ItemLength { get; set; }

        /// <summary>
        /// The number of entities stored in the array at this position
        /// </summary>
        public int NumberOfItems { get; set; }

        /// <summary>
        /// The position in the buffer where the first entity of this array is first placed
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Initialisation of the new netwrok packet based filed array indexing attribute
        /// </summary>
        /// <param name="offset">The starting position in the network packets byte array</param>
        /// <param name="numberOfItems">The number of valid entities stored in this array</param>
        /// <param name="itemLength">The number of bytes used to store each individual item</param>
        public ArrayMappingAttribute(int offset, int numberOfItems, int itemLength)
        {
            // Values are stored exactly as given; nothing here checks that offset plus the number
            // of items times the item length fits inside the packet.
            Offset = offset;
            // The count is the fixed number of slots in the array, so a serializer reserves
            // NumberOfItems * ItemLength bytes even when fewer slots hold data.
            NumberOfItems = numberOfItems;
            ItemLength = itemLength;
        }
    }
}
