/*
 * Carries up to seven user names in a 127-byte packet. Byte 0 is the count, byte 1 the index of
 * the first user, and name n occupies the 16 bytes starting at 2 + 16n. Initialize and ToBytes
 * both cap the count at seven: a larger count byte is stored and written back unchanged, but only
 * seven names are read or written. Names are ST7032-encoded and truncated to 16 bytes on write,
 * and control characters are stripped on read.
 */
using System;

namespace TORLANOR.CyraNia.Packets
{
    public class SAFTuserList : ICyraNiaPacket
    {
        public SAFTuserList()
        {
            Users = new string[7];
        }

        public SAFTconfigPacket.WhatToDoWithPacket CommandType { get; set; }

        public CyraNiaPacketTypes PacketMapsTo
        {
            get { return CyraNiaPacketTypes.UserItemReport; }
        }

        public SAFTconfigPacket.WhatToDoWithPacket commandType { get; set; }

        public int ExpectedNumberOfBytes { get { return 127; } }

        public byte IndexOfFirstUser { get; set; }

        public byte NumberOfUsersInPacket { get; set; }

        public string[] Users { get; set; }

        public void Initialize(byte[] value, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport)
        {
            if (value.Length != ExpectedNumberOfBytes)
                throw new ArgumentException("SAFTuserList must be 127 bytes in length", "value");
            // Slots past the count stay null.
            Users = new string[7];
            NumberOfUsersInPacket = value[0];
            IndexOfFirstUser = value[1];
            int lengthOfCount = NumberOfUsersInPacket;
            if (lengthOfCount > 7)
                lengthOfCount = 7;
            // The last slot, n = 6, ends at byte 113, so bytes 114 to 126 are unused.
            for (int loop = 0; loop < lengthOfCount; loop++)
                Users[loop] = StringChecks.MakeSafeString(EncodingExtensions.ST7032.GetString(value, (loop * 16) + 2, 16));
        }

        byte[] ICyraNiaPacket.ToBytes()
        {
            return ToBytes();
        }

        internal byte[] ToBytes()
        {
            var returnValue = new byte[ExpectedNumberOfBytes];
            returnValue[0] = NumberOfUsersInPacket;
            returnValue[1] = IndexOfFirstUser;
            int lengthOfCount = NumberOfUsersInPacket;
            if (lengthOfCount > 7)
                lengthOfCount = 7;
            for (int loop = 0; loop < lengthOfCount; loop++)
            {
                // A null name leaves its 16 bytes zero in the new buffer.
                if (Users[loop] != null)
                {
                    for (int loop2 = 0; loop2 < 16; loop2++)
                        returnValue[2 + (loop * 16) + loop2] = 0;
                    var transfer = EncodingExtensions.ST7032.GetBytes(Users[loop]);
                    int transferLength = transfer.Length;
                    if (transferLength > 16)
                        transferLength = 16;
                    Array.Copy(transfer, 0, returnValue, 2 + (loop * 16), transferLength);
                }
            }
            return returnValue;
        }
    }
}
