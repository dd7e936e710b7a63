/*
 * Carries one chunk of image data: a 16-bit length and a 16-bit starting position, then up to 1019
 * data bytes. Initialize decodes a received buffer into these properties, and ToBytes encodes them
 * with the same four-byte prefix. The two copy methods move data between RawBytes and a larger
 * caller array when an image is assembled or split.
 */
using System;
namespace TORLANOR.CyraNia.Packets
{
    public class SAFTImageReport : ICyraNiaPacket
    {
        public SAFTImageReport()
        {
            this.RawBytes = new byte[1019];
        }

        #region ICyraNiaPacket Members

        public int ExpectedNumberOfBytes
        {
            get
            {
                return 1024;
            }
        }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get
            {
                return CyraNiaPacketTypes.ImageInformationReport;
            }
        }

        #endregion ICyraNiaPacket Members

        public ushort Length { get; private set; }

        public ushort Offset { get; set; }

        public byte[] RawBytes { get; private set; }

        /// <summary>
        /// Copies from the start of RawBytes into bytes at offset. length is cut to
        /// RawBytes.Length, but bytes must still have room or Array.Copy throws.
        /// </summary>
        public void RetrieveBytesFromPacketToArray(byte[] bytes, int offset, int length)
        {
            int len = length;

            if (len > this.RawBytes.Length) len = this.RawBytes.Length;

            Array.Copy(this.RawBytes, 0, bytes, offset, len);
        }

        /// <summary>
        /// Length records the count actually copied: a request for 1500 bytes into a full 1019-byte
        /// RawBytes copies and records 1019. RawBytes keeps its size.
        /// </summary>
        public void CopyBytesFromArrayToPacket(byte[] bytes, int offset, int length)
        {
            int len = length;

            if (len > this.RawBytes.Length) len = this.RawBytes.Length;

            Array.Copy(bytes, offset, this.RawBytes, 0, len);

            this.Length = (ushort)len;
        }

        public void Initialize(byte[] source, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            // First two bytes contain amount of data being sent
            this.Length = BitConverter.ToUInt16(source, 0);

            // Last packet does not contain 1019 bytes of data; it keeps its own length
            if (this.Length != 1019)
            {
                // A length above 1019 is cut to 1019 so the copy stays within the payload; source
                // must still hold 4 + Length bytes.
                this.Length = Math.Min(this.Length, (ushort)1019);

                this.Offset = BitConverter.ToUInt16(source, 2);

                this.RawBytes = new byte[this.Length];

                Array.Copy(source, 4, this.RawBytes, 0, this.Length);
                return;
            }

            // Next two bytes are the starting position of the data
            this.Offset = BitConverter.ToUInt16(source, 2);
            this.RawBytes = new byte[this.Length];
            Array.Copy(source, 4, this.RawBytes, 0, this.Length);
        }

        byte[] ICyraNiaPacket.ToBytes()
        {
            return this.ToBytes();
        }

        /// <summary>
        /// Uses the same offsets that Initialize reads; space after the data stays zero.
        /// </summary>
        internal byte[] ToBytes()
        {
            byte[] buffer = new byte[1023];

            Array.Copy(BitConverter.GetBytes(this.Length), 0, buffer, 0, 2);
            Array.Copy(BitConverter.GetBytes(this.Offset), 0, buffer, 2, 2);
            Array.Copy(this.RawBytes, 0, buffer, 4, this.RawBytes.Length);

            return buffer;
        }
    }
}
