/*
 * Converts the header information report between raw bytes and four text lines plus a 16-bit image
 * size. Initialize decodes each line from a fixed 30-byte slot at offsets 0, 30, 60 and 90, passes
 * every line through MakeSafeString, and reads the size from offsets 120–121. ToBytes writes the
 * same layout back, so each field returns to the slot it was read from. The explicit interface
 * ToBytes forwards to the internal one.
 */
using TORLANOR.CyraNia;
using System;
using System.Linq;
namespace TORLANOR.CyraNia.Packets
{
    public class SAFTHeaderInfo : ICyraNiaPacket
    {
        public string HeaderLine1 { get; set; }

        public string HeaderLine2 { get; set; }

        public string HeaderLine3 { get; set; }

        public string HeaderLine4 { get; set; }

        public ushort ImageSize { get; set; }

        #region ICyraNiaPacket Members

        public int ExpectedNumberOfBytes
        {
            get
            {
                return 127;
            }
        }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get
            {
                return CyraNiaPacketTypes.HeaderInformationReport;
            }
        }

        /// <summary>
        /// value needs at least 122 bytes, since the last text slot ends at offset 120 and the size
        /// fills 120–121; a shorter array makes GetString or BitConverter throw.
        /// </summary>
        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            this.HeaderLine1 = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 0, 30));

            this.HeaderLine2 = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 30, 30));

            this.HeaderLine3 = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 60, 30));

            this.HeaderLine4 = StringChecks.MakeSafeString(
                EncodingExtensions.ST7032.GetString(value, 90, 30));

            // BitConverter uses the machine's byte order; on a little-endian machine the bytes
            // 0x10, 0x02 give 0x0210 = 528.
            this.ImageSize = BitConverter.ToUInt16(value, 120);
        }

        byte[] ICyraNiaPacket.ToBytes()
        {
            return this.ToBytes();
        }

        #endregion ICyraNiaPacket Members

        internal byte[] ToBytes()
        {
            // The new array is all zeros, so a null or empty line, and the unused tail of a
            // shorter one, go out as zero bytes.
            byte[] packet = new byte[124];

            if (!string.IsNullOrEmpty(this.HeaderLine1))
            {
                byte[] line = EncodingExtensions.ST7032.GetBytes(this.HeaderLine1);
                int length = line.Count();
                // Encodings longer than 30 bytes are cut so that no line spills into the next
                // slot; a 35-byte line keeps its first 30.
                if (length > 30)
                    length = 30;
                Array.Copy(line, 0, packet, 0, length);
            }

            if (!string.IsNullOrEmpty(this.HeaderLine2))
            {
                byte[] line = EncodingExtensions.ST7032.GetBytes(this.HeaderLine2);
                int length = line.Count();
                if (length > 30)
                    length = 30;
                Array.Copy(line, 0, packet, 30, length);
            }

            if (!string.IsNullOrEmpty(this.HeaderLine3))
            {
                byte[] line = EncodingExtensions.ST7032.GetBytes(this.HeaderLine3);
                int length = line.Count();
                if (length > 30)
                    length = 30;
                Array.Copy(line, 0, packet, 60, length);
            }

            if (!string.IsNullOrEmpty(this.HeaderLine4))
            {
                byte[] line = EncodingExtensions.ST7032.GetBytes(this.HeaderLine4);
                int length = line.Count();
                if (length > 30)
                    length = 30;
                Array.Copy(line, 0, packet, 90, length);
            }

            Array.Copy(BitConverter.GetBytes(this.ImageSize), 0, packet, 120, 2);

            return packet;
        }
    }
}
