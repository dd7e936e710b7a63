/*
 * Wraps a SAFTconfigPacket as event data, keeping the constructor's reference unchecked, even
 * null, behind a get-only property.
 */
using System;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    public class ConfigPacketEventArgs : EventArgs
    {
        private SAFTconfigPacket thePacket;

        public ConfigPacketEventArgs(SAFTconfigPacket packet)
        {
            thePacket = packet;
        }

        public SAFTconfigPacket Packet
        {
            get { return thePacket; }
        }
    }
}
