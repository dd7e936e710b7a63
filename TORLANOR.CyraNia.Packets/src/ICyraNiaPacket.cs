/*
 * Contract for fixed-size packets that parse from a byte array and serialize back through ToBytes.
 */
namespace TORLANOR.CyraNia.Packets
{
    internal interface ICyraNiaPacket
    {
        int ExpectedNumberOfBytes { get; }

        CyraNiaPacketTypes PacketMapsTo { get; }

        void Initialize(byte[] source, SAFTconfigPacket.UnitsType units, SAFTconfigPacket.CyraNiaExtendedSupport instrumentSupport);

        byte[] ToBytes();
    }
}
