using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CheckComboBoxTest;
using CyraNia.Export;
using CyraNia.Synchronisation;
using CyraNia.Tests.Device;
using DevComponents.DotNetBar;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using TORLANOR.CyraNia.Packets;
using Xunit;

namespace CyraNia.Tests.Export
{
    /// <summary>
    /// The export wizard, walked page by page as a user walks it, on report PDFs written from
    /// syncs of the stand-in instrument.
    /// </summary>
    [Collection("Device")]
    public class ExportFormTests
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cyrania-export-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Reads the device as the sync does and writes a report of each checklist with readings
        /// into a sub-folder of the test folder.
        /// </summary>
        private void Sync(StandInDevice device, string subFolder)
        {
            var target = Directory.CreateDirectory(Path.Combine(folder, subFolder)).FullName;
            using (device.Attach())
            using (var port = new CyraNiaPort(new HIDPort(HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Single())))
            using (var process = new ProcessSAFT(port, false))
            {
                process.Process();
                Assert.True(process.GotAllData);
                foreach (var position in process.RetrievedInfo.MapOfSavedItems.Select(r => r.ChecklistNumber).Distinct())
                    Assert.NotEqual(0, SaveToPDF.Save(process.RetrievedInfo, Path.Combine(target, process.GenerateFileName(position)), position));
            }
        }

        /// <summary>
        /// Kitchen1 (°C) on 5 March: Ben's fridge and Cara's door; Kitchen2 (°F) on 7 March: Anna's freezer.
        /// </summary>
        private void TwoSyncs()
        {
            Sync(new StandInDevice().With("DeviceName", "Kitchen1")
                .Checklist("Fridges", "Anna", "Ben").Item("Fridge", "5", "0").Item("Freezer", "-15", "-25").Remedials("Turned down")
                .Checklist("Doors", "Cara").Item("Door shut", "YesNo", "YesNo")
                .Reading(1, 0, 1, "6.5", new DateTime(2024, 3, 5, 12, 20, 0), remedial: 0)
                .Reading(2, 0, 0, "No", new DateTime(2024, 3, 5, 12, 21, 0)), "one");
            Sync(new StandInDevice().With("DeviceName", "Kitchen2").With("Units", "F")
                .Checklist("Fridges", "Anna", "Ben").Item("Fridge", "41", "32").Item("Freezer", "5", "-13")
                .Reading(1, 1, 0, "-0.4", new DateTime(2024, 3, 7, 9, 0, 0)), "two");
        }

        private static T Field<T>(ExportForm form, string name)
        {
            return (T)typeof(ExportForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(ExportForm form, string handler)
        {
            typeof(ExportForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Clicks one of the wizard's own buttons: Next &gt;, &lt; Back or Finish.
        /// </summary>
        private static void Click(ExportForm form, string button)
        {
            Field<Wizard>(form, "wizard1").Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        }

        /// <summary>
        /// The wizard shown, on its folder page set to folder, moved on past the progress page.
        /// </summary>
        private static ExportForm Open(string folder)
        {
            var form = new ExportForm();
            form.Show();
            Field<TextBox>(form, "directory").Text = folder;
            Click(form, "Next >");
            Assert.Same(Field<WizardPage>(form, "wizardPage1"), Field<Wizard>(form, "wizard1").SelectedPage);
            return form;
        }

        /// <summary>
        /// Checks the named entries of a filter's drop-down as a user does: open it, tick, close it.
        /// </summary>
        private static void Filter(ExportForm form, string checkBox, string combo, params string[] entries)
        {
            Field<CheckBox>(form, checkBox).Checked = true;
            Call(form, combo + "_DropDown");
            var list = (CheckedListBox)typeof(CheckedComboBox).GetField("list", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(Field<CheckedComboBox>(form, combo));
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, entries.Contains(list.Items[i].ToString()));
            Call(form, combo + "_DropDownClosed");
        }

        /// <summary>
        /// The sheet's rows as text, "Synced to PC at" (the time of the sync) left out.
        /// </summary>
        private static string[] ReadXls(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                return Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => string.Join("|", Enumerable.Range(0, 13).Where(c => c != 10)
                    .Select(c => sheet.GetRow(r).GetCell(c)).Select(c => c.CellType == CellType.String ? c.StringCellValue
                        : DateUtil.IsCellDateFormatted(c) ? c.DateCellValue.ToString("s") : c.NumericCellValue.ToString(CultureInfo.InvariantCulture)))).ToArray();
            }
        }

        /// <summary>
        /// Anna's and Ben's readings, with a checklist filter set and then unchecked. In °C by
        /// user; in °F by user and then No Sort, which is date order.
        /// </summary>
        [Theory]
        [InlineData(true, "usersRadio", "2024-03-07T09:00:00|Anna|Freezer|-15|-25|-18|Pass| - |Fridges||Kitchen2|",
            "2024-03-05T12:20:00|Ben|Fridge|5|0|6.5|Fail|Turned down - |Fridges||Kitchen1|")]
        [InlineData(false, "usersRadio,radioButton1", "2024-03-05T12:20:00|Ben|Fridge|41|32|43.7|Fail|Turned down - |Fridges||Kitchen1|",
            "2024-03-07T09:00:00|Anna|Freezer|5|-13|-0.4|Pass| - |Fridges||Kitchen2|")]
        public void Export_WritesTheFilteredReadingsInTheSortOrderAndUnits(bool celsius, string sort, string first, string second)
        {
            TwoSyncs();
            var file = Path.Combine(folder, "export.xls");
            using (var form = Open(folder))
            {
                Filter(form, "checklistFilter", "checklistsCombo", "Doors");
                Field<CheckBox>(form, "checklistFilter").Checked = false;
                Filter(form, "userFilter", "usersCombo", "Anna", "Ben");
                Click(form, "Next >");
                foreach (var radio in sort.Split(','))
                    Field<RadioButton>(form, radio).Checked = true;
                Click(form, "Next >");
                Field<RadioButton>(form, celsius ? "outputInC" : "outputInF").Checked = true;
                Click(form, "Next >");
                Field<TextBox>(form, "exportFilename").Text = file;
                Click(form, "Finish");
                Assert.True(form.IsDisposed);
            }

            Assert.Equal(new[]
            {
                "Taken At|User|Item|High Limit|Low Limit|Reading (°" + (celsius ? "C" : "F") + ")|Result|Note|Checklist|Location|Device Name|Footnote",
                first,
                second
            }, ReadXls(file));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Back from the sort page returns to the folder page; a folder whose readings all come
        /// after the first folder's is then read as well.
        /// </summary>
        [Fact]
        public void Back_ChoosesAnotherFolder()
        {
            TwoSyncs();
            using (var form = Open(Path.Combine(folder, "one")))
            {
                Click(form, "Next >");
                Click(form, "< Back");
                Field<TextBox>(form, "directory").Text = Path.Combine(folder, "two");
                Click(form, "Next >");

                Assert.Same(Field<WizardPage>(form, "wizardPage1"), Field<Wizard>(form, "wizard1").SelectedPage);
                Assert.Equal(new DateTime(2024, 3, 7), Field<MonthCalendar>(form, "monthCalendar1").MinDate);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A folder without reports exports the header alone; a target that cannot be written is
        /// reported, and the wizard stays on the save page for another.
        /// </summary>
        [Fact]
        public void Export_OfAFolderWithoutReports_IsEmpty_AndAnUnwritableTargetIsReported()
        {
            Directory.CreateDirectory(folder);
            var unwritable = Directory.CreateDirectory(Path.Combine(folder, "folder.xls")).FullName;
            var file = Path.Combine(folder, "export.xls");
            var reported = new System.Collections.Generic.List<string>();
            using (var form = Open(folder))
            using (var dismiss = new Timer { Interval = 100 })
            {
                dismiss.Tick += (s, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        reported.Add(box.Text);
                        box.Close();
                    }
                };
                dismiss.Start();
                Click(form, "Next >");
                Click(form, "Next >");
                Click(form, "Next >");
                Field<TextBox>(form, "exportFilename").Text = unwritable;
                Click(form, "Finish");

                Assert.Equal(new[] { Properties.Resources.ProcessSAFT_Save_CyraNia_Error }, reported);
                Assert.Same(Field<WizardPage>(form, "saveOutputPage"), Field<Wizard>(form, "wizard1").SelectedPage);

                Field<TextBox>(form, "exportFilename").Text = file;
                Click(form, "Finish");
                Assert.True(form.IsDisposed);
            }

            Assert.Single(ReadXls(file));
            Directory.Delete(folder, true);
        }
    }
}
