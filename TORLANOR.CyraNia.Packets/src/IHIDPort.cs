/*
 * Abstracts a device connection: WriteReport sends a payload under a report ID, incoming packets
 * arrive through ReceivedPacket, and the port is disposable.
 */
using System;

namespace TORLANOR.CyraNia.Packets
{
    public interface IHIDPort : IDisposable
    {
        event EventHandler<DataEventArgs<GenericPacketAsBytes>> ReceivedPacket;

        string FriendlyName { get; }

        bool IsOpen { get; }

        void CloseDevice();

        uint ProductID { get; }

        short ProtocolVersion { get; }

        string SerialNumber { get; }

        uint VendorID { get; }

        int WriteReport(uint reportId, byte[] payload);
    }
}
