using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// This attribute type is used to describe properties in a packet.
    /// Used to make it easier to describe and implment serializiers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class MappingAttribute : Attribute
    {
        /// <summary>
        /// The number of bytes that this mapping uses in a packet
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// The position in the network packets byte array that this property starts at
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Initialisation of the new netwrok packet field mapping attribute
        /// that assumes the field has a default one byte length
        /// </summary>
        /// <param name="position">The starting position in the network packets byte array</param>
        public MappingAttribute(int position)
        {
            // A single byte field is the default, for flags, counts and checklist numbers.
            Position = position;
            Length = 1;
        }

        /// <summary>
        /// Initialisation of the new netwrok packet field mapping attribute
        /// </summary>
        /// <param name="position">The starting position in the network packets byte array</param>
        /// <param name="length">The number of bytes that this field takes in the packet structure</param>
        public MappingAttribute(int position, int length)
        {
            // Length is the byte count of the field; a field spans Position up to Position +
            // Length - 1 in the packet buffer.
            Position = position;
            Length = length;
        }
    }
}
