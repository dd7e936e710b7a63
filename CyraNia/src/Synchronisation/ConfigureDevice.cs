/*
 * Reads a CyraNia's self-description over its HID port and shows it in label pairs, and lets the
 * user rename the device. When the form is shown, ConfigureDeviceLoad opens a port and reads the
 * serial number and protocol version directly. It then requests one configuration packet, waits
 * for it to arrive through an event, and hands the values to ShowDeviceValues. Renaming runs
 * ChangeDeviceName on a separate port, then repeats the whole read.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CyraNia.Properties;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Shows what one CyraNia reports about itself and lets it be renamed through
    /// ChangeDeviceName. The port is open only while the device is being read.
    /// </summary>
    public partial class ConfigureDevice : Form
    {
        /// <summary>
        /// Keeps only the port description, never an open port, so every read or rename opens its
        /// own connection.
        /// </summary>
        private readonly HIDPortInfo portInfo;
        /// <summary>
        /// Device strings may be padded; these characters are stripped from both ends of the serial
        /// number and the name.
        /// </summary>
        private readonly char[] trimChars = new[] { '\0', '\t', ' ' };

        public ConfigureDevice(HIDPortInfo value)
        {
            InitializeComponent();
            portInfo = value;
        }

        private void ConfigureDevice_Shown(object sender, EventArgs e)
        {
            ConfigureDeviceLoad();
        }

        /// <summary>
        /// Protocol 0x0302 reports itself in its core configuration, older ones in the configuration
        /// packet. A device that does not answer within 10 s leaves the values pending.
        /// </summary>
        private void ConfigureDeviceLoad()
        {
            SaftInstrumentCoreConfig core = null;
            SAFTconfigPacket config = null;
            // The handlers only store the received packet in the captured locals; the wait loop
            // below detects the arrival by the local becoming non-null.
            var coreHandler = new EventHandler<DataEventArgs<SaftInstrumentCoreConfig>>((s, e) => core = e.Value);
            var configHandler = new EventHandler<DataEventArgs<SAFTconfigPacket>>((s, e) => config = e.Value);
            using (var port = new CyraNiaPort(new HIDPort(portInfo)))
            {
                DeviceSerialNumber.Text = port.SerialNumber.Trim(trimChars);
                // For example, version 0x0302 is shown as "0x0302" and version 5 as "0x0005".
                ProtocolVersion.Text = "0x" + port.ProtocolVersion.ToString("X4", CultureInfo.InvariantCulture);
                port.InstrumentCoreReceived += coreHandler;
                port.ConfigurationPacketReceived += configHandler;
                if (port.ProtocolVersion == 0x0302)
                {
                    port.RequestPacket(CyraNiaPacketTypes.Request_Instrument_Core_Config, 0, 0, 0, 0);
                }
                else
                {
                    port.RequestPacket(CyraNiaPacketTypes.Request_Channel_RAM_Area, 0, 0, 0, 0);
                }
                // Polls every 100 ms for at most 10 s. The loop stops early once either packet has
                // been stored.
                var timeOut = DateTime.Now + new TimeSpan(0, 0, 10);
                while (core == null && config == null && DateTime.Now < timeOut)
                {
                    Thread.Sleep(100);
                }
                // Both handlers are detached before the port is disposed, so a late packet cannot
                // overwrite the locals.
                port.InstrumentCoreReceived -= coreHandler;
                port.ConfigurationPacketReceived -= configHandler;
            }
            // If neither packet arrived, every value label keeps "pending" and ChangeNameButton
            // stays disabled, as the designer left it.
            if (core != null)
            {
                ShowDeviceValues(core.DeviceName, core.DeviceFirmwareVersion, core.MeasurementUnits, core.InstrumentTrim, core.RealTimeClock, core.BatteryLevelPercentage);
            }
            else if (config != null)
            {
                ShowDeviceValues(config.DeviceName, config.DeviceVersion, config.Units, config.Trim, config.RealTimeClock, config.BatteryLevel);
            }
        }

        private void ShowDeviceValues(string name, Version firmware, SAFTconfigPacket.UnitsType units, decimal trim, DateTime clock, decimal battery)
        {
            // Any unit other than Fahrenheit is displayed as °C.
            bool inF = units == SAFTconfigPacket.UnitsType.Fahrenheit;
            CurrentDeviceName.Text = name.Trim(trimChars);
            FirmwareVersion.Text = firmware == null ? string.Empty : firmware.ToString();
            Units.Text = inF ? "°F" : "°C";
            SensorTrimLabel.Text = Resources.ConfigureDevice_ConfigureDeviceLoad_Sensor_Trim_C;
            // The trim goes through MouldTrim with Celsius and the reported units, then is shown
            // to one decimal place.
            SensorTrim.Text = ProcessSAFT.MouldTrim(trim, SAFTconfigPacket.UnitsType.Celsius, units).ToString("0.0", CultureInfo.CurrentCulture);
            Clock.Text = clock.ToString("G", CultureInfo.CurrentCulture);
            // The "0" format drops decimals, so 87.6 is shown as 88.
            Battery.Text = battery.ToString("0", CultureInfo.CurrentCulture) + Resources.ConfigureDevice_ConfigureDeviceLoad_;
            // The button is enabled only here, that is, only after the device has answered once.
            ChangeNameButton.Enabled = true;
        }

        /// <summary>
        /// ChangeDeviceName takes its own port and closes it; the device is read again afterwards
        /// so the new name shows here.
        /// </summary>
        private void ChangeNameButton_Click(object sender, EventArgs e)
        {
            using (var change = new ChangeDeviceName(new CyraNiaPort(new HIDPort(portInfo))))
            {
                if (change.ShowDialog(this) == DialogResult.OK)
                {
                    // Reloads only when the rename dialog returns OK, so a cancelled rename leaves
                    // the shown values untouched.
                    ConfigureDeviceLoad();
                }
            }
        }
    }
}
