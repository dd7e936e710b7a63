// Stands in for the CyraNia instrument and the Windows HID stack (see HIDPort.cs in this folder):
// what the instrument holds, kept in its XML state file so that a later run or a later step sees
// what the program wrote to it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// The instrument's memory: its own settings, the configuration and checklists the program
    /// last wrote, its header image and the readings taken on it. Every field has a default, so
    /// an empty &lt;CyraNiaDevice/&gt; is a fresh instrument.
    /// </summary>
    [XmlRoot("CyraNiaDevice")]
    public partial class DeviceState
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DeviceState));

        /// <summary>0x0302 (several checklists) or 0x0301 (one checklist).</summary>
        public string ProtocolVersion = "0x0302";
        /// <summary>Nine characters, as the program sets it.</summary>
        public string SerialNumber = "CN0000001";
        /// <summary>The USB product name.</summary>
        public string ProductName = "CyraNia";
        /// <summary>The instrument's own name, which the user can change.</summary>
        public string DeviceName = "CyraNia";
        /// <summary>C or F.</summary>
        public string Units = "C";
        /// <summary>DMY or MDY.</summary>
        public string DateFormat = "DMY";
        /// <summary>12 or 24.</summary>
        public string TimeFormat = "24";
        /// <summary>Percent.</summary>
        public byte BatteryLevel = 100;
        /// <summary>False for a clock that has lost its setting: it then reads 1 January 2000.</summary>
        public bool ClockSet = true;
        public byte ChecklistsSupported = 7;
        public decimal Trim;
        public DateTime TrimmedAt = new DateTime(2000, 1, 1);
        /// <summary>The version of the program that last wrote the configuration.</summary>
        public string PCVersion = "0.0.0.0";
        /// <summary>The process that last wrote the configuration.</summary>
        public uint RequestSourceID;
        public byte[] HeaderImage = new byte[0];

        [XmlElement("Checklist")]
        public List<DeviceChecklist> Checklists = new List<DeviceChecklist>();

        [XmlElement("Reading")]
        public List<DeviceReading> Readings = new List<DeviceReading>();

        internal short Protocol
        {
            get { return Convert.ToInt16(ProtocolVersion, 16); }
        }

        internal SAFTconfigPacket.UnitsType UnitsType
        {
            get { return Units == "F" ? SAFTconfigPacket.UnitsType.DegreesF : SAFTconfigPacket.UnitsType.DegreesC; }
        }

        /// <summary>
        /// The clock runs with the PC's once the program has set it.
        /// </summary>
        internal DateTime Clock
        {
            get { return ClockSet ? DateTime.Now : new DateTime(2000, 1, 1); }
        }

        internal byte[] ImageHash
        {
            get
            {
                using (var md5 = MD5.Create())
                    return md5.ComputeHash(HeaderImage);
            }
        }

        public static DeviceState Load(string path)
        {
            using (var reader = File.OpenText(path))
                return (DeviceState)Serializer.Deserialize(reader);
        }

        /// <summary>
        /// Writes beside the file and then swaps it in, so a reader never sees half a file.
        /// </summary>
        public void Save(string path)
        {
            var written = path + ".new";
            using (var writer = File.CreateText(written))
                Serializer.Serialize(writer, this);
            if (File.Exists(path))
                File.Replace(written, path, null);
            else
                File.Move(written, path);
        }

        internal static string Text(SAFTTemperature value)
        {
            if (value.IsYesNo) return "YesNo";
            if (value.isLabelExtension) return "Ext";
            if (value.isYes) return "Yes";
            if (value.isNo) return "No";
            if (value.IsError) return "Error";
            return value.ToDecimal().ToString(CultureInfo.InvariantCulture);
        }

        internal SAFTTemperature Temperature(string value)
        {
            decimal number;
            switch (value)
            {
                case "YesNo": return SAFTTemperature.YesNoItem;
                case "Ext": return SAFTTemperature.NameExtension;
                case "Yes": return SAFTTemperature.Yes;
                case "No": return SAFTTemperature.No;
            }
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                ? new SAFTTemperature(number, UnitsType)
                : SAFTTemperature.Error;
        }
    }

    /// <summary>
    /// One checklist as the instrument holds it. Item names longer than 16 characters are held
    /// as two items, the first with High "Ext" and the second with Low "Ext".
    /// </summary>
    public class DeviceChecklist
    {
        [XmlAttribute] public string Name = string.Empty;
        [XmlAttribute] public string Company = string.Empty;
        [XmlAttribute] public string Location = string.Empty;
        [XmlAttribute] public int ItemDelaySeconds;
        [XmlAttribute] public bool ExceptionReport;

        [XmlElement("HeaderLine")] public List<string> HeaderLines = new List<string>();
        [XmlElement("User")] public List<string> Users = new List<string>();
        [XmlElement("Item")] public List<DeviceItem> Items = new List<DeviceItem>();
        [XmlElement("Remedial")] public List<string> Remedials = new List<string>();
        [XmlElement("YesNoRemedial")] public List<string> YesNoRemedials = new List<string>();
        public DeviceColumns Columns = new DeviceColumns();
    }

    /// <summary>
    /// A limit is a number in the instrument's units, YesNo for a yes/no item, or Ext for the
    /// unused limit of a name split over two items.
    /// </summary>
    public class DeviceItem
    {
        [XmlAttribute] public string Name = string.Empty;
        [XmlAttribute] public string High = "Error";
        [XmlAttribute] public string Low = "Error";
        /// <summary>The checklist's item delay applies to this item.</summary>
        [XmlAttribute] public bool Delay;
    }

    /// <summary>
    /// The report column of each field, -1 where the field has no column.
    /// </summary>
    public class DeviceColumns
    {
        [XmlAttribute] public int Item = -1;
        [XmlAttribute] public int User = -1;
        [XmlAttribute] public int Date = -1;
        [XmlAttribute] public int Reading = -1;
        [XmlAttribute] public int High = -1;
        [XmlAttribute] public int Low = -1;
        [XmlAttribute] public int Note = -1;
        [XmlAttribute] public int Spare = -1;

        internal static int Of(int? position)
        {
            return position ?? -1;
        }

        internal static int? At(int column)
        {
            return column < 0 ? (int?)null : column;
        }
    }

    /// <summary>
    /// One reading taken on the instrument: the checklist (from 1), the item and user (from 0, in
    /// the checklist's order), the value (a number in the instrument's units, or Yes or No), when,
    /// and the remedial action chosen (from 0; 255 for none).
    /// </summary>
    public class DeviceReading
    {
        [XmlAttribute] public int Checklist = 1;
        [XmlAttribute] public int Item;
        [XmlAttribute] public int User;
        [XmlAttribute] public string Value = "0";
        [XmlAttribute] public DateTime Time;
        [XmlAttribute, DefaultValue(255)] public int Remedial = 255;
    }
}
