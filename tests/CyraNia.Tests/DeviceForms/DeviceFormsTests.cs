using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraNia.Properties;
using CyraNia.Synchronisation;
using CyraNia.Tests.Device;
using TORLANOR.CyraNia.Packets;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.DeviceForms
{
    /// <summary>
    /// The editor's device forms on the stand-in instrument: checklists sent through
    /// ConfirmSendChecklist and MultipleChecklistStatus come back through ImportFile as the same
    /// Documents; SendMultipleCheckLists keeps what it listed ready to send; ChangeDeviceName
    /// renames the device and ConfigureDevice shows the new name; ProductionSupport sends through
    /// ConfirmSendChecklist for other programs.
    /// </summary>
    [Collection("Device")]
    public class DeviceFormsTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        private static string Describe(Document d)
        {
            return string.Join("|", d.CompanyName, d.Location, d.HeaderLine1, d.HeaderLine2, Convert.ToBase64String(d.HeaderImage), d.UnitsInF, d.GlobalItemDelay,
                string.Join(",", d.Users), string.Join(",", d.RemedialActions), string.Join(",", d.YesNoRemedialActions),
                string.Join(",", d.Items.Select(i => i.Name + " " + i.HighLimit + " " + i.LowLimit + " " + i.ApplyGlobalDelayFlag)));
        }

        /// <summary>
        /// Runs showDialog, which shows a form that closes itself; onTick runs every 100 ms
        /// meanwhile. A dialog still up after 30 s is closed and fails the test rather than
        /// hanging it.
        /// </summary>
        private static void ShowUntilDone(Action showDialog, Action onTick = null)
        {
            var started = DateTime.Now;
            var timedOut = false;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    if (onTick != null)
                        onTick();
                    if (DateTime.Now - started > TimeSpan.FromSeconds(30))
                    {
                        timedOut = true;
                        foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                            form.Close();
                    }
                };
                timer.Start();
                showDialog();
                Assert.False(timedOut, "a dialog did not finish");
            }
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static List<ImportFile.OpenDocumentEventArgs> Import()
        {
            var imported = new List<ImportFile.OpenDocumentEventArgs>();
            using (var import = new ImportFile { DoNotAskWhichToImport = true })
            {
                import.openDocument += (s, e) => imported.Add(e);
                ShowUntilDone(() => import.ShowDialog());
                Assert.Equal(DialogResult.OK, import.DialogResult);
            }
            return imported;
        }

        /// <summary>
        /// A 0x0301 device keeps the first 16 characters of an item's name, and takes an item's
        /// delay tick, which its read-back packets do not carry.
        /// </summary>
        [Fact]
        public void ConfirmSendChecklist_SendsOneChecklistThatImportsBackTheSame_0301()
        {
            var sent = Checklist("Acme", "Anna", "Ben");
            sent.Items[2].Name = "Walk-in freezer by the door";
            sent.Items[1].ApplyGlobalDelayFlag = true;
            var file = Save(sent, folder.Path, "Kitchen");
            using (var device = new StandInDevice(0x0301).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            {
                using (var confirm = new ConfirmSendChecklist(null, file, "Kitchen.saft") { AutoSend = true })
                {
                    ShowUntilDone(() => confirm.ShowDialog());
                    Assert.Equal(DialogResult.OK, confirm.DialogResult);
                }

                Assert.Equal(new[] { "false", "true", "false" }, device.Read().Element("Checklist").Elements("Item").Select(i => i.Attribute("Delay").Value));
                var imported = Import().Single();
                Assert.Equal("Kitchen", imported.checklistName);
                sent.Items[2].Name = "Walk-in freezer";
                sent.Items[1].ApplyGlobalDelayFlag = false;
                Assert.Equal(Describe(sent), Describe(imported.theDocument));
            }
        }

        /// <summary>
        /// Sent in Fahrenheit with item delays, a long name split over two device items, yes/no
        /// remedials and a limit of 38.5 °F: each comes back as it was, in the order sent. The
        /// Celsius device's trim is kept in Fahrenheit.
        /// </summary>
        [Fact]
        public void MultipleChecklistStatus_SendsThreeChecklistsThatImportBackTheSame_0302()
        {
            var sent = new[] { Checklist("Acme", "Anna"), Checklist("Bistro", "Cara", "Dan"), Checklist("Cellar", "Eve") };
            foreach (var d in sent)
            {
                d.UnitsInF = true;
                d.GlobalItemDelay = TimeSpan.FromSeconds(30);
                d.Items[0].ApplyGlobalDelayFlag = true;
                d.YesNoRemedialActions.Add("Closed it");
            }
            sent[0].Items[0].HighLimit = 6.5m / 1.8m;
            sent[1].Items.Add(new DocumentItem { Name = "Walk-in freezer by the door", HighLimit = -18, LowLimit = -25 });
            var names = new[] { "Kitchen", "Bar", "Cellar" };
            var files = names.Select((n, i) => new SendMultipleCheckLists.DisplayPathItem(Save(sent[i], folder.Path, n))).ToList();
            using (var device = new StandInDevice(0x0302).With("Trim", 0.5).Attach())
            {
                using (var process = new ProcessSAFT(StandInDevice.OpenPort(), true))
                using (var status = new MultipleChecklistStatus(process, files))
                    ShowUntilDone(() => status.ShowDialog());
                Assert.Equal(0.9m, decimal.Parse(device.Read().Element("Trim").Value));

                var imported = Import();
                Assert.Equal(names, imported.Select(i => i.checklistName));
                Assert.Equal(sent.Select(Describe), imported.Select(i => Describe(i.theDocument)));
            }
        }

        /// <summary>
        /// A checklist refused after another was added leaves the added one ready to send.
        /// </summary>
        [Fact]
        public void SendMultipleCheckLists_AChecklistRefusedAfterAnotherLeavesSendEnabled()
        {
            var empty = Checklist("Bistro", "Cara");
            empty.Items.Clear();
            using (var form = new SendMultipleCheckLists())
            {
                form.PreloadFiles(new List<string> { Save(Checklist("Acme", "Anna"), folder.Path, "Kitchen"), Save(empty, folder.Path, "Bar") });
                var list = Find<ListBox>(form, "listBox1");
                list.SetSelected(0, true);
                list.SetSelected(1, true);
                Assert.Single(AnswerMessageBoxes(DialogResult.OK, () => Call(form, "addItem_Click", form, EventArgs.Empty)));
                Assert.True(Find<Button>(form, "SendButton").Enabled);
                Assert.True(Find<Button>(form, "RemoveAllButton").Enabled);
            }
        }

        [Fact]
        public void ChangeDeviceName_RenamesTheDeviceAndConfigureDeviceShowsIt()
        {
            using (var device = new StandInDevice(0x0302).With("DeviceName", "Old name").Checklist("Kitchen", "Anna").Item("Fridge", "5", "0").Attach())
            {
                var port = HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single();
                using (var rename = new ChangeDeviceName(new CyraNiaPort(new HIDPort(port))))
                {
                    var newName = Find<TextBox>(rename, "NewDeviceName");
                    ShowUntilDone(() => rename.ShowDialog(), () =>
                    {
                        if (newName.Enabled && newName.Text == "Old name")
                        {
                            newName.Text = "Back kitchen";
                            Find<Button>(rename, "ChangeButton").PerformClick();
                        }
                    });
                    Assert.Equal(DialogResult.OK, rename.DialogResult);
                }

                string shown = null;
                using (var configure = new ConfigureDevice(port))
                    ShowUntilDone(() => configure.ShowDialog(), () =>
                    {
                        shown = Find<Label>(configure, "CurrentDeviceName").Text;
                        configure.Close();
                    });
                Assert.Equal("Back kitchen", shown);
                Assert.Equal("Kitchen", device.Read().Element("Checklist").Attribute("Name").Value);
            }
        }

        /// <summary>
        /// The device is asked nothing until the user has answered; answered No, nothing reaches it.
        /// </summary>
        [Fact]
        public void ConfirmSendChecklist_ReportsCharactersTheDeviceCannotShowBeforeSending()
        {
            var file = Save(Checklist("Café €uro", "Anna"), folder.Path, "Kitchen");
            using (var device = new StandInDevice(0x0302).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            using (var confirm = new ConfirmSendChecklist(null, file, string.Empty) { AutoSend = true })
            {
                Assert.Equal(new[] { Resources.ProcessSAFT_SendNewConfigurationToCyraNia_Can_t_show_characters },
                    AnswerMessageBoxes(DialogResult.No, () => ShowUntilDone(() => confirm.ShowDialog())));
                Assert.Equal("Old", device.Read().Element("Checklist").Attribute("Name").Value);
            }
        }

        /// <summary>
        /// Another program finds the attached device by its serial number and sends it a
        /// checklist from a stream, from the stream's position on; with no device attached there
        /// is none to find.
        /// </summary>
        [Fact]
        public void ProductionSupport_SendsAChecklistFromAStreamToTheConnectedDevice()
        {
            var support = new ProductionSupport();
            Assert.Null(support.GetFirstConnectedDevice());
            var sent = Checklist("Acme", "Anna");
            using (new StandInDevice(0x0302).With("SerialNumber", "CN7654321").Attach())
            using (var stream = new MemoryStream())
            {
                // The checklist follows what the program has already read from its stream.
                stream.WriteByte(0);
                Program.DocumentSerializer.Serialize(stream, sent);
                stream.Position = 1;
                Assert.Equal("CN7654321", support.GetConnectedDeviceSerialNumber());

                ShowUntilDone(() => support.SendChecklistThroughUI(stream));

                var imported = Import().Single();
                Assert.Equal("default", imported.checklistName);
                Assert.Equal(Describe(sent), Describe(imported.theDocument));
            }
        }
    }
}
