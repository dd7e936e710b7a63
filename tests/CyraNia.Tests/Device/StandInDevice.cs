using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CyraNia.Synchronisation;
using TORLANOR.CyraNia.Packets;
using Xunit;

namespace CyraNia.Tests.Device
{
    /// <summary>
    /// Makes a state file for the instrument stand-in (stubs/CyraNiaDevice) and attaches it by
    /// pointing CYRANIA_DEVICE at it. Dispose detaches it and deletes the file. Build it up, then
    /// Attach:
    /// <code>
    /// using (var device = new StandInDevice(0x0302).With("BatteryLevel", 80)
    ///     .Checklist("Kitchen", "Anna", "Ben").Item("Fridge", "5", "0").Item("Door shut", "YesNo", "YesNo")
    ///     .Remedials("Turned down").Reading(1, 0, 1, "6.5", takenAt, remedial: 0).Attach())
    /// </code>
    /// The variable belongs to the whole process, so every test class that uses this goes in the
    /// "Device" collection, whose tests never run side by side.
    /// </summary>
    internal sealed class StandInDevice : IDisposable
    {
        private const string Variable = "CYRANIA_DEVICE";

        public StandInDevice(short protocol = 0x0302)
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyrania-device-" + Guid.NewGuid().ToString("N") + ".xml");
            State = new XElement("CyraNiaDevice", new XElement("ProtocolVersion", "0x" + protocol.ToString("X4")));
        }

        /// <summary>The state file.</summary>
        public string Path { get; private set; }

        /// <summary>The state being built, or after Read, as the stand-in last saved it.</summary>
        public XElement State { get; private set; }

        /// <summary>
        /// Sets one of the instrument's own values: SerialNumber, ProductName, DeviceName, Units
        /// (C or F), DateFormat (DMY or MDY), TimeFormat (12 or 24), BatteryLevel, ClockSet,
        /// ChecklistsSupported, Trim, HeaderImage (base64).
        /// </summary>
        public StandInDevice With(string name, object value)
        {
            // XML spells booleans in lower case.
            State.SetElementValue(name, value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture));
            return this;
        }

        /// <summary>
        /// Adds a checklist (numbered from 1 in the order added) with its users.
        /// </summary>
        public StandInDevice Checklist(string name, params string[] users)
        {
            State.Add(new XElement("Checklist", new XAttribute("Name", name),
                users.Select(u => new XElement("User", u))));
            return this;
        }

        /// <summary>
        /// Adds an item to the last checklist: limits in the instrument's units, or "YesNo".
        /// </summary>
        public StandInDevice Item(string name, string high, string low)
        {
            State.Elements("Checklist").Last().Add(new XElement("Item",
                new XAttribute("Name", name), new XAttribute("High", high), new XAttribute("Low", low)));
            return this;
        }

        /// <summary>
        /// Adds temperature remedial actions to the last checklist.
        /// </summary>
        public StandInDevice Remedials(params string[] actions)
        {
            State.Elements("Checklist").Last().Add(actions.Select(a => new XElement("Remedial", a)));
            return this;
        }

        /// <summary>
        /// Adds yes/no remedial actions to the last checklist.
        /// </summary>
        public StandInDevice YesNoRemedials(params string[] actions)
        {
            State.Elements("Checklist").Last().Add(actions.Select(a => new XElement("YesNoRemedial", a)));
            return this;
        }

        /// <summary>
        /// Adds a reading taken on the instrument: checklist from 1, item and user from 0, the
        /// value as a number or "Yes"/"No", and the remedial action chosen (from 0, 255 for none).
        /// </summary>
        public StandInDevice Reading(int checklist, int item, int user, string value, DateTime time, int remedial = 255)
        {
            State.Add(new XElement("Reading",
                new XAttribute("Checklist", checklist), new XAttribute("Item", item), new XAttribute("User", user),
                new XAttribute("Value", value), new XAttribute("Time", time.ToString("s", CultureInfo.InvariantCulture)),
                new XAttribute("Remedial", remedial)));
            return this;
        }

        /// <summary>
        /// Writes the state file and attaches the instrument.
        /// </summary>
        public StandInDevice Attach()
        {
            State.Save(Path);
            Environment.SetEnvironmentVariable(Variable, Path);
            return this;
        }

        /// <summary>
        /// Reads back what the stand-in holds now.
        /// </summary>
        public XElement Read()
        {
            State = XElement.Load(Path);
            return State;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Variable, null);
            File.Delete(Path);
        }

        /// <summary>
        /// Kitchen1 on 5 March: Fridges (Ben's fridge, Anna's freezer) and Doors (Cara's door, twice).
        /// </summary>
        public static StandInDevice Kitchen(string doorsName = "Doors")
        {
            var taken = new DateTime(2024, 3, 5, 12, 20, 30);
            return new StandInDevice(0x0302).With("DeviceName", "Kitchen1")
                .Checklist("Fridges", "Anna", "Ben").Item("Fridge", "5", "0").Item("Freezer", "-15", "-25").Remedials("Turned down")
                .Checklist(doorsName, "Cara").Item("Door shut", "YesNo", "YesNo").YesNoRemedials("Closed door")
                .Reading(1, 0, 1, "6.5", taken, remedial: 0)
                .Reading(2, 0, 0, "No", taken.AddMinutes(1), remedial: 0)
                .Reading(1, 1, 0, "-18", taken.AddMinutes(2))
                .Reading(2, 0, 0, "Yes", taken.AddMinutes(3));
        }

        /// <summary>
        /// The attached instrument's port, opened as the program opens it.
        /// </summary>
        public static CyraNiaPort OpenPort()
        {
            return new CyraNiaPort(new HIDPort(HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single()));
        }

        /// <summary>
        /// Reads the attached instrument as the sync does and writes a report of each checklist
        /// with readings into folder; returns the files in the order of the checklists' first readings.
        /// </summary>
        public static string[] WriteReports(string folder)
        {
            using (var port = OpenPort())
            using (var process = new ProcessSAFT(port, false))
            {
                process.Process();
                Assert.True(process.GotAllData);
                return process.RetrievedInfo.MapOfSavedItems.Select(r => r.ChecklistNumber).Distinct().Select(position =>
                {
                    var file = System.IO.Path.Combine(folder, process.GenerateFileName(position));
                    Assert.NotEqual(0, SaveToPDF.Save(process.RetrievedInfo, file, position));
                    return file;
                }).ToArray();
            }
        }
    }

    /// <summary>
    /// Tests that attach the stand-in instrument, one at a time.
    /// </summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }
}
