/*
 * Drives ProcessSAFT end to end against a StandInDevice. Each test sets up the device's checklist,
 * items, remedials and readings, attaches it, opens a port through OnDevice, and checks what
 * Process or a send reports back. Read wraps OnDevice for a full read and fails the test unless
 * every packet arrived. The two Describe overloads flatten a reading or a checklist into one
 * pipe-separated string, so a whole record is compared in a single assertion. The attach handle is
 * disposed at the end of each using block, so no device outlives its test.
 */
using System;
using System.Linq;
using CyraNia.Synchronisation;
using TORLANOR.CyraNia.Packets;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.Device
{
    /// <summary>
    /// The device jobs, through CyraNiaPort and ProcessSAFT as the program joins them, on the
    /// stand-in instrument.
    /// </summary>
    [Collection("Device")]
    public class ProcessSAFTTests
    {
        /// <summary>
        /// One fixed reading time. Its "s" form appears literally in the expected strings, so the
        /// two must stay in step.
        /// </summary>
        private static readonly DateTime Taken = new DateTime(2024, 5, 1, 8, 30, 0);

        /// <summary>
        /// Runs a job on the first attached device, as the program does, and closes the port.
        /// </summary>
        private static T OnDevice<T>(Func<ProcessSAFT, T> job)
        {
            // The nested usings dispose the process before the port, and they do so even when the
            // job throws an assertion failure.
            using (var port = StandInDevice.OpenPort())
            using (var process = new ProcessSAFT(port, false))
                return job(process);
        }

        private static RetrievedCyraNiaInformation Read(bool doingImport = false)
        {
            return OnDevice(process =>
            {
                // The flag is set before Process, so the whole read runs in that mode.
                process.DoingImport = doingImport;
                process.Process();
                // This is checked inside the job while the port is still open, so a partial read
                // fails here rather than at a later, less telling assertion.
                Assert.True(process.GotAllData);
                return process.RetrievedInfo;
            });
        }

        private static string Describe(SavedItem reading)
        {
            // The field order fixes the layout of the expected strings. TakenAt uses the sortable
            // "s" format, and a reading with no remedial ends in an empty field.
            return string.Join("|", reading.ChecklistNumber, reading.ChecklistName, reading.Item, reading.HighLimit, reading.LowLimit,
                reading.User, reading.Reading, reading.TakenAt.ToString("s"), reading.RemedialChosen);
        }

        private static string Describe(IProcessSAFTChecklist checklist)
        {
            // Only the first NumberUsersValid user names and the first
            // NumberTemperatureCorrectiveItemsValid corrective actions are joined, so unused slots
            // in those arrays never reach the string. Every item is joined as its name, high limit
            // and low limit separated by spaces.
            return string.Join("|", checklist.ChecklistName, checklist.Company,
                string.Join(",", checklist.UserNames.Take((int)checklist.NumberUsersValid)),
                string.Join(",", checklist.Items.Select(i => i.Name + " " + i.HighLimit + " " + i.LowLimit)),
                string.Join(",", checklist.TemperatureCorrectiveActions.Take((int)checklist.NumberTemperatureCorrectiveItemsValid)));
        }

        /// <summary>
        /// The header image is exactly two 1019-byte chunks, read without waiting for a third.
        /// </summary>
        [Fact]
        public void Process_ReadsTheReadingsOfTheOneChecklist_0301()
        {
            // The checklist gets two users and two remedials, which the readings below index from
            // zero.
            var device = new StandInDevice(0x0301).Checklist("Kitchen", "Anna", "Ben").Remedials("Turned down", "Thrown away")
                .With("HeaderImage", Convert.ToBase64String(new byte[2038]));
            // More items than the configuration packet carries, so the rest come in item packets.
            for (int i = 0; i < 17; i++)
                device.Item("Fridge " + i, (5 + i).ToString(), "0");
            // Item 16 was built with a high limit of 5 + 16 = 21. User index 1 and remedial index
            // 1 pick the second user and the second remedial, which gives the first expected
            // string. The second reading names item 0, user 0 and no remedial, one minute later.
            using (device.Reading(1, 16, 1, "22.5", Taken, remedial: 1).Reading(1, 0, 0, "3", Taken.AddMinutes(1)).Attach())
            {
                // Wall-clock timing is the only way to see that the read did not sit waiting for a
                // third chunk; 20 seconds is the bound it must beat.
                var started = DateTime.Now;
                var info = Read();

                Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(20), "the image read waited for a chunk that never comes");
                Assert.Equal(2038, info.HeaderImage.Length);
                // Assert.Equal on sequences checks order, so the readings must come back in the
                // order they were stored on the device.
                Assert.Equal(new[]
                {
                    "One|Kitchen|Fridge 16|21|0|Ben|22.5|2024-05-01T08:30:00|Thrown away",
                    "One|Kitchen|Fridge 0|5|0|Anna|3|2024-05-01T08:31:00|"
                }, info.MapOfSavedItems.Select(Describe));
            }
        }

        /// <summary>
        /// A 0x0302 device holds a name too long for one item as two items.
        /// </summary>
        [Fact]
        public void SendNewConfiguration_IsTheChecklistTheDeviceReportsAfterwards()
        {
            // Renaming the third item gives a name long enough to need the two-item form, yet the
            // readback must still show it as one item with its own limits.
            var sent = Checklist("Acme", "Anna", "Ben");
            sent.Items[2].Name = "Walk-in freezer by the door";
            // The device starts with a different checklist, so a match afterwards can only come
            // from the send.
            using (var folder = new TempFolder())
            using (new StandInDevice(0x0302).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            {
                // The send takes the saved file's path, so the checklist reaches the device only
                // through Save.
                var file = Save(sent, folder.Path, "New");
                OnDevice(process =>
                {
                    // The third argument becomes the checklist name read back below, replacing the
                    // device's old name. The statistics argument comes from the same process.
                    process.SendNewConfigurationToCyraNia(false, file, "Kitchen", process.GetUpdateStatisticsEventArgs());
                    // OnDevice needs a result, so this job returns 0.
                    return 0;
                });

                // A second, separate connection reads the device back in import mode, which shows
                // the data was stored on the device rather than held by the first process.
                var info = Read(doingImport: true);

                // Only the one sent checklist is valid afterwards; the device's old checklist no
                // longer counts.
                Assert.Equal(1, info.NumberOfConfigurationsValid);
                // The user list ends after the two sent users and the actions after the one sent
                // action, because Describe stops at the valid counts.
                Assert.Equal("Kitchen|Acme|Anna,Ben|Fridge 5 0,Door shut YES/NO YES/NO,Walk-in freezer by the door -18 -25|Turned down",
                    Describe(info.CheckLists[ChecklistPosition.One]));
                // The header image travels with the configuration and reads back byte for byte.
                Assert.Equal(sent.HeaderImage, info.HeaderImage);
            }
        }

        [Fact]
        public void GetNumberChecklistsSupported_IsTheDevicesCount()
        {
            using (new StandInDevice(0x0302).With("ChecklistsSupported", 5).Attach())
            {
                // The count comes from the device setting, not from how many checklists are
                // loaded, since none are defined here.
                Assert.Equal(5, OnDevice(process => process.GetNumberChecklistsSupported()));
            }
        }

        [Theory]
        [InlineData(0x0302)]
        [InlineData(0x0301)]
        public void Process_FlagsNoReadingsLowBatteryAndUnsetClock(short protocol)
        {
            // A battery level of 20 counts as low and an unset clock asks for configuration, on
            // both protocols. With no readings stored, GotAllData stays false.
            using (new StandInDevice(protocol).With("BatteryLevel", 20).With("ClockSet", false)
                .Checklist("Kitchen", "Anna").Item("Fridge", "5", "0").Attach())
            {
                var flags = OnDevice(process =>
                {
                    process.Process();
                    // The flags are collected inside the job, while the process is still open.
                    return new[] { process.NoSavedReadings, process.FlagLowBattery, process.Needsconfig, process.GotAllData };
                });

                Assert.Equal(new[] { true, true, true, false }, flags);
            }
        }

        [Fact]
        public void Process_DoesNotFlagAFullBatteryOrASetClock()
        {
            // Here the battery is at 50, the clock keeps its default and one reading is stored,
            // which clears every flag and lets the read complete.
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
