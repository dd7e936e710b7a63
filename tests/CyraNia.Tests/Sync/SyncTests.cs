using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CyraNia.Editor;
using CyraNia.Export;
using CyraNia.Synchronisation;
using CyraNia.Tests.Device;
using TORLANOR.CyraNia.Packets;
using Xunit;

namespace CyraNia.Tests.Sync
{
    /// <summary>
    /// The sync window's job and the report PDFs it writes, on the stand-in instrument: read back
    /// through ImportFromPDF as the export and the editor read them.
    /// </summary>
    [Collection("Device")]
    public class SyncTests
    {
        private static readonly DateTime Taken = new DateTime(2024, 3, 5, 12, 20, 30);

        private static StandInDevice Kitchen(string doorsName = "Doors")
        {
            return new StandInDevice(0x0302).With("DeviceName", "Kitchen1")
                .Checklist("Fridges", "Anna", "Ben").Item("Fridge", "5", "0").Item("Freezer", "-15", "-25").Remedials("Turned down")
                .Checklist(doorsName, "Cara").Item("Door shut", "YesNo", "YesNo").YesNoRemedials("Closed door")
                .Reading(1, 0, 1, "6.5", Taken, remedial: 0)
                .Reading(2, 0, 0, "No", Taken.AddMinutes(1), remedial: 0)
                .Reading(1, 1, 0, "-18", Taken.AddMinutes(2))
                .Reading(2, 0, 0, "Yes", Taken.AddMinutes(3));
        }

        /// <summary>
        /// A report read back as the editor opens it.
        /// </summary>
        private static RetrievedCyraNiaInformation ReadReport(string file)
        {
            var info = new RetrievedCyraNiaInformation
            {
                CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist> { { ChecklistPosition.One, new RetrievedCyraNiaChecklist(1, true) } }
            };
            ImportFromPDF.Import(file, info, new ReadInStats());
            return info;
        }

        private static string[] Describe(RetrievedCyraNiaInformation info)
        {
            return info.MapOfSavedItems.Select(r => string.Join("|", info.CheckLists[ChecklistPosition.One].ChecklistName, r.Item,
                r.HighLimit, r.LowLimit, r.User, r.Reading, r.TakenAt.ToString("s"), r.RemedialChosen, r.Notes)).ToArray();
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "cyrania-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Opens the sync window as the sync start does and, with the device attached, waits for
        /// the notes form it ends with; check runs while that form is open, and then it is closed.
        /// </summary>
        private static void Sync(Action<NotesForm> check)
        {
            using (var window = new RevisedSyncProgress(false))
            {
                window.Show();
                var deadline = DateTime.Now.AddSeconds(60);
                NotesForm notes = null;
                while (notes == null)
                {
                    Assert.True(DateTime.Now < deadline, "no notes form");
                    Application.DoEvents();
                    Thread.Sleep(50);
                    try
                    {
                        notes = Application.OpenForms.OfType<NotesForm>().FirstOrDefault();
                    }
                    catch (InvalidOperationException)
                    {
                        // A form opened on the sync thread meanwhile.
                    }
                }
                check(notes);
                notes.Invoke(new Action(notes.Close));
                while (window.showingForDeviceArrival && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
        }

        [Fact]
        public void Sync_WritesAReportPerChecklistInTheSortOrderFolders_ThenClearsTheDevice()
        {
            var folder = NewFolder();
            Settings.SaveDirectory = folder;
            Settings.OrderSlot1 = SettingsUserControl.OrderItem.SAFTDevice;
            Settings.OrderSlot2 = SettingsUserControl.OrderItem.Checklist;
            Settings.OrderSlot3 = SettingsUserControl.OrderItem.Unknown;
            RevisedSyncProgress.DoNotEraseOldReadings = false;
            using (var device = Kitchen().Attach())
            {
                Sync(notes => { });

                var fridges = Directory.GetFiles(Path.Combine(folder, "Kitchen1", "Fridges"), "*.pdf").Single();
                var doors = Directory.GetFiles(Path.Combine(folder, "Kitchen1", "Doors"), "*.pdf").Single();
                Assert.StartsWith("Kitchen1 - Fridges - ", Path.GetFileName(fridges));
                Assert.Equal(new[]
                {
                    "Fridges|Fridge|5|0|Ben|6.5|2024-03-05T12:20:30|Turned down|",
                    "Fridges|Freezer|-15|-25|Anna|-18|2024-03-05T12:22:30||"
                }, Describe(ReadReport(fridges)));
                Assert.Equal(new[]
                {
                    "Doors|Door shut|YES/NO|YES/NO|Cara|NO|2024-03-05T12:21:30|Closed door|",
                    "Doors|Door shut|YES/NO|YES/NO|Cara|YES|2024-03-05T12:23:30||"
                }, Describe(ReadReport(doors)));
                Assert.Empty(device.Read().Elements("Reading"));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A checklist name that makes its report's path unwritable: the readings stay on the
        /// device, and the other checklist's report is still written.
        /// </summary>
        [Fact]
        public void Sync_KeepsTheReadingsWhenAReportCannotBeWritten()
        {
            var folder = NewFolder();
            Settings.SaveDirectory = folder;
            Settings.OrderSlot1 = Settings.OrderSlot2 = Settings.OrderSlot3 = SettingsUserControl.OrderItem.Unknown;
            RevisedSyncProgress.DoNotEraseOldReadings = false;
            using (var device = Kitchen("Doors/Back").Attach())
            {
                Sync(notes => { });

                Assert.Single(Directory.GetFiles(folder, "*.pdf"));
                Assert.True(RevisedSyncProgress.DoNotEraseOldReadings);
                Assert.Equal(4, device.Read().Elements("Reading").Count());
            }
            RevisedSyncProgress.DoNotEraseOldReadings = false;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The report of the device's first checklist, as the sync writes it.
        /// </summary>
        private static string WriteReport(string folder)
        {
            var file = Path.Combine(folder, "report.pdf");
            using (Kitchen().Attach())
            using (var port = new CyraNiaPort(new HIDPort(HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single())))
            using (var process = new ProcessSAFT(port, false))
            {
                process.Process();
                Assert.Equal(1, SaveToPDF.Save(process.RetrievedInfo, file, ChecklistPosition.One));
            }
            return file;
        }

        private static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            return control.Controls.Cast<Control>().SelectMany(c => Descendants<T>(c).Concat(c is T ? new[] { (T)c } : new T[0]));
        }

        /// <summary>
        /// A note typed against a reading in the notes form, then saved, is in the report; the
        /// remedial action chosen on the device stays beside it.
        /// </summary>
        [Fact]
        public void NotesForm_SavesTypedNotesIntoTheReport()
        {
            var folder = NewFolder();
            var file = WriteReport(folder);
            using (var form = new NotesForm(ReadReport(file), new[] { file }, SaveToPDF.Save))
            {
                form.Show();
                var grid = Descendants<DataGridView>(form).Single();
                // A typed note arrives as text when the cell's edit ends.
                grid.Rows[0].Cells[grid.Columns.Count - 1].Value = "Door left open";

                Assert.True(form.SaveNotes());
            }

            Assert.Equal(new[]
            {
                "Fridges|Fridge|5|0|Ben|6.5|2024-03-05T12:20:30|Turned down|Door left open",
                "Fridges|Freezer|-15|-25|Anna|-18|2024-03-05T12:22:30||"
            }, Describe(ReadReport(file)));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The editor's open check, with the message it shows for a refused file dismissed.
        /// </summary>
        private static bool OpenCheckRefuses(string file)
        {
            using (var editor = new CyraNiaNonRibbon())
            using (var dialog = new OpenFileDialog { FileName = file })
            using (var dismiss = new System.Windows.Forms.Timer { Interval = 100 })
            {
                dismiss.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.Close();
                };
                dismiss.Start();
                var args = new CancelEventArgs();
                typeof(CyraNiaNonRibbon).GetMethod("ofd_FileOk", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(editor, new object[] { dialog, args });
                return args.Cancel;
            }
        }

        [Fact]
        public void OpenCheck_RefusesAPdfThatIsNotASyncReport()
        {
            var folder = NewFolder();
            var other = Path.Combine(folder, "letter.pdf");
            var document = new iTextSharp.text.Document();
            using (var stream = new FileStream(other, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.AddCreator("Writer");
                document.Open();
                document.Add(new iTextSharp.text.Paragraph("Dear Sir"));
                document.Close();
            }

            Assert.True(OpenCheckRefuses(other));
            Assert.False(OpenCheckRefuses(WriteReport(folder)));
            Directory.Delete(folder, true);
        }
    }
}
