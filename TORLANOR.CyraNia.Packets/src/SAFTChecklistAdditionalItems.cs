using System;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Container for the v2 product upto 42 additional unchecklisted items
    /// </summary>
    public class SAFTChecklistAdditionalItems : ICyraNiaPacket
    {
        /// <summary>
        /// The data for the items held in this packet
        /// </summary>
        public SAFTitemList.Item[] Items;

        /// <summary>
        /// What size packet is expected when converting a network byte array into this structure
        /// </summary>
        public int ExpectedNumberOfBytes
        {
            get { return 1023; }
        }

        /// <summary>
        /// What product network type ID this data corresponds to
        /// </summary>
        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.V2AdditionalItems; }
        }

        /// <summary>
        /// Initialise this packet from a corresponding network packet of the right size
        /// </summary>
        /// <param name="source">The network data received from an instrument containing product config data</param>
        /// <param name="units">The unit mode to use when reporting temperatures</param>        
        /// <param name="instrumentSupport">The extended number bytes that request was made on</param>        
        public void Initialize(byte[] source, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            ChecklistNumber = source[0];
            FirstItemNumber = BitConverter.ToUInt16(source, 1);
            NumberOfItemsInPacket = source[3];
            RequestSourceID = BitConverter.ToUInt32(source, 1012);
            MeasurementUnits = source[1016] == (int)SAFTconfigPacket.UnitsType.DegreesF ? SAFTconfigPacket.UnitsType.DegreesF : SAFTconfigPacket.UnitsType.DegreesC;
            // A packet holds at most 42 items of 24 bytes starting at offset 4, ending at byte
            // 1012, just where the source ID begins.
            Items = new SAFTitemList.Item[42];

            // The count byte from the instrument is clamped, so a corrupt count cannot read items
            // past the array or into the trailer.
            if (NumberOfItemsInPacket > Items.Length)
            {
                NumberOfItemsInPacket = (byte)Items.Length;
            }

            for (int c = 0; c < NumberOfItemsInPacket; c++)
            {
                Items[c] = new SAFTitemList.Item();
                Items[c].FromBytes(source, (4 + (24 * c)), MeasurementUnits);
            }
        }

        /// <summary>
        /// What id number of PC or app requested this
        /// </summary>
        public uint RequestSourceID { get; set; }

        /// <summary>
        /// Get out the checklist number that this product config is stored for
        /// </summary>
        public byte ChecklistNumber { get; set; }

        /// <summary>
        /// The first item number in this packet
        /// </summary>
        public ushort FirstItemNumber { get; set; }

        /// <summary>
        /// The number of items in this packet carrying actual data
        /// </summary>
        public byte NumberOfItemsInPacket { get; set; }

        /// <summary>
        /// The units that this configuration was stored in (for temperature restriction and conversion purposes)
        /// </summary>
        public SAFTconfigPacket.UnitsType MeasurementUnits { get; set; }

        /// <summary>
        /// Convert the item to a frame of bytes that can be transfered over the network.
        /// </summary>
        /// <returns>A byte array containing the data neccessary for communicating this index packet to an TORLANOR CyraNia instrument</returns>        
        public byte[] ToBytes()
        {
            byte[] result = new byte[ExpectedNumberOfBytes];

            result[0] = ChecklistNumber;
            Array.Copy(BitConverter.GetBytes(FirstItemNumber), 0, result, 1, 2);

            // This clamps the stored property as well as the output, so calling ToBytes changes
            // NumberOfItemsInPacket when it was above 42.
            if (NumberOfItemsInPacket > 42)
            {
                NumberOfItemsInPacket = 42;
            }

            result[3] = NumberOfItemsInPacket;

            for (int c = 0; c < NumberOfItemsInPacket; c++)
            {
                // A null slot is left as 24 zero bytes, but it still counts toward the count
                // written at byte 3.
                if (Items[c] != null)
                {
                    Array.Copy(Items[c].ToBytes(), 0, result, 4 + (c * 24), 24);
                }
            }

            Array.Copy(BitConverter.GetBytes(RequestSourceID), 0, result, 1012, 4);
            // Units are written as 2 for Fahrenheit and 1 otherwise, and the reader accepts only
            // the value for Fahrenheit, so any other unit reads back as Celsius.
            result[1016] = (byte)(MeasurementUnits == SAFTconfigPacket.UnitsType.DegreesF ? 2 : 1);

            return result;
        }
    }
}
