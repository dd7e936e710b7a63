using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CyraNia.Editor;
using CyraNia.Export;
using CyraNia.Synchronisation;
using CyraNia.Tests.Device;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.Sync
{
    /// <summary>
    /// The sync window's job and the report PDFs it writes, on the stand-in instrument: read back
    /// through ImportFromPDF as the export and the editor read them.
    /// </summary>
    [Collection("Device")]
    public class SyncTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();
        private readonly string saveDirectory = Settings.SaveDirectory;
        private readonly SettingsUserControl.OrderItem[] orderSlots = { Settings.OrderSlot1, Settings.OrderSlot2, Settings.OrderSlot3 };

        public void Dispose()
        {
            Settings.SaveDirectory = saveDirectory;
            Settings.OrderSlot1 = orderSlots[0];
            Settings.OrderSlot2 = orderSlots[1];
            Settings.OrderSlot3 = orderSlots[2];
            RevisedSyncProgress.DoNotEraseOldReadings = false;
            folder.Dispose();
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

        /// <summary>
        /// Opens the sync window as the sync start does and, with the device attached, waits for
        /// the notes form it ends with, closes that and waits for the sync to finish. Closed as a
        /// window manager closes it, the window takes its tray icon with it.
        /// </summary>
        private static void Sync()
        {
            using (var window = new RevisedSyncProgress(false))
            {
                window.Show();
                var deadline = DateTime.Now.AddSeconds(60);
                NotesForm notes;
                while ((notes = OpenNotesForm()) == null)
                    WaitUntil(deadline, "no notes form");
                notes.Invoke(new Action(notes.Close));
                while (window.showingForDeviceArrival)
                    WaitUntil(deadline, "the sync did not finish");
                var iconDisposed = false;
                Field<NotifyIcon>(window, "theNotifyIcon").Disposed += (sender, e) => iconDisposed = true;
                window.Close();
                Assert.True(iconDisposed, "the tray icon outlived the closed window");
            }
        }

        /// <summary>
        /// The notes form the sync thread shows, or null. A form that the sync thread opens or
        /// closes while the list is read makes the read throw, and the caller looks again.
        /// </summary>
        private static NotesForm OpenNotesForm()
        {
            try
            {
                return Application.OpenForms.OfType<NotesForm>().FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        private static void WaitUntil(DateTime deadline, string failure)
        {
            Assert.True(DateTime.Now < deadline, failure);
            Application.DoEvents();
            Thread.Sleep(50);
        }

        [Fact]
        public void Sync_WritesAReportPerChecklistInTheSortOrderFolders_ThenClearsTheDevice()
        {
            Settings.SaveDirectory = folder.Path;
            Settings.OrderSlot1 = SettingsUserControl.OrderItem.SAFTDevice;
            Settings.OrderSlot2 = SettingsUserControl.OrderItem.Checklist;
            Settings.OrderSlot3 = SettingsUserControl.OrderItem.Unknown;
            using (var device = StandInDevice.Kitchen().Attach())
            {
                Sync();

                var fridges = Directory.GetFiles(Path.Combine(folder.Path, "Kitchen1", "Fridges"), "*.pdf").Single();
                var doors = Directory.GetFiles(Path.Combine(folder.Path, "Kitchen1", "Doors"), "*.pdf").Single();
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
        }

        /// <summary>
        /// A checklist name that makes its report's path unwritable: the readings stay on the
        /// device, and the other checklist's report is still written.
        /// </summary>
        [Fact]
        public void Sync_KeepsTheReadingsWhenAReportCannotBeWritten()
        {
            Settings.SaveDirectory = folder.Path;
            Settings.OrderSlot1 = Settings.OrderSlot2 = Settings.OrderSlot3 = SettingsUserControl.OrderItem.Unknown;
            using (var device = StandInDevice.Kitchen("Doors/Back").Attach())
            {
                Sync();

                Assert.Single(Directory.GetFiles(folder.Path, "*.pdf"));
                Assert.True(RevisedSyncProgress.DoNotEraseOldReadings);
                Assert.Equal(4, device.Read().Elements("Reading").Count());
            }
        }

        /// <summary>
        /// The report of the device's first checklist, as the sync writes it.
        /// </summary>
        private string WriteReport()
        {
            using (StandInDevice.Kitchen().Attach())
                return StandInDevice.WriteReports(folder.Path)[0];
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
            var file = WriteReport();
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
        }

        /// <summary>
        /// The editor's open check, with the message it shows for a refused file dismissed.
        /// </summary>
        private static bool OpenCheckRefuses(string file)
        {
            using (var editor = new CyraNiaNonRibbon())
            using (var dialog = new OpenFileDialog { FileName = file })
            {
                var args = new CancelEventArgs();
                AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "ofd_FileOk", dialog, args));
                return args.Cancel;
            }
        }

        [Fact]
        public void OpenCheck_RefusesAPdfThatIsNotASyncReport()
        {
            var other = Path.Combine(folder.Path, "letter.pdf");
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
            Assert.False(OpenCheckRefuses(WriteReport()));
        }
    }
}
