using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyraNia.Editor;
using CyraNia.Tests.Device;
using DevComponents.DotNetBar;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.Editor
{
    /// <summary>
    /// The checklist editor (CyraNiaNonRibbon) and its checklist tab (CyraNiaFileChild), driven
    /// through the editor's own open, save, set-default and closing code.
    /// </summary>
    [Collection("Device")]
    public class EditorTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        /// <summary>
        /// Opened, the tab shows the limits in the checklist's units; an edit marks the tab with
        /// "*"; Save writes the file and clears it; opening the file gives back every field.
        /// </summary>
        [Fact]
        public void EditSaveAndOpenGiveBackEveryField()
        {
            var file = Path.Combine(folder.Path, "kitchen.saft");
            var document = FullDocument();
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", document, file, string.Empty);
                var child = Selected(editor);
                // Held in °C, shown in °F: 5 °C is 41 °F.
                Assert.Equal(41m, child.ItemsTable.Rows[0].Cells[2].Value);
                Assert.Equal(2, child.userList.Rows.Count);
                Field<TextBox>(child, "companyName").Text = "Acme Kitchens";
                Assert.True(child.IsDirty);
                Assert.Equal("kitchen*", child.DockContainer.Text);

                Call(editor, "SaveCommand_Executed", null, EventArgs.Empty);
                Assert.False(child.IsDirty);
                Assert.Equal("kitchen", child.DockContainer.Text);
            }
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "InnerOpenFile", file);
                var opened = new Document();
                Selected(editor).SaveToDocument(opened);
                document.CompanyName = "Acme Kitchens";
                Assert.Equal(Xml(document), Xml(opened));
            }
        }

        /// <summary>
        /// Clashing columns are given their default slot or, for the reading, the first free one;
        /// over-long report texts are cut to 20 and 30 characters with one message.
        /// </summary>
        [Fact]
        public void OpenRepairsColumnClashesAndCutsLongTexts()
        {
            var document = FullDocument();
            document.CompanyName = "A company name far too long";
            document.HeaderLine2 = new string('x', 35);
            document.Location = new string('y', 21);
            document.HighLimitColumnNo = 4;
            document.ReadingColumnNo = 4;
            document.NotesColumnNo = 4;
            document.UserColumnNo = 0;
            document.DateTimeColumnNo = 0;
            document.ItemColumnNo = 1;
            var file = Save(document, folder.Path, "checklist");
            using (var editor = new CyraNiaNonRibbon())
            {
                Assert.Single(AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "InnerOpenFile", file)));
                var opened = new Document();
                Selected(editor).SaveToDocument(opened);
                Assert.Equal("A company name far t", opened.CompanyName);
                Assert.Equal(new string('x', 30), opened.HeaderLine2);
                Assert.Equal(new string('y', 20), opened.Location);
                // High keeps 4, Notes gets its default 5, User keeps 0, Item keeps 1; Date's 0
                // and its default 0 are taken (-1); Reading's 4 and default 4 are taken, so it
                // gets the first free slot, 2.
                Assert.Equal(new int?[] { 4, 5, 2, 0, -1, 1 },
                    new[] { opened.HighLimitColumnNo, opened.NotesColumnNo, opened.ReadingColumnNo, opened.UserColumnNo, opened.DateTimeColumnNo, opened.ItemColumnNo });
            }
        }

        /// <summary>
        /// Set default needs a saved file with at least one user and one item.
        /// </summary>
        [Fact]
        public void SetDefaultRefusesWithoutAFileAUserAndAnItem()
        {
            var file = Path.Combine(folder.Path, "default.saft");
            var selectedFile = Settings.SelectedFile;
            Settings.SelectedFile = "before.saft";
            try
            {
                using (var editor = new CyraNiaNonRibbon())
                {
                    Call(editor, "OpenDocument", FullDocument(), string.Empty, "Imported");
                    Assert.Empty(AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty)));
                    Assert.Equal("before.saft", Settings.SelectedFile);

                    var noUsers = FullDocument();
                    noUsers.Users.Clear();
                    Call(editor, "OpenDocument", noUsers, file, string.Empty);
                    Assert.Single(AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty)));
                    Assert.Equal("before.saft", Settings.SelectedFile);

                    Call(editor, "OpenDocument", FullDocument(), file, string.Empty);
                    Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty);
                    Assert.Equal(file, Settings.SelectedFile);
                }
            }
            finally
            {
                Settings.SelectedFile = selectedFile;
            }
        }

        /// <summary>
        /// A changed checklist in a tab that is not the selected one still makes closing ask: Yes
        /// writes its file, No leaves it, Cancel keeps the window open.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.Yes)]
        [InlineData(DialogResult.No)]
        [InlineData(DialogResult.Cancel)]
        public void ClosingTheWindowAsksAboutAChangedTabBehindTheSelectedOne(DialogResult answer)
        {
            var file = Save(FullDocument(), folder.Path, "checklist");
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", FullDocument(), file, string.Empty);
                Field<TextBox>(Selected(editor), "companyName").Text = "Acme Kitchens";
                Call(editor, "NewCommand_Executed", null, EventArgs.Empty);
                Assert.False(Selected(editor).IsDirty);

                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Assert.Single(AnswerMessageBoxes(answer, () => Call(editor, "CyraNiaNonRibbon_FormClosing", editor, closing)));
                Assert.Equal(answer == DialogResult.Cancel, closing.Cancel);
                Assert.Equal(answer == DialogResult.Yes, File.ReadAllText(file).Contains("Acme Kitchens"));
            }
        }

        /// <summary>
        /// Yes on closing a changed tab behind the selected one saves that tab and closes it; a
        /// file that cannot be written, or a cancelled Save As, keeps it open and changed, and so
        /// does Yes on closing the window.
        /// </summary>
        [Theory]
        [InlineData("checklist")]
        [InlineData("missing/checklist")]
        [InlineData("")]
        public void YesOnClosingSavesTheClosingTabOrKeepsItOpen(string name)
        {
            var file = name.Length == 0 ? string.Empty : Path.Combine(folder.Path, name + ".saft");
            var other = Save(FullDocument(), folder.Path, "other");
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", FullDocument(), file, "Imported");
                var child = Selected(editor);
                Field<TextBox>(child, "companyName").Text = "Acme Kitchens";
                Call(editor, "OpenDocument", FullDocument(), other, string.Empty);
                var bar = Field<Bar>(editor, "bar1");
                AnswerMessageBoxes(DialogResult.Yes, () => AnswerMessageBoxes(DialogResult.Cancel, () => bar.CloseDockTab(child.DockContainer), "DialogForm"));

                var saved = name == "checklist";
                Assert.Equal(saved, File.Exists(file) && File.ReadAllText(file).Contains("Acme Kitchens"));
                Assert.Equal(!saved, bar.Items.Contains(child.DockContainer) && child.IsDirty);
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                AnswerMessageBoxes(DialogResult.Yes, () => AnswerMessageBoxes(DialogResult.Cancel, () => Call(editor, "CyraNiaNonRibbon_FormClosing", editor, closing), "DialogForm"));
                Assert.Equal(!saved, closing.Cancel);
            }
        }

        /// <summary>
        /// Configure is enabled while an instrument is attached, and only then.
        /// </summary>
        [Fact]
        public void ConfigureFollowsTheAttachedInstrument()
        {
            using (var editor = new CyraNiaNonRibbon())
            {
                using (new StandInDevice().Attach())
                {
                    Call(editor, "UpdateEnableStateForCommands");
                    Assert.True(Field<Command>(editor, "ConfigureCyraNia").Enabled);
                }
                Call(editor, "UpdateEnableStateForCommands");
                Assert.False(Field<Command>(editor, "ConfigureCyraNia").Enabled);
            }
        }

        /// <summary>
        /// A pressed sort label is shown under the cursor while it is dragged, over the slot it is
        /// dragged to.
        /// </summary>
        [Fact]
        public void ADraggedSortLabelIsShownUnderTheCursor()
        {
            using (var form = new Saveorder())
            {
                form.Show();
                var month = Field<Label>(form, "MonthLabel");
                Call(form, "LabelMouseDown", month, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
                Call(form, "DraggingLabelMouseMove", month, new MouseEventArgs(MouseButtons.Left, 0, 60, -50, 0));
                Assert.Equal("Month", form.GetChildAtPoint(new Point(month.Left + 60, month.Top - 50)).Text);
            }
        }

        /// <summary>
        /// Text typed as a new item's limit is refused, so the units switch and Save work on the
        /// numbers the cells hold; a limit emptied in its cell is no limit on that side.
        /// </summary>
        [Fact]
        public void ALimitCellRefusesText()
        {
            using (var editor = new CyraNiaNonRibbon())
            {
                editor.Show();
                Call(editor, "OpenDocument", FullDocument(), string.Empty, "Imported");
                var child = Selected(editor);
                Call(child, "addItem_Click", null, EventArgs.Empty);
                child.ItemsTable.CurrentCell = child.ItemsTable.Rows[3].Cells[2];
                child.ItemsTable.BeginEdit(true);
                child.ItemsTable.EditingControl.Text = "abc";

                Field<RadioButton>(child, "unitsC").Checked = true;
                var saved = new Document();
                child.SaveToDocument(saved);

                Assert.Equal(5m, child.ItemsTable.Rows[0].Cells[2].Value);
                Assert.Equal(new[] { 5m, decimal.MaxValue }, new[] { saved.Items[0].HighLimit, saved.Items[3].HighLimit });

                child.ItemsTable.CancelEdit();
                child.ItemsTable.CurrentCell = child.ItemsTable.Rows[2].Cells[2];
                child.ItemsTable.BeginEdit(true);
                child.ItemsTable.EditingControl.Text = string.Empty;
                Assert.True(child.ItemsTable.EndEdit());
                saved = new Document();
                child.SaveToDocument(saved);
                Assert.Equal(new[] { decimal.MaxValue, -25m }, new[] { saved.Items[2].HighLimit, saved.Items[2].LowLimit });
            }
        }

        [Fact]
        public void DroppingASaftFileOpensIt()
        {
            var file = Save(FullDocument(), folder.Path, "checklist");
            using (var editor = new CyraNiaNonRibbon())
            {
                var drag = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);
                Call(editor, "CyraNiaNonRibbon_DragOver", editor, drag);
                Assert.Equal(DragDropEffects.Copy, drag.Effect);

                Call(editor, "CyraNiaNonRibbon_DragDrop", editor, drag);
                Assert.Equal(file, Selected(editor).Filename);
            }
        }

        /// <summary>
        /// A checklist with every field set away from its default.
        /// </summary>
        private static Document FullDocument()
        {
            var document = Checklist("Acme Foods", "Alice", "Bob");
            document.HeaderLine3 = "Line three";
            document.HeaderLine4 = "Line four";
            document.UnitsInF = true;
            document.DateFormatIsUS = true;
            document.TimeFormatIs24 = true;
            document.GlobalItemDelay = TimeSpan.FromSeconds(90);
            document.GenerateExceptionReport = true;
            document.ReadingColumnNo = 0;
            document.DateTimeColumnNo = 1;
            document.ItemColumnNo = 2;
            document.UserColumnNo = 3;
            document.HighLimitColumnNo = 4;
            document.LowLimitColumnNo = 5;
            document.NotesColumnNo = 6;
            document.Items[2].ApplyGlobalDelayFlag = true;
            document.RemedialActions.Add("Re-cooled");
            document.YesNoRemedialActions.Add("Told manager");
            return document;
        }

        private static string Xml(Document document)
        {
            using (var writer = new StringWriter())
            {
                Program.DocumentSerializer.Serialize(writer, document);
                return writer.ToString();
            }
        }

        private static CyraNiaFileChild Selected(CyraNiaNonRibbon editor)
        {
            return (CyraNiaFileChild)Field<Bar>(editor, "bar1").SelectedDockContainerItem.Control.Controls[0];
        }
    }
}
