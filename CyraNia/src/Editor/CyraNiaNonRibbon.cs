/*
 * Runs the main window. Each open checklist editor or notes view sits in its own tab on bar1, and
 * the commands act on the view in the selected tab. To open a .saft file, the code deserializes a
 * Document, repairs duplicated column numbers, trims overlong report text, and hands the result to
 * OpenDocument, which wraps it in a CyraNiaFileChild and docks it through AddViewToTabs. Save,
 * Save As, closing a tab and closing the window all turn a view back into a Document with
 * SaveToDocument, write it with Program.DocumentSerializer, and clear the dirty flag with
 * HasBeenSaved. A timer polls for attached HID devices and recomputes which commands are enabled.
 */
using TORLANOR.CyraNia.Packets;
using CyraNia.Properties;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using CyraNia.Export;
using DevComponents.DotNetBar;
using System.Linq;
using CyraNia.Export.V2008;
using System.Diagnostics;
using CyraNia.Export.V2011_2;
using CyraNia.Synchronisation;
using CyraNia.Exporting;

namespace CyraNia.Editor
{
    /// <summary>
    /// Holds no document list of its own: the tabs in bar1 are the open documents, and each tab's
    /// container keeps its view as Controls[0], which every handler reads.
    /// </summary>
    public class CyraNiaNonRibbon : DevComponents.DotNetBar.Office2007Form
    {
        #region Public types
        /// <summary>
        /// What we will do when the form is loaded
        /// </summary>
        public enum InitialActionType
        {
            /// <summary>
            /// It hasn't been read yet
            /// </summary>
            Unknown,
            /// <summary>
            /// None needed - just normal switch on to the main window
            /// </summary>
            None,
            /// <summary>
            /// Create a new document, and perhaps load the standard checklist
            /// </summary>
            New,
            /// <summary>
            /// Import data from a CyraNia unit
            /// </summary>
            Import,
            /// <summary>
            /// Open chosen file
            /// </summary>
            OpenFile
        }



        #endregion

        /// <summary>
        /// Shell interop used to add opened files to the recent documents list of the user's shell.
        /// </summary>
        internal class NativeMethods
        {
            /// <summary>
            /// Tells SHAddToRecentDocs how to read its second argument; Path means a plain path
            /// string.
            /// </summary>
            public enum ShellAddToRecentDocsFlags : int
            {
                Pidl = 0x001,
                Path = 0x002
            }

            /// <summary>
            /// CharSet.Ansi marshals the path as an ANSI string, which matches the ANSI path form
            /// that flag value 0x002 selects.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHAddToRecentDocs", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
            public static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flag, string path);
        }

        #region Public members
        /// <summary>
        /// The file to open on start
        /// </summary>
        public string InitialActionFile;
        #endregion

        #region Private Properties
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private System.Windows.Forms.Timer configureTimer;
        private Command SaveCommand;
        private Command SaveAsCommand;
        private Command NewCommand;
        private Command OpenCommand;
        private Command CloseCommand;
        private DevComponents.DotNetBar.Command SendCheckListCommand;
        private DevComponents.DotNetBar.Command PrintCommand;
        private Command SetDefaultCommand;
        private DevComponents.DotNetBar.Command exitCommand;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.RibbonBar ribbonBar3;
        private DevComponents.DotNetBar.RibbonBar ribbonBar2;
        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem NewChecklistButton;
        private DevComponents.DotNetBar.ButtonItem OpenChecklist;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonItem buttonItem12;
        private DevComponents.DotNetBar.ButtonItem configureDevice;
        private DevComponents.DotNetBar.ButtonItem collateReadings;
        private DevComponents.DotNetBar.ButtonItem buttonItem2;
        private DevComponents.DotNetBar.ButtonItem buttonItem3;
        private DevComponents.DotNetBar.ButtonItem buttonItem4;
        private DevComponents.DotNetBar.ButtonItem buttonItem5;
        private DevComponents.DotNetBar.ButtonItem buttonItem6;
        private DevComponents.DotNetBar.RibbonBar ribbonBar4;
        private DevComponents.DotNetBar.Command HelpCommand;
        private Command exportCommand;
        private Command settingsCommand;
        private Command ImportFromSafT;
        private Bar bar1;
        private Command ConfigureCyraNia;
        private ButtonItem RibbonHelpButton;

        /// <summary>
        /// Never returns null: both "no tab selected" and "tab without a filename" give
        /// string.Empty, so callers can test with IsNullOrEmpty alone.
        /// </summary>
        private string currentFileChildFileName
        {
            get
            {
                var activeFileChild = currentFileChild;
                if (activeFileChild == null)
                    return string.Empty;
                if (activeFileChild.Filename == null)
                    return string.Empty;
                return activeFileChild.Filename;
            }
        }

        /// <summary>
        /// Null when bar1 has no selected tab.
        /// </summary>
        private CyraNiaFileChild currentFileChild
        {
            get
            {
                if (bar1.SelectedDockContainerItem == null)
                    return null;
                // Assumes the selected tab hosts a CyraNiaFileChild as its first control. The cast
                // throws for any other control.
                return (CyraNiaFileChild)bar1.SelectedDockContainerItem.Control.Controls[0];
            }
        }

        /// <summary>
        /// Path of the running executable, with ".vshost" removed when the process is a
        /// hosting-process executable; for example "C:\App\CyraNia.vshost.exe" becomes
        /// "C:\App\CyraNia.exe".
        /// </summary>
        public string CurrentExeName
        {
            get
            {
                var exe = Process.GetCurrentProcess().MainModule.FileName;
                if (exe.ToLowerInvariant().Contains("vshost"))
                    return exe.Replace(".vshost", string.Empty);
                return exe;
            }
        }



        #endregion

        #region Public Properties

        /// <summary>
        /// What to do when we load
        /// </summary>
        /// <value>The state of the initial.</value>
        public InitialActionType InitialAction { get; set; }

        #endregion Public Members

        /// <summary>
        /// InitialAction starts as None, so the Load handler does nothing special unless a caller
        /// changes it before the form is shown.
        /// </summary>
        public CyraNiaNonRibbon()
        {
            InitialAction = InitialActionType.None;

            InitializeComponent();
            // Overrides the caption set in the designer for the export button.
            collateReadings.Text = "Export Data";
            // Any failure while fetching the icon is swallowed, and the button keeps the image the
            // designer set.
            try
            {
                // Asks the system for the large icon registered for the .xls extension and shows
                // it on the export button.
                var icon = BlackFox.Win32.Icons.IconFromExtension(".xls", BlackFox.Win32.Icons.SystemIconSize.Large);
                collateReadings.Image = icon.ToBitmap();
            }
            catch
            {
            }
        }

        #region Events Handlers

        /// <summary>
        /// The designer starts this timer with a 1000 ms interval, so command states and the title
        /// are refreshed about once a second even when nothing else happens.
        /// </summary>
        private void configureTimer_Tick(object sender, EventArgs e)
        {
            UpdateEnableStateForCommands();
        }

        /// <summary>
        /// Recomputes the enabled state of the device and save commands and the window title from
        /// two inputs: how many matching HID devices are attached, and what the selected tab holds.
        /// </summary>
        private void UpdateEnableStateForCommands()
        {
            CyraNiaFileChild fileChild = null;

            // Enumerates attached HID devices for the fixed pair of IDs used throughout this form;
            // this runs on every timer tick.
            int iFoundPorts = CyraNia.Synchronisation.HIDPort.GetActiveDevices(0x0483u, 0xA07Au).Count;

            // The defaults describe "no editable checklist": with them, Send stays disabled until
            // a checklist tab sets each flag.
            bool editing = false;
            bool isDirty = true;
            bool sendCheckDisable = true;
            int filenameLength = 0;

            if (bar1.SelectedDockContainerItem != null)
            {
                var control = bar1.SelectedDockContainerItem.Control.Controls[0];
                if (control != null)
                {
                    fileChild = control as CyraNiaFileChild;
                    if (fileChild != null)
                    {
                        if (!String.IsNullOrEmpty(fileChild.Filename))
                        {
                            if (fileChild.Filename.Length < 1)
                                Text = @"AlriVia CyraNia";
                            else Text = @"AlriVia CyraNia - " + fileChild.Filename;
                        }
                        // Any tab whose first control is a CyraNiaFileChild counts as editing; a
                        // notes tab leaves editing false.
                        editing = true;

                        isDirty = fileChild.IsDirty;
                        if (!String.IsNullOrEmpty(fileChild.Filename))
                            filenameLength = fileChild.Filename.Length;

                        // A checklist with no item rows cannot be sent.
                        if (fileChild.ItemsTable.Rows.Count > 0)
                            sendCheckDisable = false;
                    }
                }
            }

            // With no checklist tab selected, the title drops any file name.
            if (!editing)
                Text = @"AlriVia CyraNia";

            ConfigureCyraNia.Enabled = iFoundPorts > 0;
            // Send needs all of these: a device, a checklist tab, no unsaved edits, at least one
            // item row, and a filename longer than 5 characters. For example, "C:\x.saft" (9
            // characters), saved and with rows, enables Send while a device is attached; the first
            // edit sets IsDirty and disables it until the next save.
            SendCheckListCommand.Enabled = iFoundPorts > 0 && editing != false && !isDirty && !sendCheckDisable && filenameLength > 5;
            // Save is enabled only for a checklist that already has a filename; an unnamed one has
            // to go through Save As.
            SaveCommand.Enabled = editing && !String.IsNullOrEmpty(currentFileChildFileName);
            SaveAsCommand.Enabled = editing;
            ImportFromSafT.Enabled = iFoundPorts > 0;
        }

        #endregion

        #region Open document

        /// <summary>
        /// Opens a deserialized Document in a new checklist tab and records its file in the recent
        /// lists. An empty filename, as for imports, skips the recent lists and leaves the tab
        /// unnamed.
        /// </summary>
        private void OpenDocument(Document d, string filename, string displayName = "")
        {
            // When called off the UI thread, the method re-runs itself through Invoke with the
            // same arguments and then returns, because controls must be created on the form's
            // thread.
            if (InvokeRequired)
            {
                Invoke(new Action<Document, string, string>(OpenDocument), d, filename, displayName);
                return;
            }

            // RecentFiles is null until something is first stored in it, so the collection is
            // created on demand.
            if (Properties.Settings.Default.RecentFiles == null)
                Properties.Settings.Default.RecentFiles = new System.Collections.Specialized.StringCollection();

            // A file already in the list is neither added again nor re-sent to the shell.
            if (!string.IsNullOrEmpty(filename) && !Properties.Settings.Default.RecentFiles.Contains(filename))
            {
                Properties.Settings.Default.RecentFiles.Add(filename);
                NativeMethods.SHAddToRecentDocs(NativeMethods.ShellAddToRecentDocsFlags.Path, filename);
            }

            // The view is filled and labelled before it is docked, so its first layout already
            // shows the document.
            var newFileChild = new CyraNiaFileChild();
            newFileChild.LoadFromDocument(d);
            newFileChild.DisplayName = displayName;
            newFileChild.Filename = filename;
            // IsDirty is cleared both before and after AddViewToTabs, so whatever the view does
            // while it is loaded and docked, the new tab opens clean.
            newFileChild.IsDirty = false;

            AddViewToTabs(newFileChild);

            newFileChild.IsDirty = false;
        }
        #endregion

        /// <summary>
        /// Docks any UserControl as a new document tab and selects it. The view goes into a
        /// PanelDockContainer, which becomes the Control of a DockContainerItem; that is why
        /// handlers later read SelectedDockContainerItem.Control.Controls[0].
        /// </summary>
        private void AddViewToTabs(UserControl newView)
        {
            // Prepares bar1 for document-style tabs; this runs before every new tab, not only the
            // first.
            DevComponents.DotNetBar.BarUtilities.InitializeDocumentBar(bar1);

            var dockContainer = new DevComponents.DotNetBar.PanelDockContainer();
            dockContainer.Controls.Add(newView);
            // The item name comes from the current tick count, as invariant digits, and the
            // visible tab text comes from the New document resource.
            var dockItem = new DockContainerItem(DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture), Resources.New_document_)
            {
                Control = dockContainer
            };

            // A view that implements IHostInDockContainer is given its own tab item, so it can act
            // on that tab itself.
            var view = newView as IHostInDockContainer;
            if (view != null)
                view.DockContainer = dockItem;
            bar1.Items.Add(dockItem);
            // bar1 is shown when its first tab arrives; after that, each new tab only needs a
            // layout recalculation.
            if (!bar1.Visible)
                bar1.Visible = true;
            else
                bar1.RecalcLayout();

            // DockTabControl can be null until tabs exist, so the close-button settings are
            // applied only when it is there.
            if (bar1.DockTabControl != null)
            {
                bar1.DockTabControl.CloseButtonOnTabsVisible = true;
                bar1.DockTabControl.CloseButtonPosition = eTabCloseButtonPosition.Right;
            }

            dockContainer.Refresh();

            dockItem.RecalcSize();

            // Fill is set after the view is inside its container, so it stretches over the tab
            // area.
            newView.Dock = DockStyle.Fill;

            DevComponents.DotNetBar.BarUtilities.SetDockContainerVisible(dockItem, true);
            // Selecting the new tab makes it the target of Save, Print and Send.
            bar1.SelectedDockContainerItem = dockItem;
            // The tab is sized 10 pixels smaller than bar1 in each direction; with the designer's
            // 788×566 bar, that gives 778×556.
            dockItem.Size = new Size(bar1.Size.Width - 10, bar1.Size.Height - 10);
        }


        #region Import File from CyraNia Management Console

        private void ImportFileFromCyraNia(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Imported documents open with no filename, so they stay out of the recent lists and their
        /// first Save goes to Save As; the checklist name becomes the tab's display name.
        /// </summary>
        private void OpenDocumentFromImport(object sender, ImportFile.OpenDocumentEventArgs openDocumentEventArgs)
        {
            OpenDocument(openDocumentEventArgs.theDocument, string.Empty, openDocumentEventArgs.checklistName);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Saves the selected tab. A checklist is written back to its .saft file, or goes to Save
        /// As when it has no filename. A dirty notes view overwrites its PDF after a confirmation.
        /// </summary>
        private void SaveCommand_Executed(object sender, EventArgs e)
        {
            if (bar1.SelectedDockContainerItem != null)
            {
                var control = bar1.SelectedDockContainerItem.Control.Controls[0];
                if (control != null)
                {
                    if (control is CyraNiaFileChild)
                    {
                        ((CyraNiaFileChild)control).FinishEditIfNeeded();

                        // ReSharper disable PossibleNullReferenceException
                        if (bar1 == null) return;
                        // These checks read the selection again after FinishEditIfNeeded and stop
                        // quietly if the tab or its view is gone.
                        if (bar1.SelectedDockContainerItem == null) return;
                        if (bar1.SelectedDockContainerItem.Control == null) return;
                        if (bar1.SelectedDockContainerItem.Control.Controls.Count < 1) return;
                        // ReSharper restore PossibleNullReferenceException

                        var cyraNiaFileChild = bar1.SelectedDockContainerItem.Control.Controls[0] as CyraNiaFileChild;
                        if (cyraNiaFileChild != null)
                        {
                            var document = new Document();
                            // An unnamed checklist goes to Save As; the empty Document created
                            // above is simply discarded.
                            if (string.IsNullOrEmpty(cyraNiaFileChild.Filename))
                            {
                                SaveAsCommand_Executed(sender, e);
                                return;
                            }
                            cyraNiaFileChild.SaveToDocument(document);

                            var serializer = Program.DocumentSerializer;
                            try
                            {
                                // StreamWriter replaces any existing file. HasBeenSaved runs only
                                // after Serialize returns, so when opening or writing the file
                                // fails, the catch below shows a message and the view stays dirty.
                                // TabClosing and FormClosing rely on that dirty flag to tell
                                // whether the save happened.
                                using (var tw = new StreamWriter(cyraNiaFileChild.Filename))
                                {
                                    serializer.Serialize(tw, document);
                                    cyraNiaFileChild.HasBeenSaved();
                                }
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(Resources.CyraNia_SaveButtonClick_Unable_to_save_file,
                                    Resources.CyraNia_SaveButtonClick_File_save_failed, MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                            }
                        }
                    }

                    // Saving a notes view rewrites the PDF it was opened from, but only when it
                    // has changes and the user answers Yes; Button2 makes No the default answer.
                    if (control is NotesUserControl)
                    {
                        var nuc = control as NotesUserControl;
                        if (nuc != null && nuc.IsDirty)
                            if (MessageBox.Show(
                                Resources
                                    .CyraNiaRibbon_SaveAsCommand_Executed_This_will_overwrite_the_PDF_and_replace_any_original_notes_you_may_have_created__This_is_not_reversible__Do_you_wish_to_continue,
                                Resources.CyraNiaRibbon_SaveAsCommand_Executed_Overwrite, MessageBoxButtons.YesNo,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                // Writes to the first of the view's file names, as checklist
                                // position One, and then marks the view clean.
                                SaveToPDF.Save(nuc.TheRawData, nuc.FileName[0], ChecklistPosition.One);
                                nuc.IsDirty = false;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Like Save, but always asks for a target path. A cancelled dialog writes nothing and
        /// leaves the view's filename and dirty flag as they were.
        /// </summary>
        private void SaveAsCommand_Executed(object sender, EventArgs e)
        {
            if (bar1.SelectedDockContainerItem != null)
            {
                var control = bar1.SelectedDockContainerItem.Control.Controls[0];
                if (control != null)
                {
                    if (control is CyraNiaFileChild)
                    {
                        ((CyraNiaFileChild)control).FinishEditIfNeeded();

                        // ReSharper disable PossibleNullReferenceException
                        if (bar1 == null) return;
                        if (bar1.SelectedDockContainerItem == null) return;
                        if (bar1.SelectedDockContainerItem.Control == null) return;
                        if (bar1.SelectedDockContainerItem.Control.Controls.Count < 1) return;
                        var cyraNiaFileChild = bar1.SelectedDockContainerItem.Control.Controls[0] as CyraNiaFileChild;
                        // ReSharper restore PossibleNullReferenceException
                        if (cyraNiaFileChild != null)
                        {
                            var document = new Document();
                            cyraNiaFileChild.SaveToDocument(document);

                            var serializer = Program.DocumentSerializer;
                            using (var saveFileDialog = new SaveFileDialog())
                            {
                                saveFileDialog.AddExtension = true;
                                saveFileDialog.CheckPathExists = true;
                                // The dialog starts in a CyraNia folder under the user's Personal
                                // folder, which is created if it is missing, and appends .saft
                                // when the user types no extension.
                                saveFileDialog.DefaultExt = ".saft";
                                saveFileDialog.InitialDirectory =
                                    Path.Combine(
                                        Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                        "CyraNia");
                                if (!Directory.Exists(saveFileDialog.InitialDirectory))
                                    Directory.CreateDirectory(saveFileDialog.InitialDirectory);

                                saveFileDialog.Filter = Resources.Saft_file_filter;
                                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    using (var tw = new StreamWriter(saveFileDialog.FileName))
                                    {
                                        serializer.Serialize(tw, document);
                                        cyraNiaFileChild.HasBeenSaved();
                                        // The new path becomes the view's filename, so later Saves
                                        // go straight to it and Send can use it.
                                        cyraNiaFileChild.Filename = saveFileDialog.FileName;
                                    }
                                }
                            }

                        }

                    }

                    // For a notes view, Save As writes the PDF to the chosen path and makes that
                    // path the view's only file name, so the next Save overwrites the new file
                    // instead of the source.
                    if (control is NotesUserControl)
                    {
                        var nuc = control as NotesUserControl;
                        if (nuc != null)
                            using (var saveFileDialog = new SaveFileDialog())
                            {
                                saveFileDialog.AddExtension = true;
                                saveFileDialog.CheckPathExists = true;
                                saveFileDialog.DefaultExt = ".pdf";
                                saveFileDialog.Filter = Resources.PDF_Filter;

                                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    SaveToPDF.Save(nuc.TheRawData, saveFileDialog.FileName, ChecklistPosition.One);
                                    nuc.IsDirty = false;
                                    nuc.FileName = new string[] { saveFileDialog.FileName };
                                }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Closing goes through bar1.CloseDockTab, which raises DockTabClosing; TabClosing then
        /// asks about unsaved changes.
        /// </summary>
        private void CloseCommand_Executed(object sender, EventArgs e)
        {
            if (bar1.SelectedDockContainerItem != null) bar1.CloseDockTab(bar1.SelectedDockContainerItem);
        }

        /// <summary>
        /// A new checklist has default entries and no filename, so Save stays disabled and Save As
        /// must name it.
        /// </summary>
        private void NewCommand_Executed(object sender, EventArgs e)
        {
            var fileChild = new CyraNiaFileChild();
            fileChild.AddDefaultEntries();
            AddViewToTabs(fileChild);
        }

        /// <summary>
        /// The button's CommandParameter selects the file types. "Checklist", lowercased, contains
        /// "checklist" and shows only .saft files. "SavedData" lowercased contains "data" and shows
        /// only PDFs, which are checked in ofd_FileOk. Any other parameter, or none, offers both.
        /// When sender is not an ICommandSource, no dialog is shown.
        /// </summary>
        private void OpenCommand_Executed(object sender, EventArgs e)
        {
            // ReSharper disable SuspiciousTypeConversion.Global
            var buttons = sender as ICommandSource;


            if (buttons != null)
            {
                var parameter = buttons.CommandParameter as string;

                if (!string.IsNullOrEmpty(parameter))
                    parameter = parameter.ToLowerInvariant();

                using (var ofd = new OpenFileDialog())
                {
                    ofd.AddExtension = true;
                    ofd.CheckPathExists = true;

                    if (!string.IsNullOrEmpty(parameter) && parameter.Contains("checklist"))
                    {
                        ofd.DefaultExt = ".saft";
                        ofd.Filter = @"CyraNia files (*.saft)|*.saft";
                    }
                    else
                        if (!string.IsNullOrEmpty(parameter) && parameter.Contains("data"))
                        {
                            ofd.DefaultExt = ".pdf";
                            ofd.Filter = @"CyraNia Output PDFs (*.pdf)|*.pdf";
                            // We must check that the resultant PDF is indeed a CyraNia output file, and not,
                            // say, an original checklist, or somebody else's file type
                            ofd.FileOk += ofd_FileOk;
                        }
                        else
                        {
                            ofd.DefaultExt = ".saft";
                            ofd.Filter = @"CyraNia files (*.saft)|*.saft|" + @"CyraNia Output PDFs (*.pdf)|*.pdf";
                            ofd.FileOk += ofd_FileOk;
                        }

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        // The check handler is detached once the dialog has been accepted.
                        ofd.FileOk -= ofd_FileOk;
                        if (File.Exists(ofd.FileName))
                        {
                            // The extension picks the path: .saft files open as checklist tabs,
                            // and .pdf files open in a modal notes form instead of a tab.
                            var extension = Path.GetExtension(ofd.FileName);
                            if (extension != null)
                                if (extension.ToLowerInvariant().Contains("saft"))
                                    InnerOpenFile(ofd.FileName);

                            if (extension != null)
                                if (extension.ToLowerInvariant().Contains("pdf"))
                                {
                                    // A one-slot container, holding a single checklist at position
                                    // One, receives the readings that ImportFromPDF extracts from
                                    // the chosen PDF.
                                    var raw = new RetrievedCyraNiaInformation
                                    {
                                        CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist>(1)
                                    };
                                    raw.CheckLists[ChecklistPosition.One] = new CyraNia.Synchronisation
                                        .RetrievedCyraNiaChecklist(1, true);

                                    ImportFromPDF.Import(ofd.FileName, raw, new ReadInStats());

                                    // The notes form is modal and gets SaveNotesFile as its save
                                    // callback, so saving from it writes a PDF through SaveToPDF.
                                    using (
                                        var notesForm = new CyraNia.Synchronisation.NotesForm(raw, new string[] { ofd.FileName },
                                            SaveNotesFile))
                                    {
                                        notesForm.ShowDialog();
                                    }
                                    // A PDF enters the recent lists only after its notes form has
                                    // closed, using the same rules as OpenDocument.
                                    if (Properties.Settings.Default.RecentFiles == null)
                                        Properties.Settings.Default.RecentFiles =
                                            new System.Collections.Specialized.StringCollection();

                                    if (!Properties.Settings.Default.RecentFiles.Contains(ofd.FileName))
                                    {
                                        Properties.Settings.Default.RecentFiles.Add(ofd.FileName);
                                        NativeMethods.SHAddToRecentDocs(NativeMethods.ShellAddToRecentDocsFlags.Path,
                                            ofd.FileName);
                                    }
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a .saft file as a checklist tab. The steps are: deserialize the sanitized text,
        /// repair clashing column numbers, trim overlong report fields with one warning, then
        /// OpenDocument. A deserialization error is not caught here.
        /// </summary>
        private void InnerOpenFile(string filename)
        {
            // One slot per column index 0 to 9; a slot set to 1 means a column field has already
            // claimed that index.
            var columnNos = new int[10];
            Document document = new Document();
            var reader = Program.DocumentSerializer;
            using (var streamReader = new StreamReader(filename))
                document = (Document)reader.Deserialize(SanityCheck(streamReader));

            // For some reason, there are some cases in which we get duplicates
            document.HighLimitColumnNo = CheckColumnIsntDuplicated(document.HighLimitColumnNo, 3, ref columnNos);
            // Order matters: fields processed earlier keep a contested index. For example, with
            // HighLimit=3 and Notes=3, HighLimit keeps 3 and Notes falls back to its default 5. If
            // Reading was also 5, it falls back to 4, and LowLimit=4 then finds both 4 and its
            // default 4 taken and becomes -1.
            document.NotesColumnNo = CheckColumnIsntDuplicated(document.NotesColumnNo, 5, ref columnNos);
            document.ReadingColumnNo = CheckColumnIsntDuplicated(document.ReadingColumnNo, 4, ref columnNos);
            document.UserColumnNo = CheckColumnIsntDuplicated(document.UserColumnNo, 2, ref columnNos);
            document.DateTimeColumnNo = CheckColumnIsntDuplicated(document.DateTimeColumnNo, 0, ref columnNos);
            document.ItemColumnNo = CheckColumnIsntDuplicated(document.ItemColumnNo, 1, ref columnNos);
            document.LowLimitColumnNo = CheckColumnIsntDuplicated(document.LowLimitColumnNo, 4, ref columnNos);
            // ReSharper disable RedundantBoolCompare
            if (document.ReadingColumnNo == -1 && document.ReadingColumnNo.HasValue == true)
                // ReSharper restore RedundantBoolCompare
                for (var i = 0; i < 7; ++i)
                    if (columnNos[i] == 0)
                    {
                        document.ReadingColumnNo = i;
                        columnNos[i] = 1;
                        break;
                    }

            var lengthChange = false;

            // Company name and location are kept to 20 characters and each header line to 30; a
            // 25-character company name keeps its first 20.
            document.CompanyName = CapAtLength(document.CompanyName, 20, ref lengthChange);
            document.HeaderLine1 = CapAtLength(document.HeaderLine1, 30, ref lengthChange);
            document.HeaderLine2 = CapAtLength(document.HeaderLine2, 30, ref lengthChange);
            document.HeaderLine3 = CapAtLength(document.HeaderLine3, 30, ref lengthChange);
            document.HeaderLine4 = CapAtLength(document.HeaderLine4, 30, ref lengthChange);
            document.Location = CapAtLength(document.Location, 20, ref lengthChange);

            // One message covers every field that was shortened.
            if (lengthChange)
                MessageBox.Show("One or more of the pieces on the \"Report\" tab has been shortened as the text was too long.");


            OpenDocument(document, filename);
        }

        /// <summary>
        /// Truncates value to at most length characters. Null or empty values come back unchanged.
        /// modified is only ever set to true, so one flag passed to several calls ends up true if
        /// any of them cut text.
        /// </summary>
        private string CapAtLength(string value, uint length, ref bool modified)
        {
            if (!string.IsNullOrEmpty(value))
                if (value.Length > length)
                {
                    modified = true;
                    return value.Substring(0, (int)length);
                }
            return value;
        }

        /// <summary>
        /// Claims a column index for one field. Null stays null, and a negative value is returned
        /// without claiming a slot. A free index is claimed and kept. A taken index is replaced by
        /// defaultPosition if that is free, and otherwise by -1. Any non-negative pos and the
        /// fallback must be below columnNos.Length (10), or the array lookup throws.
        /// </summary>
        private static int? CheckColumnIsntDuplicated(int? pos, int defaultPosition, ref int[] columnNos)
        {
            if (!pos.HasValue)
                return null;
            if (pos.Value < 0)      // Don't display?
                return pos;

            if (columnNos[pos.Value] == 0)
                columnNos[pos.Value] = 1;   // Used
            else if (columnNos[defaultPosition] == 0)
            {
                pos = defaultPosition;
                columnNos[defaultPosition] = 1;
            }
            else pos = -1;
            return pos;
        }

        /// <summary>
        /// Loads the whole file into memory and returns it as a StringReader for the deserializer.
        /// </summary>
        private StringReader SanityCheck(StreamReader streamReader)
        {
            var whole = streamReader.ReadToEnd();

            // Removes every "&#x0;" character reference. XML 1.0 does not allow a reference to
            // character zero, so deserializing text that contains one would fail.
            whole = whole.Replace("&#x0;", "");

            return new StringReader(whole);
        }

        /// <summary>
        /// Save callback given to NotesForm; it passes SaveToPDF's integer result straight back.
        /// </summary>
        private int SaveNotesFile(IProcessSAFT process, string filename, ChecklistPosition checklistNumber)
        {
            return SaveToPDF.Save(process, filename, checklistNumber);
        }

        /// <summary>
        /// Runs when the user accepts the open dialog, before it closes. Setting e.Cancel keeps the
        /// dialog open so another file can be picked. Files whose extension does not contain "pdf"
        /// pass without a check.
        /// </summary>
        private void ofd_FileOk(object sender, CancelEventArgs e)
        {
            var fileDialog = sender as OpenFileDialog;
            if (fileDialog != null)
            {
                var extension = Path.GetExtension(fileDialog.FileName);
                if (!string.IsNullOrEmpty(extension) && extension.ToLowerInvariant().Contains("pdf"))
                {
                    try
                    {
                        // A PDF is accepted only if its Info dictionary has a Creator entry
                        // containing "saf-t" or "agent", ignoring case. A missing Creator, a
                        // Creator without either text, or any error while reading the file rejects
                        // it with the same message.
                        using (var pdfRead = new iTextSharp.text.pdf.PdfReader(fileDialog.FileName))
                        {
                            if (pdfRead.Info.ContainsKey("Creator"))
                            {
                                if (!pdfRead.Info["Creator"].ToLowerInvariant().Contains("saf-t") && !pdfRead.Info["Creator"].ToLowerInvariant().Contains("agent"))
                                {
                                    MessageBox.Show(
                                        "The PDF file you selected is not a CyraNia output file. Please select a CyraNia output file.");
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(
                                    "The PDF file you selected is not a CyraNia output file. Please select a CyraNia output file.");
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("The PDF file you selected is not a CyraNia output file. Please select a CyraNia output file.");
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Records the selected checklist's filename in Settings.SelectedFile. This needs a named
        /// checklist with at least one item row and one user row; an unnamed checklist is ignored
        /// without a message.
        /// </summary>
        private void SetDefaultCommand_Executed(object sender, EventArgs e)
        {
            if (bar1.SelectedDockContainerItem != null)
            {
                var control = bar1.SelectedDockContainerItem.Control.Controls[0];
                if (control == null)
                    return;
                var fileChild = control as CyraNiaFileChild;
                if (fileChild == null)
                    return;
                if (!string.IsNullOrEmpty(fileChild.Filename))
                {
                    if (fileChild.ItemsTable.Rows.Count < 1 || fileChild.userList.Rows.Count < 1)
                    {
                        MessageBoxEx.Show("There must be one or more users, and one or more items in the checklist before it can be set as default.");
                        return;
                    }
                    Settings.SelectedFile = fileChild.Filename;
                }
            }
        }

        /// <summary>
        /// Opens the device and returns how many checklists it can hold. Only protocol version
        /// 0x302 is asked for the number; every other version counts as 1. The port and the
        /// ProcessSAFT instance are both disposed before returning.
        /// </summary>
        private static int GetNumberOfChecklistsSupported(HIDPortInfo port)
        {
            using (var cyraNiaPort = new CyraNiaPort(new CyraNia.Synchronisation.HIDPort(port)))
            {
                switch (cyraNiaPort.ProtocolVersion)
                {
                    default:
                        return 1;
                    case 0x302:
                        {
                            using (CyraNia.Synchronisation.ProcessSAFT process = new CyraNia.Synchronisation.ProcessSAFT(cyraNiaPort, false))
                                return process.GetNumberChecklistsSupported();
                        }
                }
            }
        }

        /// <summary>
        /// Sends checklists to the first attached device. A device that holds several checklists
        /// gets a selection dialog. A single-checklist device gets the selected tab, written to a
        /// temporary file first.
        /// </summary>
        private void SendCheckListCommand_Executed(object sender, EventArgs e)
        {
            // Are the CyraNias connected?
            IList<HIDPortInfo> availablePorts = CyraNia.Synchronisation.HIDPort.GetActiveDevices(0x0483u, 0xA07Au);
            if (availablePorts.Count < 1)
                return;
            int numChecklists = 1;

            try
            {
                // Any exception while asking the device, including failure to open it, is reported
                // as a communication failure and ends the command.
                numChecklists = GetNumberOfChecklistsSupported(availablePorts[0]);
            }
            catch
            {
                MessageBox.Show("Failed to communicate with CyraNia");
                return;
            }

            // A device that reports fewer than one checklist slot gets nothing.
            if (numChecklists < 1) return;


            if (numChecklists != 1)
            {
                // Candidates for the selection dialog are the open checklist tabs that are saved,
                // named and still on disk, listed by filename.
                List<string> checklists = bar1.Items
                    .OfType<DockContainerItem>()
                    .Select(dci => dci.Control.Controls[0])
                    .OfType<CyraNiaFileChild>()
                    .Where(childx => !childx.IsDirty)
                    .Where(childx => !string.IsNullOrEmpty(childx.Filename))
                    .Where(childx => File.Exists(childx.Filename))
                    .Select(childx => childx.Filename)
                    .ToList();

                using (SendMultipleCheckLists form = new SendMultipleCheckLists())
                {
                    form.PreloadFiles(checklists);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Sending runs over a new connection to the same first device, opened only
                        // after the user confirms with OK; MultipleChecklistStatus runs the
                        // transfer and shows its progress.
                        using (CyraNia.Synchronisation.ProcessSAFT process = new CyraNia.Synchronisation.ProcessSAFT(new CyraNiaPort(new CyraNia.Synchronisation.HIDPort(availablePorts[0])), true))
                        {
                            using (MultipleChecklistStatus status = new MultipleChecklistStatus(process, form.ChecklistsToSend))
                                status.ShowDialog(this);
                        }
                    }
                }

                // Every open RevisedSyncProgress window is told to refresh after sending; the
                // single-checklist path below does the same.
                foreach (Form f in Application.OpenForms)
                    if (f.GetType() == typeof(CyraNia.Synchronisation.RevisedSyncProgress))
                    {
                        var rsp = f as CyraNia.Synchronisation.RevisedSyncProgress;
                        if (rsp != null)
                            rsp.ForceUpdate();
                    }

            }
            else
            {
                // 1 checklist
                DockContainerItem dci;
                // bar1.SelectedDockTab is used as an index into bar1.Items; the item found there
                // must be a DockContainerItem, or the cast throws.
                dci = (DockContainerItem)bar1.Items[bar1.SelectedDockTab];

                var fileChild = dci.Control.Controls[0] as CyraNiaFileChild;
                if (fileChild != null)
                {
                    // GetTempFileName creates an empty temporary file, which is then overwritten
                    // with the serialized checklist. ConfirmSendChecklist receives both the
                    // temporary path and the checklist's own filename.
                    string filename = Path.GetTempFileName();
                    Document d = new Document();
                    fileChild.SaveToDocument(d);
                    var serializer = Program.DocumentSerializer;
                    try
                    {
                        using (TextWriter tw = new StreamWriter(filename))
                        {
                            serializer.Serialize(tw, d);
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Resources.CyraNia_SaveButtonClick_Unable_to_save_file,
                            Resources.CyraNia_SaveButtonClick_File_save_failed, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        return;
                    }

                    try
                    {
                        using (ConfirmSendChecklist confirm = new ConfirmSendChecklist(null, filename, fileChild.Filename))
                            confirm.ShowDialog();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Resources.CyraNiaNonRibbon_SendCheckListCommand_Executed_Unable_to_set_checklist);
                        return;
                    }

                    // If the temporary file cannot be deleted, one more attempt is made after 5
                    // ms; a second failure is ignored.
                    try
                    {
                        File.Delete(filename);
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(5);
                        try
                        {
                            File.Delete(filename);
                        }
                        catch
                        {
                        }
                    }
                }

                foreach (Form f in Application.OpenForms)
                    if (f.GetType() == typeof(CyraNia.Synchronisation.RevisedSyncProgress))
                    {
                        var rsp = f as CyraNia.Synchronisation.RevisedSyncProgress;
                        if (rsp != null)
                            rsp.ForceUpdate();
                    }
            }
        }

        /// <summary>
        /// Printing applies only to notes views; with a checklist tab selected, nothing happens.
        /// </summary>
        private void PrintCommand_Executed(object sender, EventArgs e)
        {
            if (bar1.SelectedDockContainerItem != null)
            {
                var control = bar1.SelectedDockContainerItem.Control.Controls[0];
                if (control != null)
                {
                    var uc = control as NotesUserControl;
                    if (uc != null)
                    {
                        NotesUserControl.DoPrint(uc, this);
                    }
                }
            }
        }

        /// <summary>
        /// Close still raises FormClosing, so unsaved checklists are prompted for as on any other
        /// close.
        /// </summary>
        private void exitCommand_Executed(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bar1_DockTabClosing(object sender, DevComponents.DotNetBar.DockTabClosingEventArgs e)
        {
        }
        #endregion

        #region Misc Methods

        /// <summary>
        /// The help window is modal and owned by this form.
        /// </summary>
        private void HelpCommand_Executed(object sender, EventArgs e)
        {
            // Show contextual help form.
            using (StandaloneHelpWindow help = new StandaloneHelpWindow())
                help.ShowDialog(this);
        }

        private void settingsCommand_Executed(object sender, EventArgs e)
        {
            using (Editor.SettingsForm sf = new SettingsForm())
                sf.ShowDialog();
        }

        /// <summary>
        /// Documents the import dialog raises through openDocument open as new unnamed tabs via
        /// OpenDocumentFromImport. The handler is attached only while the dialog is shown.
        /// </summary>
        private void ImportFromSafT_Executed(object sender, EventArgs e)
        {
            using (ImportFile importFile = new ImportFile())
            {
                // We need to know what the form tells us about importing
                importFile.openDocument += OpenDocumentFromImport;
                importFile.ShowDialog();
                importFile.openDocument -= OpenDocumentFromImport;
            }
        }

        /// <summary>
        /// Only the first attached device is configured; with none attached, the command does
        /// nothing.
        /// </summary>
        private void ConfigureCyraNia_Executed(object sender, EventArgs e)
        {
            IList<HIDPortInfo> availablePorts = CyraNia.Synchronisation.HIDPort.GetActiveDevices(0x0483u, 0xA07Au);

            if (availablePorts.Count > 0)
                using (ConfigureDevice device = new ConfigureDevice(availablePorts[0]))
                    device.ShowDialog(this);
        }

        private void exportCommand_Executed(object sender, EventArgs e)
        {
            using (ExportForm form = new ExportForm())
                form.ShowDialog(this);
        }

        /// <summary>
        /// Refreshes command states at once instead of waiting for the next timer tick, then titles
        /// the window with the new tab's filename. Leaving no tab selected gives a title without
        /// any file name.
        /// </summary>
        private void bar1_DockTabChange_1(object sender, DockTabChangeEventArgs e)
        {
            UpdateEnableStateForCommands();
            if (e.NewTab != null)
            {
                // Assumes the new tab hosts a CyraNiaFileChild as its first control.
                var filename = ((CyraNiaFileChild)((DockContainerItem)e.NewTab).Control.Controls[0]).Filename;
                if (String.IsNullOrEmpty(filename) || filename.Length < 1)
                    Text = @"AlriVia CyraNia";
                else
                    Text = @"AlriVia CyraNia - " +
                            filename;
            }
            else
                Text = "AlriVia CyraNia®";
        }

        /// <summary>
        /// A clean tab closes without a prompt. For a dirty tab, Cancel keeps it open, No closes it
        /// without saving, and Yes selects it and runs SaveCommand, then closes it unless the save
        /// was cancelled or failed.
        /// </summary>
        private void TabClosing(object sender, DockTabClosingEventArgs e)
        {
            // For a tab that is not a checklist, this handler sets nothing, so e keeps the values
            // bar1 supplied.
            CyraNiaFileChild fileChild = e.DockContainerItem.Control.Controls[0] as CyraNiaFileChild;
            if (fileChild != null)
            {
                if (!fileChild.IsDirty)
                    e.RemoveDockTab = true;
                else
                {
                    // The tab text is shown with any "*" removed; "Report*" appears as "Report".
                    var r = MessageBox.Show("Do you want to save changes you made to " + e.DockContainerItem.Text.Replace("*", "") + @"?", Resources.ProductName, MessageBoxButtons.YesNoCancel);

                    if (r == DialogResult.Cancel)
                        e.Cancel = true;
                    else if (r == DialogResult.Yes)
                    {
                        // SaveCommand saves the selected tab, which need not be the one closing.
                        bar1.SelectedDockContainerItem = e.DockContainerItem;
                        SaveCommand_Executed(sender, e);
                        // A cancelled Save As or a failed write leaves it dirty, and open.
                        e.Cancel = fileChild.IsDirty;
                    }
                    if (!e.Cancel)
                        e.RemoveDockTab = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Carries out InitialAction once, when the form loads. None and Unknown do nothing;
        /// OpenFile opens InitialActionFile as a checklist tab.
        /// </summary>
        private void CyraNiaNonRibbon_Load(object sender, EventArgs e)
        {
            switch (InitialAction)
            {
                case InitialActionType.New:
                    //  Gets rid of Load's dependency on timers
                    NewCommand.Execute();
                    break;
                case InitialActionType.OpenFile:
                    InnerOpenFile(InitialActionFile);
                    break;
                case InitialActionType.Import:
                    ImportFromSafT.Execute();
                    break;
            }
        }

        /// <summary>
        /// Counts the dirty checklists in every tab. The message reads "1 document has" or "2
        /// documents have". The default button is No.
        /// </summary>
        private void CyraNiaNonRibbon_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only checklist tabs are counted; notes views are never asked about here.
            int unsavedCount = bar1.Items.OfType<DockContainerItem>().Select(dci => dci.Control.Controls[0])
                    .OfType<CyraNiaFileChild>().Count(child => child.IsDirty);

            if (unsavedCount > 0)
            {
                var result = MessageBox.Show(
                    unsavedCount.ToString(CultureInfo.InvariantCulture) + " document" + (unsavedCount > 1 ? "s have" : " has") +
                    " unsaved changes. Do you want to save the changes before closing the application?",
                    "Unsaved Changes", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    // The query is lazy. The loop evaluates it item by item against the current
                    // dirty flags, and each pass sees the flags as earlier saves left them.
                    var children = bar1.Items.OfType<DockContainerItem>().Select(dci => dci.Control.Controls[0])
                        .OfType<CyraNiaFileChild>().Where(child => child.IsDirty);
                    foreach (var child in children)
                    {
                        var document = new Document();

                        // A document without a filename gets a Save As dialog, and the loop goes
                        // on to the next.
                        if (string.IsNullOrEmpty(child.Filename))
                        {
                            // The document is built before the dialog opens; cancelling the dialog
                            // discards it and leaves the child dirty.
                            child.SaveToDocument(document);

                            var serializer = Program.DocumentSerializer;
                            using (var saveFileDialog = new SaveFileDialog())
                            {
                                {
                                    saveFileDialog.AddExtension = true;
                                    saveFileDialog.CheckPathExists = true;
                                    saveFileDialog.DefaultExt = ".saft";
                                    saveFileDialog.InitialDirectory =
                                        Path.Combine(
                                            Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                            "CyraNia");
                                    if (!Directory.Exists(saveFileDialog.InitialDirectory))
                                        Directory.CreateDirectory(saveFileDialog.InitialDirectory);

                                    saveFileDialog.Filter = Resources.Saft_file_filter;
                                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                                    {
                                        using (var tw = new StreamWriter(saveFileDialog.FileName))
                                        {
                                            serializer.Serialize(tw, document);
                                            child.HasBeenSaved();
                                            child.Filename = saveFileDialog.FileName;
                                        }
                                    }
                                }
                            }

                            continue;
                        }

                        // A named document is written to its own file. A failure shows a message.
                        child.SaveToDocument(document);
                        // A write failure is reported and the child stays dirty, which keeps the
                        // window open below.
                        var documentSerializer = Program.DocumentSerializer;
                        try
                        {
                            using (TextWriter tw = new StreamWriter(child.Filename))
                            {
                                documentSerializer.Serialize(tw, document);
                                child.HasBeenSaved();
                            }
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(Resources.CyraNia_SaveButtonClick_Unable_to_save_file,
                                Resources.CyraNia_SaveButtonClick_File_save_failed, MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                        }
                    }
                    // Asked again, children holds each checklist whose Save As was cancelled or
                    // whose write failed; the window then stays open.
                    e.Cancel = children.Any();
                }
            }
        }

        /// <summary>
        /// Opens each dropped file with a .saft extension, compared after lowercasing, in its own
        /// tab, one after another. Other dropped files are skipped.
        /// </summary>
        private void CyraNiaNonRibbon_DragDrop(object sender, DragEventArgs e)
        {
            var files = e.Data.GetData(DataFormats.FileDrop, true) as string[];

            if (files != null)
                foreach (string t in files)
                {
                    var extension = Path.GetExtension(t);
                    if (extension != null)
                        if (string.Compare(extension.ToLowerInvariant(), ".saft", StringComparison.Ordinal) == 0)
                            InnerOpenFile(t);
                }
        }

        /// <summary>
        /// Only the first dragged path decides the effect. Dragging "a.saft" together with "b.txt"
        /// shows Copy, and the drop then opens only a.saft.
        /// </summary>
        private void CyraNiaNonRibbon_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            // FileDrop carries the dragged paths, as DragDrop reads them.
            var files = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (files != null && !string.IsNullOrEmpty(files[0]))
            {
                var extension = Path.GetExtension(files[0]);
                if (extension != null)
                    if (extension.ToLowerInvariant().CompareTo(".saft") == 0)
                        e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the Commands, the style manager and configureTimer, so disposing it
            // also stops the polling timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyraNiaNonRibbon));
            this.NewCommand = new DevComponents.DotNetBar.Command(this.components);
            this.OpenCommand = new DevComponents.DotNetBar.Command(this.components);
            this.SetDefaultCommand = new DevComponents.DotNetBar.Command(this.components);
            this.SendCheckListCommand = new DevComponents.DotNetBar.Command(this.components);
            this.SaveCommand = new DevComponents.DotNetBar.Command(this.components);
            this.SaveAsCommand = new DevComponents.DotNetBar.Command(this.components);
            this.CloseCommand = new DevComponents.DotNetBar.Command(this.components);
            this.PrintCommand = new DevComponents.DotNetBar.Command(this.components);
            this.exitCommand = new DevComponents.DotNetBar.Command(this.components);
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.configureTimer = new System.Windows.Forms.Timer(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.ribbonBar4 = new DevComponents.DotNetBar.RibbonBar();
            this.RibbonHelpButton = new DevComponents.DotNetBar.ButtonItem();
            this.HelpCommand = new DevComponents.DotNetBar.Command(this.components);
            this.ribbonBar3 = new DevComponents.DotNetBar.RibbonBar();
            this.buttonItem12 = new DevComponents.DotNetBar.ButtonItem();
            this.collateReadings = new DevComponents.DotNetBar.ButtonItem();
            this.exportCommand = new DevComponents.DotNetBar.Command(this.components);
            this.ribbonBar2 = new DevComponents.DotNetBar.RibbonBar();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.settingsCommand = new DevComponents.DotNetBar.Command(this.components);
            this.configureDevice = new DevComponents.DotNetBar.ButtonItem();
            this.ConfigureCyraNia = new DevComponents.DotNetBar.Command(this.components);
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.NewChecklistButton = new DevComponents.DotNetBar.ButtonItem();
            this.OpenChecklist = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.ImportFromSafT = new DevComponents.DotNetBar.Command(this.components);
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem4 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem5 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem6 = new DevComponents.DotNetBar.ButtonItem();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // NewCommand
            // 
            this.NewCommand.Name = "NewCommand";
            this.NewCommand.Executed += new System.EventHandler(this.NewCommand_Executed);
            // 
            // OpenCommand
            // 
            this.OpenCommand.Name = "OpenCommand";
            this.OpenCommand.Executed += new System.EventHandler(this.OpenCommand_Executed);
            // 
            // SetDefaultCommand
            // 
            this.SetDefaultCommand.Name = "SetDefaultCommand";
            this.SetDefaultCommand.Executed += new System.EventHandler(this.SetDefaultCommand_Executed);
            // 
            // SendCheckListCommand
            // 
            this.SendCheckListCommand.Enabled = false;
            this.SendCheckListCommand.Name = "SendCheckListCommand";
            this.SendCheckListCommand.Executed += new System.EventHandler(this.SendCheckListCommand_Executed);
            // 
            // SaveCommand
            // 
            this.SaveCommand.Enabled = false;
            this.SaveCommand.Name = "SaveCommand";
            this.SaveCommand.Executed += new System.EventHandler(this.SaveCommand_Executed);
            // 
            // SaveAsCommand
            // 
            this.SaveAsCommand.Enabled = false;
            this.SaveAsCommand.Name = "SaveAsCommand";
            this.SaveAsCommand.Executed += new System.EventHandler(this.SaveAsCommand_Executed);
            // 
            // CloseCommand
            // 
            this.CloseCommand.Name = "CloseCommand";
            this.CloseCommand.Executed += new System.EventHandler(this.CloseCommand_Executed);
            // 
            // PrintCommand
            // 
            this.PrintCommand.Name = "PrintCommand";
            this.PrintCommand.Executed += new System.EventHandler(this.PrintCommand_Executed);
            // 
            // exitCommand
            // 
            this.exitCommand.Name = "exitCommand";
            this.exitCommand.Executed += new System.EventHandler(this.exitCommand_Executed);
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.OfficeMobile2014;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(163)))), ((int)(((byte)(26))))));
            // 
            // configureTimer
            // 
            this.configureTimer.Enabled = true;
            this.configureTimer.Interval = 1000;
            this.configureTimer.Tick += new System.EventHandler(this.configureTimer_Tick);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.ribbonBar4);
            this.panelEx1.Controls.Add(this.ribbonBar3);
            this.panelEx1.Controls.Add(this.ribbonBar2);
            this.panelEx1.Controls.Add(this.ribbonBar1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(788, 79);
            // 
            // 
            // 
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // ribbonBar4
            // 
            this.ribbonBar4.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar4.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.ContainerControlProcessDialogKey = true;
            this.ribbonBar4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.RibbonHelpButton});
            this.ribbonBar4.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar4.Location = new System.Drawing.Point(663, 0);
            this.ribbonBar4.Name = "ribbonBar4";
            this.ribbonBar4.Size = new System.Drawing.Size(125, 79);
            this.ribbonBar4.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar4.TabIndex = 3;
            // 
            // 
            // 
            this.ribbonBar4.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar4.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.TitleVisible = false;
            // 
            // RibbonHelpButton
            // 
            this.RibbonHelpButton.Command = this.HelpCommand;
            this.RibbonHelpButton.Image = ((System.Drawing.Image)(resources.GetObject("RibbonHelpButton.Image")));
            this.RibbonHelpButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.RibbonHelpButton.KeyTips = "F1";
            this.RibbonHelpButton.Name = "RibbonHelpButton";
            this.RibbonHelpButton.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
            this.RibbonHelpButton.SubItemsExpandWidth = 14;
            this.RibbonHelpButton.Text = "Help";
            // 
            // HelpCommand
            // 
            this.HelpCommand.Name = "HelpCommand";
            this.HelpCommand.Executed += new System.EventHandler(this.HelpCommand_Executed);
            // 
            // ribbonBar3
            // 
            this.ribbonBar3.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar3.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.ContainerControlProcessDialogKey = true;
            this.ribbonBar3.Dock = System.Windows.Forms.DockStyle.Left;
            this.ribbonBar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem12,
            this.collateReadings});
            this.ribbonBar3.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar3.Location = new System.Drawing.Point(530, 0);
            this.ribbonBar3.Name = "ribbonBar3";
            this.ribbonBar3.Size = new System.Drawing.Size(133, 79);
            this.ribbonBar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar3.TabIndex = 2;
            this.ribbonBar3.Text = "Saved Data";
            // 
            // 
            // 
            this.ribbonBar3.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar3.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.TitleVisible = false;
            // 
            // buttonItem12
            // 
            this.buttonItem12.Command = this.OpenCommand;
            this.buttonItem12.CommandParameter = "SavedData";
            this.buttonItem12.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem12.Image")));
            this.buttonItem12.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem12.KeyTips = "CTRL+SHIFT+O";
            this.buttonItem12.Name = "buttonItem12";
            this.buttonItem12.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlShiftO);
            this.buttonItem12.SubItemsExpandWidth = 14;
            this.buttonItem12.Text = "Open/Edit/Print Saved Data";
            // 
            // collateReadings
            // 
            this.collateReadings.Command = this.exportCommand;
            this.collateReadings.Image = ((System.Drawing.Image)(resources.GetObject("collateReadings.Image")));
            this.collateReadings.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.collateReadings.Name = "collateReadings";
            this.collateReadings.SubItemsExpandWidth = 14;
            this.collateReadings.Text = "Export Data";
            // 
            // exportCommand
            // 
            this.exportCommand.Name = "exportCommand";
            this.exportCommand.Executed += new System.EventHandler(this.exportCommand_Executed);
            // 
            // ribbonBar2
            // 
            this.ribbonBar2.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar2.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.ContainerControlProcessDialogKey = true;
            this.ribbonBar2.Dock = System.Windows.Forms.DockStyle.Left;
            this.ribbonBar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem2,
            this.configureDevice});
            this.ribbonBar2.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar2.Location = new System.Drawing.Point(409, 0);
            this.ribbonBar2.Name = "ribbonBar2";
            this.ribbonBar2.Size = new System.Drawing.Size(121, 79);
            this.ribbonBar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar2.TabIndex = 1;
            this.ribbonBar2.Text = "Configuration";
            // 
            // 
            // 
            this.ribbonBar2.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar2.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.TitleVisible = false;
            // 
            // buttonItem2
            // 
            this.buttonItem2.Command = this.settingsCommand;
            this.buttonItem2.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem2.Image")));
            this.buttonItem2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.SubItemsExpandWidth = 14;
            this.buttonItem2.Text = "Settings";
            // 
            // settingsCommand
            // 
            this.settingsCommand.Name = "settingsCommand";
            this.settingsCommand.Executed += new System.EventHandler(this.settingsCommand_Executed);
            // 
            // configureDevice
            // 
            this.configureDevice.Command = this.ConfigureCyraNia;
            this.configureDevice.Enabled = false;
            this.configureDevice.Image = ((System.Drawing.Image)(resources.GetObject("configureDevice.Image")));
            this.configureDevice.ImageFixedSize = new System.Drawing.Size(32, 32);
            this.configureDevice.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.configureDevice.Name = "configureDevice";
            this.configureDevice.SubItemsExpandWidth = 14;
            this.configureDevice.Text = "Configure CyraNia";
            // 
            // ConfigureCyraNia
            // 
            this.ConfigureCyraNia.Enabled = false;
            this.ConfigureCyraNia.Name = "ConfigureCyraNia";
            this.ConfigureCyraNia.Executed += new System.EventHandler(this.ConfigureCyraNia_Executed);
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBar1.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.ContainerControlProcessDialogKey = true;
            this.ribbonBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.NewChecklistButton,
            this.OpenChecklist,
            this.buttonItem1,
            this.buttonItem3,
            this.buttonItem4,
            this.buttonItem5,
            this.buttonItem6});
            this.ribbonBar1.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.ribbonBar1.Location = new System.Drawing.Point(0, 0);
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Size = new System.Drawing.Size(409, 79);
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar1.TabIndex = 0;
            this.ribbonBar1.Text = "Checklist";
            // 
            // 
            // 
            this.ribbonBar1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBar1.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.TitleVisible = false;
            // 
            // NewChecklistButton
            // 
            this.NewChecklistButton.Command = this.NewCommand;
            this.NewChecklistButton.Image = ((System.Drawing.Image)(resources.GetObject("NewChecklistButton.Image")));
            this.NewChecklistButton.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.NewChecklistButton.KeyTips = "CTRL+N";
            this.NewChecklistButton.Name = "NewChecklistButton";
            this.NewChecklistButton.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlN);
            this.NewChecklistButton.SubItemsExpandWidth = 14;
            this.NewChecklistButton.Text = "New Checklist";
            // 
            // OpenChecklist
            // 
            this.OpenChecklist.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.OpenChecklist.Command = this.OpenCommand;
            this.OpenChecklist.CommandParameter = "Checklist";
            this.OpenChecklist.Image = ((System.Drawing.Image)(resources.GetObject("OpenChecklist.Image")));
            this.OpenChecklist.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.OpenChecklist.KeyTips = "CTRL+O";
            this.OpenChecklist.Name = "OpenChecklist";
            this.OpenChecklist.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlO);
            this.OpenChecklist.SubItemsExpandWidth = 14;
            this.OpenChecklist.Text = "Open Checklist";
            // 
            // buttonItem1
            // 
            this.buttonItem1.Command = this.ImportFromSafT;
            this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
            this.buttonItem1.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem1.KeyTips = "CTRL+I";
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlI);
            this.buttonItem1.SubItemsExpandWidth = 14;
            this.buttonItem1.Text = "Import Checklist from CyraNia";
            // 
            // ImportFromSafT
            // 
            this.ImportFromSafT.Enabled = false;
            this.ImportFromSafT.Name = "ImportFromSafT";
            this.ImportFromSafT.Executed += new System.EventHandler(this.ImportFromSafT_Executed);
            // 
            // buttonItem3
            // 
            this.buttonItem3.Command = this.SaveCommand;
            this.buttonItem3.Enabled = false;
            this.buttonItem3.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem3.Image")));
            this.buttonItem3.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem3.KeyTips = "CTRL+S";
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlS);
            this.buttonItem3.SubItemsExpandWidth = 14;
            this.buttonItem3.Text = "Save Checklist";
            // 
            // buttonItem4
            // 
            this.buttonItem4.Command = this.SaveAsCommand;
            this.buttonItem4.Enabled = false;
            this.buttonItem4.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem4.Image")));
            this.buttonItem4.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.SubItemsExpandWidth = 14;
            this.buttonItem4.Text = "Save Checklist As";
            // 
            // buttonItem5
            // 
            this.buttonItem5.Command = this.SendCheckListCommand;
            this.buttonItem5.Enabled = false;
            this.buttonItem5.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem5.Image")));
            this.buttonItem5.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem5.Name = "buttonItem5";
            this.buttonItem5.SubItemsExpandWidth = 14;
            this.buttonItem5.Text = "Send Checklist to CyraNia";
            // 
            // buttonItem6
            // 
            this.buttonItem6.Command = this.SetDefaultCommand;
            this.buttonItem6.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem6.Name = "buttonItem6";
            this.buttonItem6.SubItemsExpandWidth = 14;
            this.buttonItem6.Text = "Set as Default Checklist";
            // 
            // bar1
            // 
            this.bar1.AccessibleDescription = "DotNetBar Bar (bar1)";
            this.bar1.AccessibleName = "DotNetBar Bar";
            this.bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.bar1.AntiAlias = true;
            this.bar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bar1.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
            this.bar1.Location = new System.Drawing.Point(0, 79);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(788, 566);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.bar1.TabIndex = 4;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            this.bar1.DockTabChange += new DevComponents.DotNetBar.DotNetBarManager.DockTabChangeEventHandler(this.bar1_DockTabChange_1);
            this.bar1.DockTabClosing += new DevComponents.DotNetBar.DockTabClosingEventHandler(this.TabClosing);
            // 
            // CyraNiaNonRibbon
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(788, 645);
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.panelEx1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "CyraNiaNonRibbon";
            this.Text = "AlriVia CyraNia";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CyraNiaNonRibbon_FormClosing);
            this.Load += new System.EventHandler(this.CyraNiaNonRibbon_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.CyraNiaNonRibbon_DragDrop);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.CyraNiaNonRibbon_DragOver);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
