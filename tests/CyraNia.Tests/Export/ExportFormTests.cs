using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CheckComboBoxTest;
using CyraNia.Export;
using CyraNia.Synchronisation;
using CyraNia.Tests.Device;
using DevComponents.DotNetBar;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.Export
{
    /// <summary>
    /// The export wizard, walked page by page as a user walks it, on report PDFs written from
    /// syncs of the stand-in instrument.
    /// </summary>
    [Collection("Device")]
    public class ExportFormTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        /// <summary>
        /// Writes the reports of a sync of the device into a sub-folder of the test folder.
        /// </summary>
        private void Sync(StandInDevice device, string subFolder)
        {
            using (device.Attach())
                StandInDevice.WriteReports(Directory.CreateDirectory(Path.Combine(folder.Path, subFolder)).FullName);
        }

        /// <summary>
        /// Kitchen1 (°C) on 5 March, and Kitchen2 (°F) on 7 March: Anna's freezer.
        /// </summary>
        private void TwoSyncs()
        {
            Sync(StandInDevice.Kitchen(), "one");
            Sync(new StandInDevice().With("DeviceName", "Kitchen2").With("Units", "F")
                .Checklist("Fridges", "Anna", "Ben").Item("Fridge", "41", "32").Item("Freezer", "5", "-13")
                .Reading(1, 1, 0, "-0.4", new DateTime(2024, 3, 7, 9, 0, 0)), "two");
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
            Call(form, combo + "_DropDown", null, EventArgs.Empty);
            var list = Field<CheckedListBox>(Field<CheckedComboBox>(form, combo), "list");
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, entries.Contains(list.Items[i].ToString()));
            Call(form, combo + "_DropDownClosed", null, EventArgs.Empty);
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
        [InlineData(true, "usersRadio", new[] {
            "2024-03-05T12:22:30|Anna|Freezer|-15|-25|-18|Pass| - |Fridges||Kitchen1|",
            "2024-03-07T09:00:00|Anna|Freezer|-15|-25|-18|Pass| - |Fridges||Kitchen2|",
            "2024-03-05T12:20:30|Ben|Fridge|5|0|6.5|Fail|Turned down - |Fridges||Kitchen1|" })]
        [InlineData(false, "usersRadio,radioButton1", new[] {
            "2024-03-05T12:20:30|Ben|Fridge|41|32|43.7|Fail|Turned down - |Fridges||Kitchen1|",
            "2024-03-05T12:22:30|Anna|Freezer|5|-13|-0.4|Pass| - |Fridges||Kitchen1|",
            "2024-03-07T09:00:00|Anna|Freezer|5|-13|-0.4|Pass| - |Fridges||Kitchen2|" })]
        public void Export_WritesTheFilteredReadingsInTheSortOrderAndUnits(bool celsius, string sort, string[] rows)
        {
            TwoSyncs();
            var file = Path.Combine(folder.Path, "export.xls");
            using (var form = Open(folder.Path))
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

            Assert.Equal(new[] { "Taken At|User|Item|High Limit|Low Limit|Reading (°" + (celsius ? "C" : "F") + ")|Result|Note|Checklist|Location|Device Name|Footnote" }
                .Concat(rows), ReadXls(file));
        }

        /// <summary>
        /// Back from the sort page returns to the folder page; a folder whose readings all come
        /// after the first folder's is then read as well, with the filter page shown as it
        /// applies, without the earlier filters.
        /// </summary>
        [Fact]
        public void Back_ChoosesAnotherFolder()
        {
            TwoSyncs();
            using (var form = Open(Path.Combine(folder.Path, "one")))
            {
                Filter(form, "userFilter", "usersCombo", "Ben");
                Click(form, "Next >");
                Click(form, "< Back");
                Field<TextBox>(form, "directory").Text = Path.Combine(folder.Path, "two");
                Click(form, "Next >");

                Assert.Same(Field<WizardPage>(form, "wizardPage1"), Field<Wizard>(form, "wizard1").SelectedPage);
                Assert.Equal(new DateTime(2024, 3, 7), Field<MonthCalendar>(form, "monthCalendar1").MinDate);
                Assert.False(Field<CheckBox>(form, "userFilter").Checked);
                Assert.Equal("", Field<CheckedComboBox>(form, "usersCombo").Text);
                Assert.Equal("Selected 1 out of 1 readings", Field<Label>(form, "NumberOfRowsInFilter").Text);
            }
        }

        /// <summary>
        /// A report whose data is in an older version, with the reading count 0, a column left
        /// empty, an item limit without its unit letter, and a reading without a time: both
        /// readings are read and the filter page shows, the column stays unset, the limit keeps
        /// its sign in the data's units.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void OlderReport_IsReadWhole(int version)
        {
            var data = new ConcurrentDictionary<string, string>(new Dictionary<string, string> {
                { "Version", version.ToString(CultureInfo.InvariantCulture) }, { "NumberOfSavedReadings", "0" },
                { "Reading0", "C5|~|C0|~|C3.5|~|Fridge|~|Dan|~||~|45413.5|~|" }, { "Reading1", "C5|~|C0|~|C7.5|~|Fridge|~|Dan|~|" },
                { "CompanyName", "Acme" }, { "ConfigurationName", "Old" }, { "DeviceName", "Old probe" }, { "Location", "Hull" }, { "Captured", "45414" },
                { "FileNote", "" }, { "HeaderLine1", "" }, { "HeaderLine2", "" }, { "HeaderLine3", "" }, { "HeaderLine4", "" },
                { "SpareLimitColumnPosition", "" }, { "NumberOfItems", "1" }, { "Units", "Fahrenheit" }, { "Item0", "-13|~|-25|~|Freezer" } });
            var file = Path.Combine(folder.Path, "older.pdf");
            using (var stream = File.Create(file))
            using (var saftrd = new MemoryStream())
            {
                new DataContractSerializer(data.GetType()).WriteObject(saftrd, data);
                var document = new iTextSharp.text.Document();
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                document.Add(new iTextSharp.text.Paragraph("Older report"));
                writer.AddFileAttachment(iTextSharp.text.pdf.PdfFileSpecification.FileEmbedded(writer, "older.saftrd", "older.saftrd", saftrd.ToArray()));
                document.Close();
            }

            using (var form = Open(folder.Path))
                Assert.Equal("Selected 2 out of 2 readings", Field<Label>(form, "NumberOfRowsInFilter").Text);
            var info = new RetrievedCyraNiaInformation { CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist> { { ChecklistPosition.One, new RetrievedCyraNiaChecklist(1, true) } } };
            ImportFromPDF.Import(file, info, new ReadInStats());
            Assert.Null(info.CheckLists[ChecklistPosition.One].SpareColumnPosition);
            Assert.Equal(version == 1 ? null : "-13 Fahrenheit", info.CheckLists[ChecklistPosition.One].Items
                .Where(i => i.Name == "Freezer").Select(i => i.HighLimit.ToDecimal() + " " + i.HighLimit.Units).SingleOrDefault());
        }

        /// <summary>
        /// A folder without reports exports the header alone; a target that cannot be written is
        /// reported, and the wizard stays on the save page for another.
        /// </summary>
        [Fact]
        public void Export_OfAFolderWithoutReports_IsEmpty_AndAnUnwritableTargetIsReported()
        {
            var unwritable = Directory.CreateDirectory(Path.Combine(folder.Path, "folder.xls")).FullName;
            var file = Path.Combine(folder.Path, "export.xls");
            using (var form = Open(folder.Path))
            {
                Click(form, "Next >");
                Click(form, "Next >");
                Click(form, "Next >");
                Field<TextBox>(form, "exportFilename").Text = unwritable;

                Assert.Equal(new[] { Properties.Resources.ProcessSAFT_Save_CyraNia_Error }, AnswerMessageBoxes(DialogResult.OK, () => Click(form, "Finish")));
                Assert.Same(Field<WizardPage>(form, "saveOutputPage"), Field<Wizard>(form, "wizard1").SelectedPage);

                Field<TextBox>(form, "exportFilename").Text = file;
                Click(form, "Finish");
                Assert.True(form.IsDisposed);
            }

            Assert.Single(ReadXls(file));
        }
    }
}
