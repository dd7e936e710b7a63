using System;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Describes one attached device, as HIDPort.GetActiveDevices finds it.
    /// </summary>
    public class HIDPortInfo
    {
        /// <summary>
        /// The device path that the port opens.
        /// </summary>
        public string Path { get; set; }

        public string FriendlyName { get; set; }

        public int ProductId { get; set; }

        public int VendorId { get; set; }

        /// <summary>
        /// The device's release number, which is its protocol version, e.g. 0x0302.
        /// </summary>
        public Int16 Version { get; set; }

        public string SerialNumber { get; set; }
    }
}
