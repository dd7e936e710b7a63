/*
 * Holds a checklist number and ten text entries carried in a 1023-byte packet. Initialize checks
 * the length, reads the checklist number from byte 0, and decodes ten 30-byte ST7032 fields
 * starting at byte 1, stripping control characters. ToBytes writes the same layout into a new
 * zeroed buffer. Bytes past offset 300 are neither read nor written.
 */
using System;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTRemedialActions : ICyraNiaPacket
    {
        public SAFTRemedialActions()
        {
            Items = new string[10];
            CheckListNumber = 1;
        }

        public byte CheckListNumber { get; set; }

        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.RemedialsPacket; }
        }

        public SAFTconfigPacket.WhatToDoWithPacket commandType { get; set; }

        public int ExpectedNumberOfBytes { get { return 1023; } }

        public string[] Items { get; set; }

        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            if (value.Length != ExpectedNumberOfBytes)
                throw new ArgumentException("SAFTRemedialActions must be 1023 bytes in length", "value");
            CheckListNumber = value[0];
            Items = new string[10];
            // Field n spans bytes 1 + 30n through 30 + 30n, so field 9 ends at byte 300.
            for (int loop = 0; loop < 10; loop++)
                Items[loop] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, (loop * 30) + 1, 30));
        }

        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }

        internal byte[] ToBytes()
        {
            byte[] buffer = new byte[ExpectedNumberOfBytes];
            buffer[0] = CheckListNumber;
            for (int loop = 0; loop < 10; loop++)
            {
                // A null entry leaves its 30-byte field all zero in the new buffer.
                if (Items[loop] != null)
                {
                    for (int loop2 = 0; loop2 < 30; loop2++)
                        buffer[2 + (loop * 30) + loop2] = 0;
                    var transfer = EncodingExtensions.ST7032.GetBytes(Items[loop]);
                    int length = transfer.Length;
                    // Encodings longer than 30 bytes are cut off. Shorter ones leave the rest of
                    // the field zero.
                    if (length > 30)
                        length = 30;
                    Array.Copy(transfer, 0, buffer, (loop * 30) + 1, length);
                }
            }
            return buffer;
        }
    }
}
