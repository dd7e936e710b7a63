using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CyraNia.Editor;
using DevComponents.DotNetBar;
using Xunit;

namespace CyraNia.Tests.Editor
{
    /// <summary>
    /// The checklist editor (CyraNiaNonRibbon) and its checklist tab (CyraNiaFileChild), driven
    /// through the editor's own open, save, set-default and closing code.
    /// </summary>
    public class EditorTests
    {
        [Fact]
        public void LoadThenSaveGivesBackEveryField()
        {
            var document = FullDocument();
            using (var child = new CyraNiaFileChild())
            {
                child.LoadFromDocument(document);
                // Held in °C, shown in °F: 5 °C is 41 °F.
                Assert.Equal(41m, child.ItemsTable.Rows[0].Cells[2].Value);
                Assert.Equal(2, child.userList.Rows.Count);

                var saved = new Document();
                child.SaveToDocument(saved);
                Assert.Equal(Xml(document), Xml(saved));
            }
        }

        /// <summary>
        /// An edit marks the tab with "*"; Save writes the file and clears it; opening the file
        /// gives back every field.
        /// </summary>
        [Fact]
        public void EditSaveAndOpenGiveBackEveryField()
        {
            var file = Path.Combine(NewFolder(), "kitchen.saft");
            var document = FullDocument();
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", document, file, string.Empty);
                var child = Selected(editor);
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
            var file = Write(document);
            using (var editor = new CyraNiaNonRibbon())
            {
                Assert.Equal(1, AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "InnerOpenFile", file)));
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
            var file = Path.Combine(NewFolder(), "default.saft");
            Settings.SelectedFile = "before.saft";
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", FullDocument(), string.Empty, "Imported");
                Assert.Equal(0, AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty)));
                Assert.Equal("before.saft", Settings.SelectedFile);

                var noUsers = FullDocument();
                noUsers.Users.Clear();
                Call(editor, "OpenDocument", noUsers, file, string.Empty);
                Assert.Equal(1, AnswerMessageBoxes(DialogResult.OK, () => Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty)));
                Assert.Equal("before.saft", Settings.SelectedFile);

                Call(editor, "OpenDocument", FullDocument(), file, string.Empty);
                Call(editor, "SetDefaultCommand_Executed", null, EventArgs.Empty);
                Assert.Equal(file, Settings.SelectedFile);
            }
        }

        /// <summary>
        /// A changed checklist in a tab that is not the selected one still makes closing ask;
        /// Cancel keeps the window open.
        /// </summary>
        [Fact]
        public void ClosingTheWindowAsksAboutAChangedTabBehindTheSelectedOne()
        {
            using (var editor = new CyraNiaNonRibbon())
            {
                Call(editor, "OpenDocument", FullDocument(), Write(FullDocument()), string.Empty);
                Selected(editor).IsDirty = true;
                Call(editor, "NewCommand_Executed", null, EventArgs.Empty);
                Assert.False(Selected(editor).IsDirty);

                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Assert.Equal(1, AnswerMessageBoxes(DialogResult.Cancel, () => Call(editor, "CyraNiaNonRibbon_FormClosing", editor, closing)));
                Assert.True(closing.Cancel);
            }
        }

        [Fact]
        public void DroppingASaftFileOpensIt()
        {
            var file = Write(FullDocument());
            using (var editor = new CyraNiaNonRibbon())
            {
                var drag = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);
                Call(editor, "CyraNiaNonRibbon_DragOver", editor, drag);
                Assert.Equal(DragDropEffects.Copy, drag.Effect);

                Call(editor, "CyraNiaNonRibbon_DragDrop", editor, drag);
                Assert.Equal(file, Selected(editor).Filename);
            }
        }

        private static Document FullDocument()
        {
            var document = new Document
            {
                CompanyName = "Acme Foods",
                Location = "Main kitchen",
                HeaderLine1 = "Daily checks",
                HeaderLine2 = "Line two",
                HeaderLine3 = "Line three",
                HeaderLine4 = "Line four",
                UnitsInF = true,
                DateFormatIsUS = true,
                TimeFormatIs24 = true,
                GlobalItemDelay = TimeSpan.FromSeconds(90),
                GenerateExceptionReport = true,
                ReadingColumnNo = 0,
                DateTimeColumnNo = 1,
                ItemColumnNo = 2,
                UserColumnNo = 3,
                HighLimitColumnNo = 4,
                LowLimitColumnNo = 5,
                NotesColumnNo = 6
            };
            using (var image = new Bitmap(8, 4))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                document.HeaderImage = stream.ToArray();
            }
            document.Users.AddRange(new[] { "Alice", "Bob" });
            document.Items.Add(new DocumentItem { Name = "Fridge", HighLimit = 5m, LowLimit = 0m });
            document.Items.Add(new DocumentItem { Name = "Hands washed", HighLimit = decimal.MaxValue, LowLimit = decimal.MinValue });
            document.Items.Add(new DocumentItem { Name = "Freezer", HighLimit = -18m, LowLimit = -25.5m, ApplyGlobalDelayFlag = true });
            document.RemedialActions.AddRange(new[] { "Discarded", "Re-cooled" });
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

        private static string Write(Document document)
        {
            var file = Path.Combine(NewFolder(), "checklist.saft");
            File.WriteAllText(file, Xml(document));
            return file;
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cyrania-editor-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        private static CyraNiaFileChild Selected(CyraNiaNonRibbon editor)
        {
            return (CyraNiaFileChild)Field<Bar>(editor, "bar1").SelectedDockContainerItem.Control.Controls[0];
        }

        private static void Call(object target, string method, params object[] arguments)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Runs action, answering every message box it shows; returns how many it showed.
        /// </summary>
        private static int AnswerMessageBoxes(DialogResult answer, Action action)
        {
            var boxes = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && boxes.Add(f)).ToList())
                        box.DialogResult = answer;
                };
                timer.Start();
                action();
            }
            return boxes.Count;
        }
    }
}
