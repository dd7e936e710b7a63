using System;


namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Container for the v2 request for item packets
    /// </summary>
    public class SAFTInformationRequest
    {
        /// <summary>
        /// Initialisation of this request a network byte array of 9 bytes in length
        /// </summary>
        /// <param name="value">A byte array of exactly 9 bytes</param>
        public SAFTInformationRequest(byte[] value)
        {
            // A request is a fixed 9 bytes: packet ID, two bytes first item, two bytes count, four
            // bytes source ID.
            if (value.Length != 9)
            {
                throw new ArgumentOutOfRangeException("value", "must be 9 bytes in length");
            }
            PacketToRequest = value[0];
            // BitConverter follows the host's byte order, which is little endian on the usual
            // platforms, and ToBytes uses the same, so values round trip on one machine.
            FirstItemRequested = BitConverter.ToUInt16(value, 1);
            NumberOfItemsRequested = BitConverter.ToUInt16(value, 3);
            RequestSourceID = BitConverter.ToUInt32(value, 5);
        }

        /// <summary>
        /// Which is the first item we wish to read ro write based upon this packet requets
        /// (since some packets can hold more items than one)
        /// </summary>
        public ushort FirstItemRequested { get; set; }

        /// <summary>
        /// Number of items requests, assocation with the first item requested
        /// </summary>
        public ushort NumberOfItemsRequested { get; set; }

        /// <summary>
        /// What network packet ID is being requested
        /// </summary>
        public byte PacketToRequest { get; set; }

        /// <summary>
        /// Who requested this information set (from the computer or SAF-TCHEK app)
        /// </summary>
        public uint RequestSourceID { get; set; }

        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>
        internal byte[] ToBytes()
        {
            byte[] result = new byte[9];

            result[0] = PacketToRequest;
            Array.Copy(BitConverter.GetBytes(FirstItemRequested), 0, result, 1, 2);
            Array.Copy(BitConverter.GetBytes(NumberOfItemsRequested), 0, result, 3, 2);
            Array.Copy(BitConverter.GetBytes(RequestSourceID), 0, result, 5, 4);

            return result;
        }
    }
}
