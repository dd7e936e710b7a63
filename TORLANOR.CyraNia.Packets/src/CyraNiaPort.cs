using System;
using System.Text;
using System.Collections.Generic;

namespace TORLANOR.CyraNia.Packets
{
    /// <summary>
    /// Connects to a real USB CyraNia, if present.
    /// </summary>
    /// <remarks>
    /// There can be more than one actual device connected
    /// to this system at any given time. It is necessary
    /// to list all of them and request the user select which
    /// one should be connected to. Once a choice is made the
    /// object should be created with the chosen device id.
    /// </remarks>
    public class CyraNiaPort : IDisposable
    {
        #region Events

        public event EventHandler<DataEventArgs<SAFTChecklistAdditionalItems>> CheckListAdditionalItems;

        public event EventHandler<DataEventArgs<SAFTChecklistPacket>> CheckListReceived;

        public event EventHandler<DataEventArgs<SAFTconfigPacket>> ConfigurationPacketReceived;

        public event EventHandler<DataEventArgs<SAFTHeaderInfo>> HeaderInformationReceived;

        public event EventHandler<DataEventArgs<SAFTImageReport>> ImageReportReceived;

        public event EventHandler<DataEventArgs<SaftInstrumentCoreConfig>> InstrumentCoreReceived;

        /// <summary>
        /// User Event raised when an Item List is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTitemList>> ItemListReceived;

        /// <summary>
        /// User Event raised when a Large configuration is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTLargeConfigPacket>> LargeConfigurationReceived;

        /// <summary>
        /// User Event raised when a LargeItem List is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTLargeItemList>> LargeItemListReceived;

        /// <summary>
        /// User Event raised when a Large Reading is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTLargeSavedItemList>> LargeSavedItemReceived;

        /// <summary>
        /// User Event raised when Remedial Actions are received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTRemedialActions>> RemedialsReceived;

        /// <summary>
        /// User Event raised when a Saved Item List is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTSavedItemList>> SavedItemListReceived;

        /// <summary>
        /// User Event raised when a User List is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFTuserList>> UserListReceived;

        public event EventHandler<DataEventArgs<SAFTExtendedLargeSavedItemList>> V2SavedReadingsReceived;

        /// <summary>
        /// User Event raised when a Packet 26 is received 
        /// </summary>
        public event EventHandler<DataEventArgs<SAFT26SavedItemList>> Packet26SavedItemsReceived;

        #endregion Events

        #region Fields

        IHIDPort thePort;

        #endregion Fields

        #region Constructors/Finalisers

        /// <summary>
        /// Initialises a new instance of the <see cref="CyraNiaPort"/> class.
        /// </summary>
        /// <param name="thePort">The port to watch for CyraNia packets on.</param>
        public CyraNiaPort(IHIDPort thePort)
        {
            this.thePort = thePort;
            // This subscription must be removed in Dispose, or the port would keep this object
            // reachable and keep raising packets into it.
            this.thePort.ReceivedPacket += ThePortReceivedPacket;
            // The port subscribes to its own configuration events so that Units and
            // InstrumentSupport are cached. TriggerEvent needs both to decode every later packet,
            // so a configuration (report 2 or 15) should be received before other packets decode
            // with the right units and feature set.
            ConfigurationPacketReceived += CyraNiaPort_ConfigurationPacketReceived;
            LargeConfigurationReceived += CyraNiaPort_LargeConfigurationReceived;
        }

        #endregion Constructors/Finalisers

        #region Properties

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string FriendlyName
        {
            get
            {
                // This returns an empty string after Dispose, or when no port was given.
                if (thePort == null)
                    return String.Empty;
                return thePort.FriendlyName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this port is currently connected to a CyraNia.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get
            {
                // This is not null-guarded, unlike IsOpen. After Dispose sets thePort to null it
                // throws NullReferenceException instead of returning false.
                return thePort.IsOpen;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is open.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is open; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpen
        {
            get
            {
                return ((thePort != null) && thePort.IsOpen);
            }
        }

        /// <summary>
        /// Gets the protocol version.
        /// </summary>
        public Int16 ProtocolVersion
        {
            get
            {
                // This returns 0 when there is no port.
                if (thePort == null)
                    return 0;
                return thePort.ProtocolVersion;
            }
        }

        /// <summary>
        /// This is set only by a received configuration or large configuration packet. Until then
        /// it keeps its default value, and packets are decoded with that default.
        /// </summary>
        private SAFTconfigPacket.CyraNiaExtendedSupport InstrumentSupport
        { get; set; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if (thePort == null)
                    return String.Empty;
                return thePort.SerialNumber;
            }
        }

        /// <summary>
        /// This is cached from the latest configuration packet and passed to every packet decoder.
        /// A newer configuration overwrites it.
        /// </summary>
        private SAFTconfigPacket.UnitsType Units
        { get; set; }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Enter the Bootloader
        /// </summary>
        public void EnterBootloader()
        {
            // The bootloader command goes on report 14 with the three bytes 'E','T','I'. The
            // result of the write is not checked, so a failed write goes unreported.
            thePort.WriteReport(14u,
                                new byte[] { ((byte)'E'), ((byte)'T'), ((byte)'I') });
        }

        /// <summary>
        /// Requests the packet.
        /// </summary>
        /// <param name="packetType">Type of the packet.</param>
        /// <param name="firstItem">The first item.</param>
        /// <param name="numberOfItems">The number of items.</param>
        /// <param name="checklistNumber">The Checklist Index to Use</param>
        /// <param name="uniqueID">The Unique Value to use</param>
        /// <returns></returns>
        public bool RequestPacket(CyraNiaPacketTypes packetType, ushort firstItem, ushort numberOfItems, byte checklistNumber, UInt32 uniqueID)
        {
            Byte[] toSend;
            // Protocol versions up to 769, and every configuration request whatever the version,
            // use the short 5-byte request on report 1. Any other request uses the 10-byte request
            // on report 24, which adds the checklist number and the unique ID.
            if ((thePort.ProtocolVersion <= 769) || (packetType == CyraNiaPacketTypes.ConfigurationDeviceReport))
            {
                // Layout: packet type, then firstItem and numberOfItems, each as two bytes in
                // BitConverter order (little-endian on usual hosts). For example, firstItem 3 with
                // numberOfItems 256 gives { type, 0x03, 0x00, 0x00, 0x01 }.
                toSend = new Byte[] {((Byte)packetType),
                                     BitConverter.GetBytes(firstItem)[0],
                                     BitConverter.GetBytes(firstItem)[1],
                                     BitConverter.GetBytes(numberOfItems)[0],
                                     BitConverter.GetBytes(numberOfItems)[1]};
                    // Success means the port reports exactly the 5 bytes of this request as
                    // written.
                    return (thePort.WriteReport((UInt32)CyraNiaPacketTypes.OriginalRequestInformation, toSend) == 5);
            }
            // This is the same 5-byte prefix, then the checklist number, then uniqueID as four
            // bytes in BitConverter order, 10 bytes in all.
            toSend = new Byte[] {
                ((Byte)packetType),
                BitConverter.GetBytes(firstItem)[0],
                BitConverter.GetBytes(firstItem)[1],
                BitConverter.GetBytes(numberOfItems)[0],
                BitConverter.GetBytes(numberOfItems)[1],
                checklistNumber,
                BitConverter.GetBytes(uniqueID)[0],
                BitConverter.GetBytes(uniqueID)[1],
                BitConverter.GetBytes(uniqueID)[2],
                BitConverter.GetBytes(uniqueID)[3]
                };
            // Success is judged only by the write count matching the 10-byte request; no reply
            // from the device is awaited here.
            return (thePort.WriteReport((UInt32)CyraNiaPacketTypes.V2RequestInformation, toSend) == 10);
        }

        /// <summary>
        /// Resets the device.
        /// </summary>
        public bool ResetDevice()
        {
            // The reset goes on report 13 with the same three-byte body as the bootloader command.
            // It returns true whether or not the write succeeded.
            thePort.WriteReport((UInt32)CyraNiaPacketTypes.ClearSavedReadings,
                                new byte[] { ((byte)'E'), ((byte)'T'), ((byte)'I') });
            return (true);
        }

        /// <summary>
        /// Sets the serial number.
        /// </summary>
        /// <param name="serialNumber">The value.</param>
        public void SetSerialNumber(string serialNumber)
        {
            // The report body is always a fixed 127 bytes, and only the first 9 are filled from
            // the serial number.
            byte[] setUnitSN = new byte[127];
            // This copies at most 9 encoded bytes. A shorter serial leaves the rest zero, and bytes
            // past the ninth are dropped.
            byte[] serial = new ST7032Encoding().GetBytes(serialNumber);
            System.Array.Copy(serial, 0, setUnitSN, 0, Math.Min(serial.Length, 9));
            thePort.WriteReport((UInt32)CyraNiaPacketTypes.SetSerialNumberReport, setUnitSN);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTChecklistAdditionalItems value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTChecklistPacket value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SaftInstrumentCoreConfig value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTExtendedLargeSavedItemList value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTRemedialActions value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTLargeSavedItemList value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTLargeConfigPacket value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTSavedItemList value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTLargeItemList value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTuserList value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        /// <remarks>
        /// A list made on the PC is written with the features the instrument reported, as its
        /// reports are read, so its item delay mask reaches an instrument that takes one.
        /// </remarks>
        public bool UpdateDeviceWith(SAFTitemList value)
        {
            return thePort.WriteReport((UInt32)value.PacketMapsTo,
                             value.ToBytes(InstrumentSupport)) == value.ExpectedNumberOfBytes;
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTImageReport value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTHeaderInfo value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Updates the device with the provided object.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// True if it succeeded, false if it failed
        /// </returns>
        public bool UpdateDeviceWith(SAFTconfigPacket value)
        {
            return UpdateDeviceWithCommon(value);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released, because this class holds only managed
            // references.
            if (disposing)
            {
                // free managed resources
                ConfigurationPacketReceived -= CyraNiaPort_ConfigurationPacketReceived;
                LargeConfigurationReceived -= CyraNiaPort_LargeConfigurationReceived;
                if (thePort != null)
                {
                    thePort.ReceivedPacket -= ThePortReceivedPacket;
                    thePort.Dispose();
                    // Clearing the field lets FriendlyName, ProtocolVersion, SerialNumber and
                    // IsOpen return their empty or false values afterwards. Calling Dispose a
                    // second time skips this block.
                    thePort = null;
                }
            }
        }

        /// <summary>
        /// Process raw packets and raise events for our users.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataEventArgs{GenericPacketAsBytes}"/> instance containing the event data.</param>
        private void ThePortReceivedPacket(object sender, DataEventArgs<GenericPacketAsBytes> e)
        {
            // The report ID picks the packet type to decode. Reports 6 and 16 both raise
            // LargeItemListReceived. Any ID not listed is ignored silently.
            switch ((CyraNiaPacketTypes)e.Value.ReportID)
            {
                case CyraNiaPacketTypes.ConfigurationDeviceReport:
                    // The configuration handlers run inside this raise, as TriggerEvent invokes
                    // the whole delegate chain. Whether the cached Units are updated before or
                    // after user handlers see this packet depends on subscription order, and the
                    // constructor subscribes first.
                    TriggerEvent(ConfigurationPacketReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.UserItemReport:
                    TriggerEvent(UserListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.ItemPacket:
                    TriggerEvent(ItemListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.ExtendedItemPacket:
                    TriggerEvent(LargeItemListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.SavedItemReport:
                    TriggerEvent(SavedItemListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.HeaderInformationReport:
                    TriggerEvent(HeaderInformationReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.ImageInformationReport:
                    TriggerEvent(ImageReportReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.LargeConfigurationPacket:
                    TriggerEvent(LargeConfigurationReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.LargeItemPacket:
                    TriggerEvent(LargeItemListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.LargeSavedItemPacket:
                    TriggerEvent(LargeSavedItemReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.RemedialsPacket:
                    TriggerEvent(RemedialsReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.V2SavedReadingsPacket:
                    TriggerEvent(V2SavedReadingsReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.V2InstrumentCore:
                    TriggerEvent(InstrumentCoreReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.V2Checklist:
                    TriggerEvent(CheckListReceived, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.V2AdditionalItems:
                    TriggerEvent(CheckListAdditionalItems, e.Value.Value);
                    break;

                case CyraNiaPacketTypes.V3SavedReadingsPacket:
                    TriggerEvent(Packet26SavedItemsReceived, e.Value.Value);
                    break;
            }
        }

        private void CyraNiaPort_ConfigurationPacketReceived(object sender, DataEventArgs<SAFTconfigPacket> e)
        {
            Units = e.Value.Units;
            InstrumentSupport = e.Value.FirmwareSupport;
        }

        private void CyraNiaPort_LargeConfigurationReceived(object sender, DataEventArgs<SAFTLargeConfigPacket> e)
        {
            Units = e.Value.Units;
            InstrumentSupport = e.Value.FirmwareSupport;
        }

        /// <summary>
        /// A packet is built and decoded only when the event has subscribers, so a report with no
        /// listeners costs nothing. When there are no listeners, the internal cache still updates
        /// for configuration packets, because the constructor always subscribes.
        /// </summary>
        private void TriggerEvent<T>(EventHandler<DataEventArgs<T>> value, byte[] rawBytes)
            where T : ICyraNiaPacket, new()
        {
            // The delegate is copied so a handler removed on another thread between the null check
            // and the call cannot cause a NullReferenceException.
            EventHandler<DataEventArgs<T>> temp = value;
            if (temp != null)
            {
                T packet = new T();
                // Decoding uses the units and firmware support cached from the most recent
                // configuration packet, not the values current when the device produced these
                // bytes.
                packet.Initialize(rawBytes,
                            Units,
                            InstrumentSupport);

                temp(this, new DataEventArgs<T>(packet));
            }
        }

        /// <summary>
        /// This sends on the report the packet maps to. It succeeds only if the number of bytes
        /// written equals the count the packet expects, so a short or long write returns false. It
        /// throws if thePort is null after Dispose.
        /// </summary>
        private bool UpdateDeviceWithCommon(ICyraNiaPacket value)
        {
            return thePort.WriteReport((UInt32)value.PacketMapsTo,
                             value.ToBytes()) == value.ExpectedNumberOfBytes;
        }

        #endregion Methods
    }
}
