using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyraNia.Synchronisation;
using TORLANOR.CyraNia.Packets;
using Xunit;

namespace CyraNia.Tests.Device
{
    /// <summary>
    /// The device jobs, through CyraNiaPort and ProcessSAFT as the program joins them, on the
    /// stand-in instrument.
    /// </summary>
    [Collection("Device")]
    public class ProcessSAFTTests
    {
        private static readonly DateTime Taken = new DateTime(2024, 5, 1, 8, 30, 0);

        /// <summary>
        /// Runs a job on the first attached device, as the program does, and closes the port.
        /// </summary>
        private static T OnDevice<T>(Func<ProcessSAFT, T> job)
        {
            using (var port = new CyraNiaPort(new HIDPort(HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single())))
            using (var process = new ProcessSAFT(port, false))
                return job(process);
        }

        private static RetrievedCyraNiaInformation Read(bool doingImport = false)
        {
            return OnDevice(process =>
            {
                process.DoingImport = doingImport;
                process.Process();
                Assert.True(process.GotAllData);
                return process.RetrievedInfo;
            });
        }

        private static string Describe(SavedItem reading)
        {
            return string.Join("|", reading.ChecklistNumber, reading.ChecklistName, reading.Item, reading.HighLimit, reading.LowLimit,
                reading.User, reading.Reading, reading.TakenAt.ToString("s"), reading.RemedialChosen);
        }

        private static string Describe(IProcessSAFTChecklist checklist)
        {
            return string.Join("|", checklist.ChecklistName, checklist.Company,
                string.Join(",", checklist.UserNames.Take((int)checklist.NumberUsersValid)),
                string.Join(",", checklist.Items.Select(i => i.Name + " " + i.HighLimit + " " + i.LowLimit)),
                string.Join(",", checklist.TemperatureCorrectiveActions.Take((int)checklist.NumberTemperatureCorrectiveItemsValid)));
        }

        [Fact]
        public void Process_ReadsTheReadingsOfTwoChecklists()
        {
            using (new StandInDevice(0x0302)
                .Checklist("Kitchen", "Anna", "Ben").Item("Fridge", "5", "0").Item("Door shut", "YesNo", "YesNo").Item("Freezer", "-18", "-25")
                .Remedials("Turned down").YesNoRemedials("Closed it")
                .Checklist("Bar", "Cara").Item("Cellar", "12", "8")
                .Reading(1, 0, 1, "6.5", Taken, remedial: 0)
                .Reading(1, 1, 0, "No", Taken.AddMinutes(1), remedial: 0)
                .Reading(2, 0, 0, "10", Taken.AddMinutes(2))
                .Reading(1, 2, 0, "-20", Taken.AddMinutes(3))
                .Attach())
            {
                var info = Read();

                Assert.Equal(new[]
                {
                    "One|Kitchen|Fridge|5|0|Ben|6.5|2024-05-01T08:30:00|Turned down",
                    "One|Kitchen|Door shut|YES/NO|YES/NO|Anna|NO|2024-05-01T08:31:00|Closed it",
                    "Two|Bar|Cellar|12|8|Cara|10|2024-05-01T08:32:00|",
                    "One|Kitchen|Freezer|-18|-25|Anna|-20|2024-05-01T08:33:00|"
                }, info.MapOfSavedItems.Select(Describe));
            }
        }

        [Fact]
        public void Process_ReadsTheReadingsOfTheOneChecklist_0301()
        {
            var device = new StandInDevice(0x0301).Checklist("Kitchen", "Anna", "Ben").Remedials("Turned down", "Thrown away");
            // More items than the configuration packet carries, so the rest come in item packets.
            for (int i = 0; i < 17; i++)
                device.Item("Fridge " + i, (5 + i).ToString(), "0");
            using (device.Reading(1, 16, 1, "22.5", Taken, remedial: 1).Reading(1, 0, 0, "3", Taken.AddMinutes(1)).Attach())
            {
                var info = Read();

                Assert.Equal(new[]
                {
                    "One|Kitchen|Fridge 16|21|0|Ben|22.5|2024-05-01T08:30:00|Thrown away",
                    "One|Kitchen|Fridge 0|5|0|Anna|3|2024-05-01T08:31:00|"
                }, info.MapOfSavedItems.Select(Describe));
            }
        }

        /// <summary>
        /// The checklist file as the editor saves it: a yes/no item, a name too long for one
        /// device item, both kinds of remedial action.
        /// </summary>
        private static string SaveChecklist(string name, string company, string user)
        {
            var d = new Document
            {
                CompanyName = company,
                Location = "Leeds",
                Users = { user, "Ben" },
                RemedialActions = { "Turned down" },
                YesNoRemedialActions = { "Closed it" },
                HeaderImage = new byte[] { 1, 2, 3 }
            };
            d.Items.Add(new DocumentItem { Name = "Fridge", HighLimit = 5, LowLimit = 0 });
            d.Items.Add(new DocumentItem { Name = "Door shut", HighLimit = decimal.MaxValue, LowLimit = decimal.MinValue });
            d.Items.Add(new DocumentItem { Name = "Walk-in freezer by the door", HighLimit = -18, LowLimit = -25 });
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name + ".saft");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var writer = new StreamWriter(file))
                Program.DocumentSerializer.Serialize(writer, d);
            return file;
        }

        /// <summary>
        /// A 0x0302 device holds a long name as two items; a 0x0301 device shows 16 characters.
        /// </summary>
        [Theory]
        [InlineData(0x0302, "Walk-in freezer by the door")]
        [InlineData(0x0301, "Walk-in freezer ")]
        public void SendNewConfiguration_IsTheChecklistTheDeviceReportsAfterwards(short protocol, string longName)
        {
            var file = SaveChecklist("New", "Acme", "Anna");
            using (new StandInDevice(protocol).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            {
                OnDevice(process =>
                {
                    process.SendNewConfigurationToCyraNia(false, file, "Kitchen", process.GetUpdateStatisticsEventArgs());
                    return 0;
                });

                var info = Read(doingImport: true);

                Assert.Equal(1, info.NumberOfConfigurationsValid);
                Assert.Equal("Kitchen|Acme|Anna,Ben|Fridge 5 0,Door shut YES/NO YES/NO," + longName + " -18 -25|Turned down",
                    Describe(info.CheckLists[ChecklistPosition.One]));
                Assert.Equal(new byte[] { 1, 2, 3 }, info.HeaderImage);
            }
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void SendMultipleChecklists_AreTheChecklistsTheDeviceReportsAfterwards()
        {
            var files = new[] { SaveChecklist("Kitchen", "Acme", "Anna"), SaveChecklist("Bar", "Bistro", "Cara") };
            using (new StandInDevice(0x0302).Attach())
            {
                OnDevice(process =>
                {
                    process.SendMultipleChecklists(files.Select(f => new SendMultipleCheckLists.DisplayPathItem(f)).ToList());
                    return 0;
                });

                var statistics = OnDevice(process => process.GetUpdateStatisticsEventArgs());
                var info = Read(doingImport: true);

                Assert.Equal(2u, statistics.NumberOfChecklists);
                Assert.Equal(new[] { "Kitchen", "Bar" }, statistics.ChecklistName.Take(2));
                Assert.Equal(new[] { "Acme|Anna", "Bistro|Cara" },
                    new[] { ChecklistPosition.One, ChecklistPosition.Two }.Select(p => info.CheckLists[p].Company + "|" + info.CheckLists[p].UserNames[0]));
            }
            foreach (var file in files)
                Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void GetNumberChecklistsSupported_IsTheDevicesCount()
        {
            using (new StandInDevice(0x0302).With("ChecklistsSupported", 5).Attach())
            {
                Assert.Equal(5, OnDevice(process => process.GetNumberChecklistsSupported()));
            }
        }

        [Theory]
        [InlineData(0x0302)]
        [InlineData(0x0301)]
        public void Process_FlagsNoReadingsLowBatteryAndUnsetClock(short protocol)
        {
            using (new StandInDevice(protocol).With("BatteryLevel", 20).With("ClockSet", false)
                .Checklist("Kitchen", "Anna").Item("Fridge", "5", "0").Attach())
            {
                var flags = OnDevice(process =>
                {
                    process.Process();
                    return new[] { process.NoSavedReadings, process.FlagLowBattery, process.Needsconfig, process.GotAllData };
                });

                Assert.Equal(new[] { true, true, true, false }, flags);
            }
        }

        [Fact]
        public void Process_DoesNotFlagAFullBatteryOrASetClock()
        {
            using (new StandInDevice(0x0302).With("BatteryLevel", 50)
                .Checklist("Kitchen", "Anna").Item("Fridge", "5", "0").Reading(1, 0, 0, "4", Taken).Attach())
            {
                var flags = OnDevice(process =>
                {
                    process.Process();
                    return new[] { process.NoSavedReadings, process.FlagLowBattery, process.Needsconfig, process.GotAllData };
                });

                Assert.Equal(new[] { false, false, false, true }, flags);
            }
        }
    }
}
