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

namespace CyraNia.Tests.DeviceForms
{
    /// <summary>
    /// The editor's device forms on the stand-in instrument: checklists sent through
    /// ConfirmSendChecklist and MultipleChecklistStatus come back through ImportFile as the same
    /// Documents; ChangeDeviceName renames the device and ConfigureDevice shows the new name.
    /// </summary>
    [Collection("Device")]
    public class DeviceFormsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DeviceFormsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Save(string name, Document d)
        {
            var file = Path.Combine(folder, name + ".saft");
            using (var writer = new StreamWriter(file))
                Program.DocumentSerializer.Serialize(writer, d);
            return file;
        }

        private static Document Checklist(string company, params string[] users)
        {
            var d = new Document { CompanyName = company, Location = "Leeds", HeaderLine1 = "Daily checks", HeaderLine2 = "Sign each", HeaderImage = new byte[] { 1, 2, 3 } };
            d.Users.AddRange(users);
            d.RemedialActions.Add("Turned down");
            d.Items.Add(new DocumentItem { Name = "Fridge", HighLimit = 5, LowLimit = 0 });
            d.Items.Add(new DocumentItem { Name = "Door shut", HighLimit = decimal.MaxValue, LowLimit = decimal.MinValue });
            d.Items.Add(new DocumentItem { Name = "Freezer", HighLimit = -18, LowLimit = -25 });
            return d;
        }

        private static string Describe(Document d)
        {
            return string.Join("|", d.CompanyName, d.Location, d.HeaderLine1, d.HeaderLine2, Convert.ToBase64String(d.HeaderImage), d.UnitsInF, d.GlobalItemDelay,
                string.Join(",", d.Users), string.Join(",", d.RemedialActions), string.Join(",", d.YesNoRemedialActions),
                string.Join(",", d.Items.Select(i => i.Name + " " + i.HighLimit + " " + i.LowLimit + " " + i.ApplyGlobalDelayFlag)));
        }

        /// <summary>
        /// Shows a form that closes itself; onTick runs every 100 ms while it is up. A form still
        /// up after 30 s is closed and fails the test rather than hanging it.
        /// </summary>
        private static DialogResult Show(Form form, Action onTick = null)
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
                        form.Close();
                    }
                };
                timer.Start();
                var result = form.ShowDialog();
                Assert.False(timedOut, form.Text + " did not finish");
                return result;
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
                Assert.Equal(DialogResult.OK, Show(import));
            }
            return imported;
        }

        [Fact]
        public void ConfirmSendChecklist_SendsOneChecklistThatImportsBackTheSame_0301()
        {
            var sent = Checklist("Acme", "Anna", "Ben");
            var file = Save("Kitchen", sent);
            using (new StandInDevice(0x0301).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            {
                using (var confirm = new ConfirmSendChecklist(null, file, "Kitchen.saft") { AutoSend = true })
                    Assert.Equal(DialogResult.OK, Show(confirm));

                var imported = Import().Single();
                Assert.Equal("Kitchen", imported.checklistName);
                Assert.Equal(Describe(sent), Describe(imported.theDocument));
            }
        }

        /// <summary>
        /// Sent in Fahrenheit with item delays, a long name split over two device items and yes/no
        /// remedials: each comes back as it was, in the order sent.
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
            sent[1].Items.Add(new DocumentItem { Name = "Walk-in freezer by the door", HighLimit = -18, LowLimit = -25 });
            var names = new[] { "Kitchen", "Bar", "Cellar" };
            var files = names.Select((n, i) => new SendMultipleCheckLists.DisplayPathItem(Save(n, sent[i]))).ToList();
            using (new StandInDevice(0x0302).Attach())
            {
                using (var process = new ProcessSAFT(new CyraNiaPort(new HIDPort(HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single())), true))
                using (var status = new MultipleChecklistStatus(process, files))
                    Show(status);

                var imported = Import();
                Assert.Equal(names, imported.Select(i => i.checklistName));
                Assert.Equal(sent.Select(Describe), imported.Select(i => Describe(i.theDocument)));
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
                    Assert.Equal(DialogResult.OK, Show(rename, () =>
                    {
                        if (newName.Enabled && newName.Text == "Old name")
                        {
                            newName.Text = "Back kitchen";
                            Find<Button>(rename, "ChangeButton").PerformClick();
                        }
                    }));
                }

                string shown = null;
                using (var configure = new ConfigureDevice(port))
                    Show(configure, () =>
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
            var file = Save("Kitchen", Checklist("Café €uro", "Anna"));
            using (var device = new StandInDevice(0x0302).Checklist("Old", "Zed").Item("Old item", "1", "0").Attach())
            {
                string question = null;
                using (var confirm = new ConfirmSendChecklist(null, file, string.Empty) { AutoSend = true })
                    Show(confirm, () =>
                    {
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == Resources.ProcessSAFT_SendNewConfigurationToCyraNia_Can_t_show_characters);
                        if (box != null)
                        {
                            question = box.Text;
                            box.DialogResult = DialogResult.No;
                        }
                    });
                Assert.NotNull(question);
                Assert.Equal("Old", device.Read().Element("Checklist").Attribute("Name").Value);
            }
        }
    }
}
