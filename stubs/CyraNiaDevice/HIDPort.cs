// Stands in for the CyraNia instrument and the Windows HID stack. It is compiled into the program
// instead of src/HIDPort3.cs and src/Synchronisation/HIDPort.cs when the build property
// DeviceStandIn is true (the default off Windows), and offers the same HIDPort surface. The
// instrument is attached while the environment variable CYRANIA_DEVICE names its state file (XML,
// see DeviceState.cs), and not attached otherwise. It answers the program's requests from that
// state on a background thread and keeps what the program writes to it in that file.
using System;
using System.Collections.Generic;
using System.IO;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// The port to the stand-in instrument.
    /// </summary>
    public class HIDPort : IHIDPort
    {
        /// <summary>
        /// The USB ids the instrument reports.
        /// </summary>
        private const uint InstrumentVendorId = 0x0483, InstrumentProductId = 0xA07A;

        /// <summary>
        /// One report at a time reads and rewrites the state file, whichever port it comes through.
        /// </summary>
        private static readonly object StateLock = new object();

        private readonly HIDPortInfo _thePort;

        /// <summary>
        /// The reports on their way to the program, in the order the instrument sent them.
        /// </summary>
        private readonly FifoExecution toHost = new FifoExecution();

        private bool closed;

        public HIDPort(HIDPortInfo thePort)
        {
            _thePort = thePort;
        }

        public event EventHandler<DataEventArgs<GenericPacketAsBytes>> ReceivedPacket;

        public string FriendlyName
        {
            get { return _thePort.FriendlyName; }
        }

        public bool IsOpen
        {
            get { return !closed && File.Exists(_thePort.Path); }
        }

        public uint ProductID
        {
            get { return (uint)_thePort.ProductId; }
        }

        public short ProtocolVersion
        {
            get { return _thePort.Version; }
        }

        public string SerialNumber
        {
            get { return _thePort.SerialNumber; }
        }

        public uint VendorID
        {
            get { return (uint)_thePort.VendorId; }
        }

        /// <summary>
        /// The instrument, when CYRANIA_DEVICE names an existing state file and the ids are its own.
        /// </summary>
        public static IList<HIDPortInfo> GetActiveDevices(uint vendorId, uint productId)
        {
            var devices = new List<HIDPortInfo>();
            var path = Environment.GetEnvironmentVariable("CYRANIA_DEVICE");
            if (vendorId != InstrumentVendorId || productId != InstrumentProductId || string.IsNullOrEmpty(path) || !File.Exists(path))
                return devices;
            DeviceState state;
            lock (StateLock)
                state = DeviceState.Load(path);
            devices.Add(new HIDPortInfo
            {
                Path = Path.GetFullPath(path),
                FriendlyName = state.ProductName,
                VendorId = (int)InstrumentVendorId,
                ProductId = (int)InstrumentProductId,
                Version = state.Protocol,
                SerialNumber = state.SerialNumber
            });
            return devices;
        }

        /// <summary>
        /// The instrument takes the report at once; its answers follow on a background thread.
        /// </summary>
        public int WriteReport(uint reportId, byte[] payload)
        {
            if (!IsOpen)
                return 0;
            List<byte[]> answer;
            lock (StateLock)
            {
                var state = DeviceState.Load(_thePort.Path);
                answer = state.Receive((byte)reportId, payload);
                if (reportId != 1 && reportId != 24)
                    state.Save(_thePort.Path);
            }
            foreach (var report in answer)
                toHost.QueueUserWorkItem(Deliver, report);
            return payload.Length;
        }

        /// <summary>
        /// Hands one report to the program as HIDPort3 does with what it reads.
        /// </summary>
        private void Deliver(object report)
        {
            var info = new ReportReceivedEventArgs((byte[])report);
            var handler = ReceivedPacket;
            if (IsOpen && handler != null)
                handler(this, new DataEventArgs<GenericPacketAsBytes>(new GenericPacketAsBytes(info.ReportNo, info.GetReport())));
        }

        public void CloseDevice()
        {
            closed = true;
        }

        public void Dispose()
        {
            closed = true;
        }
    }
}
