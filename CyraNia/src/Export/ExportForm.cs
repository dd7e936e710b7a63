/*
 * Runs a six-page export wizard that collects readings from saved PDF reports in a chosen folder
 * and writes a filtered, sorted selection of them to an Excel workbook. The progress page searches
 * the folder tree for PDFs, imports each one through ImportFromPDF, and turns every saved item
 * into a ReadInRow held in listOfRows. The filter page fills its drop-downs from listOfRows when
 * they open and records the ticked values in the filters_ fields. FilterRowsBy applies those
 * fields both for the live reading count and for the export. The sort and units pages set sortBy
 * and the Celsius choice, and Finish sorts listOfRows in place, filters it once more and saves the
 * sheet through GemBox.Spreadsheet. Each page reads state that the earlier pages left behind, so
 * the pages depend on being visited in order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TORLANOR.CyraNia.Packets;
using CyraNia.Synchronisation;
using MessageBox = System.Windows.Forms.MessageBox;
using Process = System.Diagnostics.Process;

namespace CyraNia.Export
{
    public class ExportForm : Office2007Form, ISupportImportFromPDF
    {
        #region Enums
        /// <summary>
        /// Choices from the sort page. None is turned into date when the export starts, so the No
        /// Sort button still gives rows in date order.
        /// </summary>
        private enum SortOrder
        {
            None,
            Location,
            Items,
            Users,
            Checklist,
            date,
        }
        #endregion

        #region Public members

        public string FileNote {
            get { return fileNote; }
            set { fileNote = value; }
        }
        public SAFTconfigPacket Configuration {
            get { return configuration; }
            set { configuration = value; }
        }
        public DateTime Captured { get; set; }
        public byte[] RecvImageBuffer {
            get { return headerImage; }
            set { headerImage = value; }
        }
        public SAFTHeaderInfo HeaderInfo {
            get { return headerInfo; }
            set { headerInfo = value; }
        } 
        #endregion

        #region Member variables
        /// <summary>
        /// The five lists are replaced with empty ones each time the progress page runs. Of them,
        /// this form adds entries only to listOfRows, while three of the others can also be reached
        /// through ISupportImportFromPDF.
        /// </summary>
        private List<string> listOfChecklists = new List<string>();
        private List<IChecklistItem> listOfItems = new List<IChecklistItem>();
        private List<string> listOfLocations = new List<string>();
        /// <summary>
        /// Holds one entry per saved item of every readable report. The filter page, the drop-downs
        /// and the export all read it. The export sorts it in place, so after Finish its order
        /// follows the chosen sort.
        /// </summary>
        private List<ReadInRow> listOfRows = new List<ReadInRow>();
        private List<string> listOfUsers = new List<string>();
        private SAFTconfigPacket configuration;
        private string fileNote;
        private byte[] headerImage;
        private SAFTHeaderInfo headerInfo;
        private int noFiles;
        /// <summary>
        /// Set by RadioButtons_CheckedChanged. It starts at None, which matches the No Sort button
        /// that the designer leaves checked.
        /// </summary>
        private ExportForm.SortOrder sortBy;

        /// <summary>
        /// The same ReadInStats instance is passed to every ImportFromPDF.Import call and is not
        /// recreated between folder reads. Its Earliest and Latest back the interface's earliest
        /// and latest properties.
        /// </summary>
        private readonly ReadInStats ris = new ReadInStats();
        /// <summary>
        /// Each filters_ list holds the values that were ticked when its drop-down last closed. An
        /// empty list means that criterion is not applied, even when its checkbox is ticked. In
        /// that state ValidateNextButtonBasedOnSelections keeps Next disabled instead.
        /// </summary>
        private readonly List<ExportForm.ChecklistItem> filters_Items = new List<ExportForm.ChecklistItem>();
        private readonly List<string> filters_Checklist = new List<string>();
        private readonly List<string> filters_User = new List<string>();
        private readonly List<string> filters_Location = new List<string>();
        /// <summary>
        /// Stays null until the calendar panel has been closed once after the filter page is shown.
        /// While it is null, the date criterion lets every row through, even with Dates between
        /// ticked.
        /// </summary>
        private SelectionRange filters_Date;
        /// <summary>
        /// Mirrors exceptionFilter.Checked. FilterRowsBy reads this field, not the checkbox.
        /// </summary>
        private bool filters_Failed; 
        #endregion

        #region Designer controls
        private IContainer components;
        private Wizard wizard1;
        private WizardPage ChooseDirectoryPage;
        private Button ChooseDirectory;
        private TextBox directory;
        private Label label1;
        private WizardPage ProgressPage;
        private ProgressBar gatheringInfoProgress;
        private WizardPage wizardPage1;
        private Label label2;
        private CheckComboBoxTest.CheckedComboBox locationsCombo;
        private CheckBox locationFilter;
        private CheckComboBoxTest.CheckedComboBox itemsCombo;
        private CheckBox itemFilter;
        private CheckBox userFilter;
        private CheckComboBoxTest.CheckedComboBox usersCombo;
        private CheckComboBoxTest.CheckedComboBox checklistsCombo;
        private CheckBox checklistFilter;
        private CheckBox dateFilter;
        private WizardPage saveOutputPage;
        private Button ChooseSaveFile;
        private Label label4;
        private TextBox exportFilename;
        private WizardPage sortOrderPage;
        private DotNetBarManager dotNetBarManager1;
        private DockSite dockSite4;
        private DockSite dockSite1;
        private DockSite dockSite2;
        private DockSite dockSite3;
        private DockSite dockSite5;
        private DockSite dockSite6;
        private DockSite dockSite7;
        private DockSite dockSite8;
        private RadioButton locationRadio;
        private RadioButton itemsRadio;
        private RadioButton usersRadio;
        private RadioButton checklistRadio;
        private RadioButton dateRadio;
        private RadioButton radioButton1;
        private CheckBox exceptionFilter;
        private WizardPage chooseOutputUnits;
        private Label label5;
        private RadioButton outputInF;
        private RadioButton outputInC;
        private Label NumberOfRowsInFilter;
        private LinkLabel linkLabel1;
        private Panel panel1;
        private Button ClosePanel;
        private MonthCalendar monthCalendar1;
        #endregion

        #region ISupportImportFromPDF impementation.
        List<ExportForm.ReadInRow> ISupportImportFromPDF.listOfRows {
            get { return listOfRows; }
            set { listOfRows = value; }
        }

        List<string> ISupportImportFromPDF.listOfUsers {
            get { return listOfUsers; }
            set { listOfUsers = value; }
        }

        List<string> ISupportImportFromPDF.listOfLocations {
            get { return listOfLocations; }
            set { listOfLocations = value; }
        }

        List<string> ISupportImportFromPDF.listOfChecklists {
            get { return listOfChecklists; }
            set { listOfChecklists = value; }
        }

        List<SAFTitemList.Item> ISupportImportFromPDF.listOfItems {
            get { return null; }
            set { }
        } 

        /// <summary>
        /// Both date bounds are stored on ris, so setting them through the interface changes the
        /// shared stats object that every import receives.
        /// </summary>
        DateTime ISupportImportFromPDF.latest {
            get { return ris.Latest; }
            set { ris.Latest = value; }
        }

        DateTime ISupportImportFromPDF.earliest {
            get { return ris.Earliest; }
            set { ris.Earliest = value; }
        } 
        #endregion

        public ExportForm() {
            InitializeComponent();
        }

        #region Form event handlers.
        /// <summary>
        /// The titles set here replace the designer text at load. Assigning directory.Text raises
        /// DirectoryTextChanged, so Next starts enabled only if the saved folder still exists.
        /// </summary>
        private void ExportFormLoad(object sender, EventArgs e) {
            Text = @"Export Data";
            ChooseDirectoryPage.PageTitle = @"Choose folder to export readings to Excel";
            wizardPage1.PageTitle = @"Choose Filter";
            wizardPage1.PageDescription =
                @"Combine multiple reports for export to Excel. Select the appropriate filter(s) to apply to the saved reports.";

            directory.Text = Settings.SaveDirectory;
        }

        /// <summary>
        /// Cancel closes the form at once, from whichever page is showing.
        /// </summary>
        private void wizard1_CancelButtonClick(object sender, CancelEventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }
        #endregion

        private void ChooseDirectoryClick(object sender, EventArgs e) {
            using (var chooseDialog = new FolderBrowserDialog()) {
                chooseDialog.Description = Properties.Resources.Choose_the_folder_for_export;
                chooseDialog.RootFolder = Environment.SpecialFolder.Desktop;
                chooseDialog.ShowNewFolderButton = true;

                // A cancelled dialog leaves the folder that was typed or picked earlier in place.
                if (chooseDialog.ShowDialog() == DialogResult.OK) {
                    directory.Text = chooseDialog.SelectedPath;
                    ChooseDirectoryPage.NextButtonEnabled = Directory.Exists(chooseDialog.SelectedPath)
                                                                ? eWizardButtonState.True
                                                                : eWizardButtonState.False;
                }
            }
        }

        /// <summary>
        /// Runs when the progress page appears. It reads every PDF under the folder, turns each
        /// saved item into a ReadInRow, and then moves on to the filter page. The progress page has
        /// no Next button, so this method is the only way forward.
        /// </summary>
        private void ProgressPageAfterPageDisplayed(object sender, WizardPageChangeEventArgs e) {
            // An unreadable root gives an empty array here. The loop then does nothing, the bar
            // has a maximum of zero, and the filter page opens with no readings.
            string[] files = SafeGetFiles(directory.Text, "*.pdf");
            // Invoke runs the progress-bar update on the page's thread and waits for it to finish
            // before the import goes on.
            ProgressPage.Invoke(new Action(() => {
                gatheringInfoProgress.Maximum = files.Length;
                gatheringInfoProgress.Value = 0;
            }));
            // Fresh lists mean that a second pass, reached by going back to the folder page,
            // starts from nothing instead of adding to the previous folder's rows.
            listOfRows = new List<ReadInRow>();
            listOfUsers = new List<string>();
            listOfLocations = new List<string>();
            listOfChecklists = new List<string>();
            listOfItems = new List<IChecklistItem>();
            noFiles = files.Count();

            var readFiles = new List<RetrievedCyraNiaInformation>();
            var unreadFiles = new List<string>();

            foreach (string f in files) {
                try {
                    var info = new RetrievedCyraNiaInformation();
                    // Position One is set up before the import because ReadInRow reads the
                    // checklist name, location and file note from position One.
                    info.CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist>(1);
                    info.CheckLists[ChecklistPosition.One] = new RetrievedCyraNiaChecklist(1, true);

                    // Import fills info from the PDF and updates the shared ris. Any exception it
                    // throws is caught below.
                    ImportFromPDF.Import(f, info, ris);

                    foreach (var pair in info.CheckLists) {
                    }

                    // A file whose import throws never reaches readFiles, so none of its partly
                    // read data is exported.
                    readFiles.Add(info);
                }
                catch (Exception) {
                    // Any exception, of any type, only records the path, and the loop goes on with
                    // the next file.
                    unreadFiles.Add(f);
                }

                // The bar advances once per file, whether the file was read or not, so it ends at
                // its maximum.
                ProgressPage.Invoke(new Action(() => { gatheringInfoProgress.Value += 1; }));
            }

            // The warning lists every failed path, one per line, before any rows are built. The
            // export then carries on with the files that could be read.
            if (unreadFiles.Count > 0) {
                MessageBox.Show(@"These reports could not be read, so their readings are left out of the export:" + Environment.NewLine +
                                String.Join(Environment.NewLine, unreadFiles), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            foreach (var info in readFiles) {
                if (info != null) {
                    // Each entry in a report's MapOfSavedItems gives one ReadInRow, and the
                    // report-wide fields are copied into it from info.
                    foreach (var r in info.MapOfSavedItems) {
                        listOfRows.Add(new ReadInRow(r, info));
                    }
                }
            }

            wizard1.NavigateNext();
        }

        /// <summary>
        /// The top folder is searched alone, and then each subfolder is searched recursively on its
        /// own. A subfolder that cannot be read is skipped, while a search from the root with
        /// AllDirectories would fail as a whole. If the root itself fails, the result is an empty
        /// array.
        /// </summary>
        private string[] SafeGetFiles(string path, string searchCriteria) {
            var retval = new List<string>();
            try {
                retval.AddRange(Directory.GetFiles(path,
                                                   searchCriteria,
                                                   SearchOption.TopDirectoryOnly));

                // GetDirectories returns only the immediate subfolders, and each of them is then
                // searched to full depth in the inner try.
                string[] subdirs = Directory.GetDirectories(path);

                foreach (string d in subdirs) {
                    // The catch covers the whole recursive search of d. An exception anywhere
                    // beneath d therefore drops every file under d, not just the branch that could
                    // not be read.
                    try {
                        retval.AddRange(Directory.GetFiles(d,
                                                           searchCriteria,
                                                           SearchOption.AllDirectories));
                    }
                    catch (Exception) {
                    }
                }
            }
            catch {
                return new string[] {};
            }
            return retval.ToArray();
        }

        #region Filter Page functions

        /// <summary>
        /// Clears every filter each time the page is shown. The calendar bounds are then set from
        /// the earliest and latest reading.
        /// </summary>
        private void WizardPage1AfterPageDisplayed(object sender, WizardPageChangeEventArgs e) {
            // The filter lists are cleared before the controls are reset. The CheckedChanged
            // handlers fired below then already see empty filters when they recount.
            filters_Items.Clear();
            filters_Checklist.Clear();
            filters_User.Clear();
            filters_Location.Clear();
            // filters_Failed is also reset here directly, because exceptionFilter raises no
            // CheckedChanged if it was already unchecked.
            filters_Failed = false;
            filters_Date = null;
            // The page is reset with the filters, so that what it shows is what the export applies.
            foreach (CheckBox filter in new[] { dateFilter, checklistFilter, userFilter, itemFilter, locationFilter, exceptionFilter }) {
                filter.Checked = false;
            }
            foreach (CheckComboBoxTest.CheckedComboBox combo in new[] { checklistsCombo, usersCombo, itemsCombo, locationsCombo }) {
                // Emptying Items also drops their ticked state, so CheckedItems is zero for each
                // combo until it is opened and ticked again.
                combo.Items.Clear();
                combo.Text = string.Empty;
            }

            DateTime latest = DateTime.MinValue;
            DateTime earliest = DateTime.MaxValue;
            // One pass over every row finds the earliest and latest reading times.
            foreach (ReadInRow row in listOfRows) {
                if (row.TakenAt < earliest && row.TakenAt >= DateTimePicker.MinimumDateTime) {
                    earliest = row.TakenAt;
                }
                if (row.TakenAt > latest) {
                    latest = row.TakenAt;
                }
            }

            // With no rows, the sentinels stay at year 9999 and year 1, and the calendar is left
            // unchanged. A reading before the calendar's first day (1753), such as one without a
            // time, which reads as year 1, is left out of the earliest, as the calendar refuses
            // it. The bounds of a folder read earlier are widened first, as a MinDate after the
            // old MaxDate would throw.
            if (earliest.Date.Year != 9999 && latest.Date.Year != 1) {
                monthCalendar1.MaxDate = DateTimePicker.MaximumDateTime;
                monthCalendar1.MinDate = earliest.Date;
                monthCalendar1.MaxDate = latest.Date;
                // Selecting the whole span means that the first opening of the calendar shows
                // every day with readings already chosen.
                monthCalendar1.SelectionRange = new SelectionRange(monthCalendar1.MinDate, monthCalendar1.MaxDate);
            }
            // Both calls come after the calendar update, so the label and the count reflect the
            // new bounds.
            UpdateLinkLabelText();
            ValidateNextButtonBasedOnSelections();
        }

        /// <summary>
        /// The label shows the calendar's selection. After ClosePanel_Click that selection equals
        /// filters_Date, and before it, when there were rows, it is the full reading span set when
        /// the page was shown.
        /// </summary>
        private void UpdateLinkLabelText() {
            if (monthCalendar1.SelectionRange != null) {
                linkLabel1.Text = monthCalendar1.SelectionRange.Start.Date.ToLongDateString() + @" - " +
                                  monthCalendar1.SelectionRange.End.Date.ToLongDateString();
            }
            else {
                linkLabel1.Text = monthCalendar1.MinDate.Date.ToLongDateString() + @" - " +
                                  monthCalendar1.MaxDate.Date.ToLongDateString();
            }
        }

        /// <summary>
        /// DelayApplied is always false here, so two rows give equal items exactly when their name
        /// and both limits match.
        /// </summary>
        private ChecklistItem MakeChecklistItem(ReadInRow row) {
            return new ChecklistItem {
                                         Name = row.Item,
                                         HighLimit = row.HighLimit,
                                         LowLimit = row.LowLimit,
                                         DelayApplied = false
                                     };
        }

        /// <summary>
        /// Ticking Dates between only enables the link. No date range applies until the calendar
        /// panel has been opened and closed.
        /// </summary>
        private void DateFilterCheckedChanged(object sender, EventArgs e) {
            linkLabel1.Enabled = dateFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        private void ChecklistFilterCheckedChanged(object sender, EventArgs e) {
            // Unticking disables the drop-down but keeps filters_Checklist. FilterRowsBy skips it
            // while the box is clear, and ticking the box again brings back the same choice.
            checklistsCombo.Enabled = checklistFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        private void UserFilterCheckedChanged(object sender, EventArgs e) {
            usersCombo.Enabled = userFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        private void ItemFilterCheckedChanged(object sender, EventArgs e) {
            // Item choices are stored as ChecklistItem objects, so re-enabling keeps the exact
            // name and limit pairs that were picked before.
            itemsCombo.Enabled = itemFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        private void LocationFilterCheckedChanged(object sender, EventArgs e) {
            locationsCombo.Enabled = locationFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        /// <summary>
        /// Updates the count of matching readings. Next is disabled while any enabled drop-down has
        /// nothing checked.
        /// </summary>
        private void ValidateNextButtonBasedOnSelections() {
            // All six criteria are passed, which is the same call the export makes, so the count
            // shown equals the number of rows Finish writes.
            List<ReadInRow> filteredRows = FilterRowsBy(true, true, true, true, true, true);
            // For example, 40 rows with 12 passing the filters give "Selected 12 out of 40
            // readings".
            NumberOfRowsInFilter.Text = @"Selected " + filteredRows.Count() + @" out of " + listOfRows.Count + @" readings";

            bool valid = true;
            // Validity reads the combos' CheckedItems, not the filters_ lists. The date and failed
            // filters are not checked in this method.
            if (checklistsCombo.Enabled && checklistsCombo.CheckedItems.Count == 0) {
                valid = false;
            }
            if (usersCombo.Enabled && usersCombo.CheckedItems.Count == 0) {
                valid = false;
            }
            if (itemsCombo.Enabled && itemsCombo.CheckedItems.Count == 0) {
                valid = false;
            }
            if (locationsCombo.Enabled && locationsCombo.CheckedItems.Count == 0) {
                valid = false;
            }

            wizardPage1.NextButtonEnabled = valid ? eWizardButtonState.True : eWizardButtonState.False;
        }

        /// <summary>
        /// Each flag opts a criterion in. The criterion then applies only when its checkbox is
        /// ticked and its stored filter is non-empty, or non-null for dates. Passing false for one
        /// criterion, as the drop-downs do, ignores it while the rest still apply. Rows come back
        /// in listOfRows order.
        /// </summary>
        private List<ReadInRow> FilterRowsBy(bool checklists, bool items, bool users, bool dates, bool locations, bool failed) {
            DateTime endDateTime = DateTime.Now;
            if (filters_Date != null) {
                // Widens the chosen end day to its last second, so the whole day is included. For
                // example, an End of 5 Mar gives 5 Mar 23:59:59. The start is compared against
                // midnight of the start day. The value stays at Now only when no date range is
                // set, and in that case it is never used.
                endDateTime = filters_Date.End.Date.AddDays(1).AddSeconds(-1);
            }

            var retval = new List<ReadInRow>();

            foreach (ReadInRow item in listOfRows) {
                // Checklist, user and location matches trim both sides and compare ordinally. Case
                // must therefore match, but surrounding spaces do not matter.
                if (checklists && checklistFilter.Checked && filters_Checklist.Count > 0) {
                    bool found = false;
                    foreach (string checklist in filters_Checklist) {
                        if (String.Compare(checklist.Trim(), item.CheckList.Trim(), StringComparison.Ordinal) == 0) {
                            found = true;
                        }
                    }
                    if (!found) continue;
                }

                if (items && itemFilter.Checked && filters_Items.Count > 0) {
                    bool found = false;
                    foreach (ChecklistItem x in filters_Items) {
                        // Item matches compare both limits first and then the name exactly,
                        // without trimming. DelayApplied is not compared here.
                        if (x.HighLimit != item.HighLimit) continue;
                        if (x.LowLimit != item.LowLimit) continue;
                        if (String.Compare(x.Name, item.Item, StringComparison.Ordinal) != 0) continue;
                        found = true;
                        break;
                    }
                    if (!found) continue;
                }

                if (users && userFilter.Checked && filters_User.Count > 0) {
                    bool found = false;
                    foreach (string user in filters_User) {
                        if (String.Compare(user.Trim(), item.User.Trim(), StringComparison.Ordinal) == 0) {
                            found = true;
                        }
                    }
                    if (!found) continue;
                }

                if (dates && dateFilter.Checked && filters_Date != null) {
                    if (item.TakenAt < filters_Date.Start.Date || item.TakenAt > endDateTime) continue;
                }

                if (locations && locationFilter.Checked && filters_Location.Count > 0) {
                    bool found = false;
                    foreach (string location in filters_Location) {
                        if (String.Compare(location.Trim(), item.Location.Trim(), StringComparison.Ordinal) == 0) {
                            found = true;
                        }
                    }
                    if (!found) continue;
                }

                // A yes/no item counts as failed only on No. A numeric reading passes only when it
                // is strictly between the limits, so a reading equal to a limit counts as failed.
                // For example, with low 0, high 5 and a reading of 5.0, the row is kept. This
                // matches the Pass/Fail column in the export.
                if (failed && filters_Failed) {
                    if (item.HighLimit.IsYesNo) {
                        if (!item.Reading.isNo) continue;
                    }
                    else {
                        if (item.Reading.ToDecimal() > item.LowLimit.ToDecimal() &&
                            item.Reading.ToDecimal() < item.HighLimit.ToDecimal()) continue;
                    }
                }

                retval.Add(item);
            }

            return retval;
        }

        private void checklistsCombo_DropDown(object sender, EventArgs e) {
            checklistsCombo.Items.Clear();

            // Each drop-down is filled from rows matched by every filter except its own. It
            // therefore lists only values that can still match, and it re-checks values already in
            // its filter list.
            foreach (ReadInRow item in FilterRowsBy(false, true, true, true, true, true)) {
                // Values are trimmed before duplicates are removed, so entries that differ only in
                // surrounding spaces appear once.
                string value = item.CheckList.Trim();
                if (!checklistsCombo.Items.Contains(value)) {
                    checklistsCombo.Items.Add(value, filters_Checklist.Contains(value));
                }
            }
        }

        /// <summary>
        /// Rebuilds the filter from exactly what is ticked when the list closes. Closing with
        /// nothing ticked empties the filter, and Next is then disabled.
        /// </summary>
        private void checklistsCombo_DropDownClosed(object sender, EventArgs e) {
            filters_Checklist.Clear();
            foreach (object item in checklistsCombo.CheckedItems) {
                filters_Checklist.Add(item.ToString());
            }
            ValidateNextButtonBasedOnSelections();
        }

        private void locationsCombo_DropDown(object sender, EventArgs e) {
            locationsCombo.Items.Clear();

            // Applies every criterion except location, so the locations already ticked stay
            // visible in the list.
            foreach (ReadInRow item in FilterRowsBy(true, true, true, true, false, true)) {
                string value = item.Location.Trim();
                if (!locationsCombo.Items.Contains(value)) {
                    locationsCombo.Items.Add(value, filters_Location.Contains(value));
                }
            }
        }

        private void locationsCombo_DropDownClosed(object sender, EventArgs e) {
            filters_Location.Clear();
            foreach (object item in locationsCombo.CheckedItems) {
                filters_Location.Add(item.ToString());
            }
            ValidateNextButtonBasedOnSelections();
        }

        private void usersCombo_DropDown(object sender, EventArgs e) {
            usersCombo.Items.Clear();

            foreach (ReadInRow item in FilterRowsBy(true, true, false, true, true, true)) {
                string value = item.User.Trim();
                if (!usersCombo.Items.Contains(value)) {
                    usersCombo.Items.Add(value, filters_User.Contains(value));
                }
            }
        }

        private void usersCombo_DropDownClosed(object sender, EventArgs e) {
            filters_User.Clear();
            foreach (object item in usersCombo.CheckedItems) {
                filters_User.Add(item.ToString());
            }
            ValidateNextButtonBasedOnSelections();
        }

        private void itemsCombo_DropDown(object sender, EventArgs e) {
            itemsCombo.Items.Clear();

            // Applies every criterion except items. Each distinct pair of name and limits becomes
            // one ChecklistItem.
            foreach (ReadInRow item in FilterRowsBy(true, false, true, true, true, true)) {
                var value = MakeChecklistItem(item);
                // Contains uses ChecklistItem.Equals, so the same name with different limits shows
                // as separate entries, each with its own range text.
                if (!itemsCombo.Items.Contains(value)) {
                    itemsCombo.Items.Add(value, filters_Items.Contains(value));
                }
            }
        }

        /// <summary>
        /// Stores the checked entries as ChecklistItem objects, so FilterRowsBy can match on both
        /// the name and the limits.
        /// </summary>
        private void itemsCombo_DropDownClosed(object sender, EventArgs e) {
            filters_Items.Clear();
            // The cast holds because itemsCombo_DropDown adds only ChecklistItem objects.
            foreach (ChecklistItem item in itemsCombo.CheckedItems) {
                filters_Items.Add(item);
            }
            ValidateNextButtonBasedOnSelections();
        }

        private void exceptionFilter_CheckedChanged(object sender, EventArgs e) {
            filters_Failed = exceptionFilter.Checked;
            ValidateNextButtonBasedOnSelections();
        }

        /// <summary>
        /// Next is disabled while the calendar panel is open. ClosePanel_Click stores the chosen
        /// range and re-validates.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            if (filters_Date != null) {
                // Reopening restores the range stored at the last close and replaces whatever the
                // calendar showed since then.
                monthCalendar1.SelectionRange = filters_Date;
            }
            // The panel covers the filter controls, and BringToFront puts it above every other
            // control on the page.
            panel1.Visible = true;
            panel1.BringToFront();
            wizardPage1.NextButtonEnabled = eWizardButtonState.False;
        }

        private void ClosePanel_Click(object sender, EventArgs e) {
            panel1.Visible = false;
            filters_Date = monthCalendar1.SelectionRange;
            // Only this handler sets filters_Date to a range, while the filter page resets it to
            // null each time it is shown.
            UpdateLinkLabelText();
            ValidateNextButtonBasedOnSelections();
        }

        private void wizardPage1_BackButtonClick(object sender, CancelEventArgs e) {
            // Hiding the panel on Back means the filter page always comes back with its controls
            // uncovered.
            panel1.Visible = false;
        }

        #endregion

        private void ChooseSaveFileClick(object sender, EventArgs e) {
            using (var saveFile = new SaveFileDialog()) {
                // The extension and filter strings come from resources. Setting
                // exportFilename.Text below raises ExportFilenameTextChanged, which enables Finish
                // for the picked path.
                saveFile.DefaultExt = Properties.Resources.Excel_Extension;
                saveFile.Filter = Properties.Resources.Excel_File_Filter;
                // OverwritePrompt asks before an existing file is replaced, and CheckPathExists
                // makes the dialog refuse a folder that does not exist.
                saveFile.OverwritePrompt = true;
                saveFile.ValidateNames = true;
                saveFile.CheckPathExists = true;

                if (saveFile.ShowDialog() == DialogResult.OK) {
                    exportFilename.Text = saveFile.FileName;
                }
            }
        }

        /// <summary>
        /// GetDirectoryName throws on illegal path characters, and that disables Finish. A bare
        /// file name or empty text gives no folder, and the button state is then left unchanged.
        /// </summary>
        private void ExportFilenameTextChanged(object sender, EventArgs e) {
            try {
                var folder = Path.GetDirectoryName(exportFilename.Text);
                if (!String.IsNullOrEmpty(folder))
                    saveOutputPage.FinishButtonEnabled = Directory.Exists(folder) ? eWizardButtonState.True : eWizardButtonState.False;
            }
            catch {
                saveOutputPage.FinishButtonEnabled =  eWizardButtonState.False;
            }
        }

        private void DirectoryTextChanged(object sender, EventArgs e) {
            // Runs for both typed and picked paths. Next is enabled only while the folder exists,
            // so the progress page starts from a folder that existed when the text last changed.
            ChooseDirectoryPage.NextButtonEnabled = Directory.Exists(directory.Text)
                                                        ? eWizardButtonState.True
                                                        : eWizardButtonState.False;
        }

        private void SaveOutputPageFinishButtonClick(object sender, CancelEventArgs e) {
            // Read once, so the header and every converted value use the same unit.
            bool uic = outputInC.Checked;

            // The workbook holds one sheet, Details, with the header in row 0 and one row per
            // filtered reading from row 1 onward.
            var workbook = new GemBox.Spreadsheet.ExcelFile();

            var sheet = workbook.Worksheets.Add(@"Details");
            // The header uses indices 0 to 12: Taken At, User, Item, High, Low, Reading, then
            // Result at 6, then Note at Notes (7) through Footnote at 7+5. The AutoFit loop
            // below covers exactly these 13 columns.
            sheet.Cells[0, 0].Value = @"Taken At";
            sheet.Cells[0, 1].Value = @"User";
            sheet.Cells[0, 2].Value = @"Item";
            sheet.Cells[0, 3].Value = @"High Limit";
            sheet.Cells[0, 4].Value = @"Low Limit";
            sheet.Cells[0, 5].Value = uic ? @"Reading (°C)" : @"Reading (°F)";
            sheet.Cells[0, 6].Value = @"Result";
            sheet.Cells[0, (int) XLSColumnTypes.Notes].Value = @"Note";
            sheet.Cells[0, (int) XLSColumnTypes.Notes + 1].Value = @"Checklist";
            sheet.Cells[0, (int) XLSColumnTypes.Notes + 2].Value = @"Location";
            sheet.Cells[0, (int) XLSColumnTypes.Notes + 3].Value = @"Synced to PC at";
            sheet.Cells[0, (int) XLSColumnTypes.Notes + 4].Value = @"Device Name";
            sheet.Cells[0, (int) XLSColumnTypes.Notes + 5].Value = @"Footnote";
            int rowIndex = 1;

            // No selection means the export is sorted by date.
            if (sortBy == SortOrder.None)
                sortBy = SortOrder.date;

            // Sorts listOfRows in place before filtering, because FilterRowsBy walks listOfRows in
            // order and so the exported rows come out sorted. List.Sort is not stable, so rows
            // with equal keys may come out in any order.
            listOfRows.Sort((row, inRow) => {
                try {
                    // Text keys compare ordinally and ignore case, and dates compare in time
                    // order. A null string sorts before any non-null one.
                    switch (sortBy) {
                        case SortOrder.Location:
                            return String.Compare(row.Location, inRow.Location, StringComparison.OrdinalIgnoreCase);
                        case SortOrder.Items:
                            return String.Compare(row.Item, inRow.Item, StringComparison.OrdinalIgnoreCase);
                        case SortOrder.Users:
                            return String.Compare(row.User, inRow.User, StringComparison.OrdinalIgnoreCase);
                        case SortOrder.Checklist:
                            return String.Compare(row.CheckList, inRow.CheckList, StringComparison.OrdinalIgnoreCase);
                        case SortOrder.date:
                            return row.TakenAt.CompareTo(inRow.TakenAt);
                        default:
                            return 0;
                    }
                }
                catch (Exception) {
                    return 0;
                }
            });

            const string timeFormat = @"hh:mm:ss";
            string dateTimeFormat = @"dd/mm/yyyy " + timeFormat;
            string md = Thread.CurrentThread.CurrentCulture.DateTimeFormat.MonthDayPattern.ToLowerInvariant();
            // Picks day-first or month-first from the culture's month/day pattern. For example,
            // "MMMM dd" gives month-first and "dd MMMM" gives day-first. In an Excel number
            // format, "mm" after "dd/" or before "/dd" means month, and in "hh:mm:ss" it means
            // minutes.
            if (md.IndexOf("m", StringComparison.Ordinal) < md.IndexOf("d", StringComparison.Ordinal)) {
                dateTimeFormat = @"mm/dd/yyyy " + timeFormat;
            }

            // The same filter call as the on-page count, made after the sort, so rows are written
            // in sort order.
            foreach (ReadInRow row in FilterRowsBy(true, true, true, true, true, true)) {
                // Dates in 2005 or earlier, including DateTime.MinValue from an unparsed
                // timestamp, are written as ERROR. The date format is still applied to the cell.
                if (row.TakenAt.Year > 2005) {
                    sheet.Cells[rowIndex, 0].Value = row.TakenAt;
                }
                else {
                    sheet.Cells[rowIndex, 0].Value = @"ERROR";
                }
                sheet.Cells[rowIndex, 0].Style.NumberFormat = dateTimeFormat;
                sheet.Cells[rowIndex, 1].Value = row.User;
                sheet.Cells[rowIndex, 2].Value = row.Item;
                // Limits and reading are shown to one decimal place. Text written into these
                // cells, such as YES, ERROR or an empty string, is shown as text.
                sheet.Cells[rowIndex, 3].Style.NumberFormat = "####0.0";
                sheet.Cells[rowIndex, 4].Style.NumberFormat = "####0.0";
                sheet.Cells[rowIndex, 5].Style.NumberFormat = "####0.0";

                // Yes/no readings leave both limit cells empty, because their limits hold no
                // numbers.
                if (row.Reading.isYes || row.Reading.isNo) {
                    sheet.Cells[rowIndex, 3].Value = string.Empty;
                    sheet.Cells[rowIndex, 4].Value = string.Empty;
                }
                else {
                    CommonSetValue(sheet.Cells[rowIndex, 3], uic, row.HighLimit);
                    CommonSetValue(sheet.Cells[rowIndex, 4], uic, row.LowLimit);
                }

                // Numeric readings are converted to the chosen unit. Otherwise the cell gets
                // ERROR, YES or NO, and it stays empty if none of those applies.
                if (row.Reading.isReadingValid) {
                    CommonSetValue(sheet.Cells[rowIndex, 5], uic, row.Reading);
                }
                else {
                    if (row.Reading.IsError)
                        sheet.Cells[rowIndex, 5].Value = @"ERROR";
                    if (row.Reading.isYes)
                        sheet.Cells[rowIndex, 5].Value = @"YES";
                    if (row.Reading.isNo)
                        sheet.Cells[rowIndex, 5].Value = @"NO";
                }

                if (row.Reading.isReadingValid) {
                    // Pass needs the reading to lie strictly between the limits. The test uses the
                    // stored values, not the converted ones written to the cells. For example, low
                    // 0 and high 5 give Pass for 4.9 and Fail for 5.0.
                    sheet.Cells[rowIndex, 6].Value =
                        (row.Reading.ToDecimal() > row.LowLimit.ToDecimal()
                         && row.Reading.ToDecimal() < row.HighLimit.ToDecimal())
                            ? @"Pass"
                            : @"Fail";
                }
                else {
                    // Without a numeric reading, an error and NO count as Fail and YES counts as
                    // Pass. If none of them applies, Result stays empty.
                    if (row.Reading.IsError)
                        sheet.Cells[rowIndex, 6].Value = @"Fail";
                    if (row.Reading.isYes)
                        sheet.Cells[rowIndex, 6].Value = @"Pass";
                    if (row.Reading.isNo)
                        sheet.Cells[rowIndex, 6].Value = @"Fail";
                }

                // Rows built from a saved report never set RemedialActionChosen. Their Note
                // already holds the remedial text, so it is written as it stands.
                if (string.IsNullOrEmpty(row.RemedialActionChosen)) {
                    sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes].Value = row.Note;
                }
                else {
                    sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes].Value = row.RemedialActionChosen + @" - " + row.Note;
                }

                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 1].Value = row.CheckList;
                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 2].Value = row.Location;
                // Captured gets the same day and month order as Taken At. It is always written,
                // even when it is an early or minimum date.
                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 3].Value = row.Captured;

                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 3].Style.NumberFormat = dateTimeFormat;
                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 4].Value = row.DeviceName;
                sheet.Cells[rowIndex, (int) XLSColumnTypes.Notes + 5].Value = row.FootNote;

                rowIndex++;
            }
            try {
                for (int i = 0; i < 13; i++)
                    sheet.Columns[i].AutoFit();
                // SaveXls writes the binary .xls format. AutoFit and the save share one try, so a
                // failure in either keeps the wizard open.
                workbook.SaveXls(exportFilename.Text);
            }
            catch (Exception) {
                // Cancelling keeps the wizard on the save page so the user can retry or pick
                // another file. Close() is never reached.
                e.Cancel = true;
                // Only on OS major version 6 or later does this look up which processes hold the
                // file, so the message can name them.
                if (Environment.OSVersion.Version.Major >= 6) {
                    // Only the export path is passed in. An empty answer falls back to the generic
                    // retry message.
                    IList<Process> processesUsingFile =
                        ProcessSAFT.GetProcessesUsingFiles(new List<string> {exportFilename.Text});
                    if (processesUsingFile.Count == 0) {
                        MessageBox.Show(
                            Properties.Resources.ProcessSAFT_Save_CyraNia_encountered_an_error_saving_your_document__please_retry,
                            Properties.Resources.ProcessSAFT_Save_CyraNia_Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }
                    else {
                        var sb = new StringBuilder();
                        sb.Append(
                            @"CyraNia encountered an error saving your document, the operating system reports it is open in ");
                        bool first = true;
                        // Names are joined with commas. Two holders give "open in A, B." followed
                        // by a blank line and a request to close the file in the other programs.
                        foreach (Process proc in processesUsingFile) {
                            if (first) {
                                first = false;
                            }
                            else {
                                sb.Append(@", ");
                            }

                            sb.Append(GetPrettyNameIfPossible(proc));
                        }
                        sb.AppendLine(@".");
                        sb.AppendLine(@"");
                        sb.Append(@"Please close the file in the other program");
                        // The plural "s" is added only when more than one process holds the file.
                        if (processesUsingFile.Count > 1) {
                            sb.Append(@"s");
                        }
                        sb.Append(
                            @" and then retry the operation, or use ""Save As"" to save to a different file");
                        MessageBox.Show(sb.ToString(), Properties.Resources.ProcessSAFT_Save_CyraNia_Error,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else {
                    MessageBox.Show(
                        Properties.Resources.ProcessSAFT_Save_CyraNia_encountered_an_error_saving_your_document__please_retry,
                        Properties.Resources.ProcessSAFT_Save_CyraNia_Error, MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }

                // Returning here skips Close, so the form stays open with the filters and other
                // choices intact.
                return;
            }
            // Close runs only after the sheet has been fitted and saved without an exception.
            Close();
        }

        /// <summary>
        /// Converts to the chosen unit and rounds to one decimal. For example, 41 °F becomes (41 −
        /// 32) / 1.8 = 5.0 °C, and 5 °C becomes 5 × 1.8 + 32 = 41.0 °F. Math.Round on a decimal
        /// rounds halves to even, so 2.25 gives 2.2.
        /// </summary>
        private void CommonSetValue(GemBox.Spreadsheet.ExcelCell excelCell, bool uic, SAFTTemperature value) {
            // Any unit other than Fahrenheit is treated as Celsius, so there are exactly two
            // conversion paths.
            if (value.Units == SAFTconfigPacket.UnitsType.Fahrenheit) {
                excelCell.Value = uic
                                      ? Math.Round((value.ToDecimal() - 32.0m)/1.8m, 1)
                                      : Math.Round(value.ToDecimal(), 1);
            }
            else {
                excelCell.Value = uic ? Math.Round(value.ToDecimal(), 1) : Math.Round(value.ToDecimal()*1.8m + 32.0m, 1);
            }
        }

        /// <summary>
        /// Reading MainModule can throw, for example when access is denied or the process has a
        /// different bitness. In that case the plain process name is used.
        /// </summary>
        private static string GetPrettyNameIfPossible(Process p) {
            try {
                // FileDescription is the program description from the executable's version
                // resource. When it is missing or empty, the process name is used instead.
                if (p.MainModule != null && p.MainModule.FileVersionInfo != null &&
                    !String.IsNullOrEmpty(p.MainModule.FileVersionInfo.FileDescription)) {
                    return p.MainModule.FileVersionInfo.FileDescription;
                }
            }
            catch {
                return p.ProcessName;
            }
            return p.ProcessName;
        }

        private void ChooseSortOrderDisplayed(object sender, WizardCancelPageChangeEventArgs e) {
        }

        private void RadioButtons_CheckedChanged(object sender, EventArgs e) {
            // sortBy follows whichever button raised the event, without reading its Checked state,
            // so the handler that runs last sets the value.
            if (sender == radioButton1) {
                sortBy = SortOrder.None;
            }

            if (sender == locationRadio) {
                sortBy = SortOrder.Location;
            }

            if (sender == itemsRadio) {
                sortBy = SortOrder.Items;
            }

            if (sender == usersRadio) {
                sortBy = SortOrder.Users;
            }

            if (sender == checklistRadio) {
                sortBy = SortOrder.Checklist;
            }

            if (sender == dateRadio) {
                sortBy = SortOrder.date;
            }
        }

        /// <summary>
        /// Going back from the sort page jumps to the folder page instead of the default previous
        /// page. The default would show the progress page again, which re-reads every file and
        /// moves forward on its own.
        /// </summary>
        private void SortOrderPage_BackButtonClick(object sender, CancelEventArgs e) {
            // Cancelling the event stops the wizard's own Back navigation before the page is
            // changed by hand.
            e.Cancel = true;
            if (wizard1 != null) {
                // Pressing Next from the folder page then reads the folder again, and the filter
                // page starts cleared.
                wizard1.SelectedPage = wizard1.WizardPages[0];
            }
        }

        /// <summary>
        /// Resets the units choice from Settings every time the page is shown, so an earlier choice
        /// on this page is not kept.
        /// </summary>
        private void chooseOutputUnits_AfterPageDisplayed(object sender, WizardPageChangeEventArgs e) {
            if (Settings.UnitsInC) {
                outputInC.Checked = true;
            }
            else {
                outputInF.Checked = true;
            }
        }

        #region Designer code

        protected override void Dispose(bool disposing) {
            // components owns the DotNetBarManager, so the manager is disposed together with the
            // form.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of WizardPages here sets the navigation order: folder, progress, filter, sort,
        /// units, save. SortOrderPage_BackButtonClick depends on index 0 being the folder page.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ExportForm));
            wizard1 = new Wizard();
            ChooseDirectoryPage = new WizardPage();
            ChooseDirectory = new Button();
            directory = new TextBox();
            label1 = new Label();
            ProgressPage = new WizardPage();
            label2 = new Label();
            gatheringInfoProgress = new ProgressBar();
            wizardPage1 = new WizardPage();
            panel1 = new Panel();
            ClosePanel = new Button();
            monthCalendar1 = new MonthCalendar();
            linkLabel1 = new LinkLabel();
            NumberOfRowsInFilter = new Label();
            exceptionFilter = new CheckBox();
            locationFilter = new CheckBox();
            itemFilter = new CheckBox();
            userFilter = new CheckBox();
            checklistFilter = new CheckBox();
            dateFilter = new CheckBox();
            locationsCombo = new CheckComboBoxTest.CheckedComboBox();
            itemsCombo = new CheckComboBoxTest.CheckedComboBox();
            usersCombo = new CheckComboBoxTest.CheckedComboBox();
            checklistsCombo = new CheckComboBoxTest.CheckedComboBox();
            sortOrderPage = new WizardPage();
            radioButton1 = new RadioButton();
            locationRadio = new RadioButton();
            itemsRadio = new RadioButton();
            usersRadio = new RadioButton();
            checklistRadio = new RadioButton();
            dateRadio = new RadioButton();
            chooseOutputUnits = new WizardPage();
            label5 = new Label();
            outputInF = new RadioButton();
            outputInC = new RadioButton();
            saveOutputPage = new WizardPage();
            ChooseSaveFile = new Button();
            label4 = new Label();
            exportFilename = new TextBox();
            dotNetBarManager1 = new DotNetBarManager(components);
            dockSite4 = new DockSite();
            dockSite1 = new DockSite();
            dockSite2 = new DockSite();
            dockSite8 = new DockSite();
            dockSite5 = new DockSite();
            dockSite6 = new DockSite();
            dockSite7 = new DockSite();
            dockSite3 = new DockSite();
            wizard1.SuspendLayout();
            ChooseDirectoryPage.SuspendLayout();
            ProgressPage.SuspendLayout();
            wizardPage1.SuspendLayout();
            panel1.SuspendLayout();
            sortOrderPage.SuspendLayout();
            chooseOutputUnits.SuspendLayout();
            saveOutputPage.SuspendLayout();
            SuspendLayout();
            // 
            // wizard1
            // 
            wizard1.CancelButtonText = "Cancel";
            wizard1.Cursor = Cursors.Default;
            wizard1.Dock = DockStyle.Fill;
            wizard1.FinishButtonTabIndex = 3;
            wizard1.FooterStyle.BackColor = System.Drawing.SystemColors.Control;
            wizard1.FooterStyle.BackColorGradientAngle = 90;
            wizard1.FooterStyle.BorderBottomWidth = 1;
            wizard1.FooterStyle.BorderColor = System.Drawing.SystemColors.Control;
            wizard1.FooterStyle.BorderLeftWidth = 1;
            wizard1.FooterStyle.BorderRightWidth = 1;
            wizard1.FooterStyle.BorderTop = eStyleBorderType.Etched;
            wizard1.FooterStyle.BorderTopColor = System.Drawing.SystemColors.Control;
            wizard1.FooterStyle.BorderTopWidth = 1;
            wizard1.FooterStyle.CornerType = eCornerType.Square;
            wizard1.FooterStyle.TextAlignment = eStyleTextAlignment.Center;
            wizard1.FooterStyle.TextColorSchemePart = eColorSchemePart.PanelText;
            wizard1.HeaderCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            wizard1.HeaderDescriptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            wizard1.HeaderDescriptionIndent = 16;
            wizard1.HeaderImage = (System.Drawing.Image) resources.GetObject("wizard1.HeaderImage");
            wizard1.HeaderStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            wizard1.HeaderStyle.BackColorGradientAngle = 90;
            wizard1.HeaderStyle.BorderBottom = eStyleBorderType.Etched;
            wizard1.HeaderStyle.BorderBottomWidth = 1;
            wizard1.HeaderStyle.BorderColor = System.Drawing.SystemColors.Control;
            wizard1.HeaderStyle.BorderLeftWidth = 1;
            wizard1.HeaderStyle.BorderRightWidth = 1;
            wizard1.HeaderStyle.BorderTopWidth = 1;
            wizard1.HeaderStyle.CornerType = eCornerType.Square;
            wizard1.HeaderStyle.TextAlignment = eStyleTextAlignment.Center;
            wizard1.HeaderStyle.TextColorSchemePart = eColorSchemePart.PanelText;
            wizard1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            wizard1.Location = new System.Drawing.Point(0, 0);
            wizard1.Name = "wizard1";
            wizard1.Size = new System.Drawing.Size(517, 481);
            wizard1.TabIndex = 0;
            wizard1.WizardPages.AddRange(new[] {ChooseDirectoryPage, ProgressPage, wizardPage1, sortOrderPage, chooseOutputUnits, saveOutputPage});
            wizard1.CancelButtonClick += wizard1_CancelButtonClick;
            // 
            // ChooseDirectoryPage
            // 
            ChooseDirectoryPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ChooseDirectoryPage.AntiAlias = false;
            ChooseDirectoryPage.BackButtonEnabled = eWizardButtonState.False;
            ChooseDirectoryPage.BackButtonVisible = eWizardButtonState.False;
            ChooseDirectoryPage.Controls.Add(ChooseDirectory);
            ChooseDirectoryPage.Controls.Add(directory);
            ChooseDirectoryPage.Controls.Add(label1);
            ChooseDirectoryPage.FinishButtonEnabled = eWizardButtonState.False;
            ChooseDirectoryPage.HelpButtonEnabled = eWizardButtonState.False;
            ChooseDirectoryPage.HelpButtonVisible = eWizardButtonState.False;
            ChooseDirectoryPage.Location = new System.Drawing.Point(7, 72);
            ChooseDirectoryPage.Name = "ChooseDirectoryPage";
            ChooseDirectoryPage.NextButtonEnabled = eWizardButtonState.False;
            ChooseDirectoryPage.NextButtonVisible = eWizardButtonState.True;
            ChooseDirectoryPage.PageTitle = "Choose Folder to collate readings from";
            ChooseDirectoryPage.Size = new System.Drawing.Size(503, 351);
            ChooseDirectoryPage.Style.CornerType = eCornerType.Square;
            ChooseDirectoryPage.StyleMouseDown.CornerType = eCornerType.Square;
            ChooseDirectoryPage.StyleMouseOver.CornerType = eCornerType.Square;
            ChooseDirectoryPage.TabIndex = 7;
            // 
            // ChooseDirectory
            // 
            ChooseDirectory.Location = new System.Drawing.Point(393, 29);
            ChooseDirectory.Name = "ChooseDirectory";
            ChooseDirectory.Size = new System.Drawing.Size(36, 23);
            ChooseDirectory.TabIndex = 2;
            ChooseDirectory.Text = "...";
            ChooseDirectory.UseVisualStyleBackColor = true;
            ChooseDirectory.Click += ChooseDirectoryClick;
            // 
            // directory
            // 
            directory.Location = new System.Drawing.Point(80, 29);
            directory.Name = "directory";
            directory.Size = new System.Drawing.Size(307, 20);
            directory.TabIndex = 1;
            directory.TextChanged += DirectoryTextChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(58, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(194, 13);
            label1.TabIndex = 0;
            label1.Text = "Choose folder containing files to collate:";
            // 
            // ProgressPage
            // 
            ProgressPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ProgressPage.AntiAlias = false;
            ProgressPage.BackButtonVisible = eWizardButtonState.False;
            ProgressPage.Controls.Add(label2);
            ProgressPage.Controls.Add(gatheringInfoProgress);
            ProgressPage.HelpButtonVisible = eWizardButtonState.False;
            ProgressPage.Location = new System.Drawing.Point(7, 72);
            ProgressPage.Name = "ProgressPage";
            ProgressPage.NextButtonVisible = eWizardButtonState.False;
            ProgressPage.PageTitle = "Gathering Information";
            ProgressPage.Size = new System.Drawing.Size(503, 351);
            ProgressPage.Style.CornerType = eCornerType.Square;
            ProgressPage.StyleMouseDown.CornerType = eCornerType.Square;
            ProgressPage.StyleMouseOver.CornerType = eCornerType.Square;
            ProgressPage.TabIndex = 8;
            ProgressPage.AfterPageDisplayed += ProgressPageAfterPageDisplayed;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(56, 29);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(176, 13);
            label2.TabIndex = 1;
            label2.Text = "Gathering Information, please wait...";
            // 
            // gatheringInfoProgress
            // 
            gatheringInfoProgress.Location = new System.Drawing.Point(56, 64);
            gatheringInfoProgress.Name = "gatheringInfoProgress";
            gatheringInfoProgress.Size = new System.Drawing.Size(392, 23);
            gatheringInfoProgress.TabIndex = 0;
            // 
            // wizardPage1
            // 
            wizardPage1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            wizardPage1.AntiAlias = false;
            wizardPage1.Controls.Add(panel1);
            wizardPage1.Controls.Add(linkLabel1);
            wizardPage1.Controls.Add(NumberOfRowsInFilter);
            wizardPage1.Controls.Add(exceptionFilter);
            wizardPage1.Controls.Add(locationFilter);
            wizardPage1.Controls.Add(itemFilter);
            wizardPage1.Controls.Add(userFilter);
            wizardPage1.Controls.Add(checklistFilter);
            wizardPage1.Controls.Add(dateFilter);
            wizardPage1.Controls.Add(locationsCombo);
            wizardPage1.Controls.Add(itemsCombo);
            wizardPage1.Controls.Add(usersCombo);
            wizardPage1.Controls.Add(checklistsCombo);
            wizardPage1.HelpButtonVisible = eWizardButtonState.False;
            wizardPage1.Location = new System.Drawing.Point(7, 72);
            wizardPage1.Name = "wizardPage1";
            wizardPage1.PageDescription = "Identify the criteria by which you wish to export the data";
            wizardPage1.PageTitle = "Choose Criteria";
            wizardPage1.Size = new System.Drawing.Size(503, 351);
            wizardPage1.Style.CornerType = eCornerType.Square;
            wizardPage1.StyleMouseDown.CornerType = eCornerType.Square;
            wizardPage1.StyleMouseOver.CornerType = eCornerType.Square;
            wizardPage1.TabIndex = 9;
            wizardPage1.AfterPageDisplayed += WizardPage1AfterPageDisplayed;
            wizardPage1.BackButtonClick += wizardPage1_BackButtonClick;
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            panel1.Controls.Add(ClosePanel);
            panel1.Controls.Add(monthCalendar1);
            panel1.Location = new System.Drawing.Point(11, 1);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(487, 348);
            panel1.TabIndex = 16;
            panel1.Visible = false;
            // 
            // ClosePanel
            // 
            ClosePanel.Location = new System.Drawing.Point(459, 5);
            ClosePanel.Name = "ClosePanel";
            ClosePanel.Size = new System.Drawing.Size(25, 23);
            ClosePanel.TabIndex = 16;
            ClosePanel.Text = "X";
            ClosePanel.UseVisualStyleBackColor = true;
            ClosePanel.Click += ClosePanel_Click;
            // 
            // monthCalendar1
            // 
            monthCalendar1.CalendarDimensions = new System.Drawing.Size(2, 2);
            monthCalendar1.Location = new System.Drawing.Point(9, 31);
            monthCalendar1.MaxSelectionCount = 100000;
            monthCalendar1.Name = "monthCalendar1";
            monthCalendar1.TabIndex = 15;
            // 
            // linkLabel1
            // 
            linkLabel1.Location = new System.Drawing.Point(134, 15);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new System.Drawing.Size(333, 17);
            linkLabel1.TabIndex = 15;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "linkLabel1";
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // NumberOfRowsInFilter
            // 
            NumberOfRowsInFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            NumberOfRowsInFilter.Location = new System.Drawing.Point(57, 246);
            NumberOfRowsInFilter.Name = "NumberOfRowsInFilter";
            NumberOfRowsInFilter.Size = new System.Drawing.Size(388, 23);
            NumberOfRowsInFilter.TabIndex = 13;
            NumberOfRowsInFilter.Text = "No Readings Filtered";
            NumberOfRowsInFilter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // exceptionFilter
            // 
            exceptionFilter.AutoSize = true;
            exceptionFilter.Location = new System.Drawing.Point(39, 204);
            exceptionFilter.Name = "exceptionFilter";
            exceptionFilter.Size = new System.Drawing.Size(163, 17);
            exceptionFilter.TabIndex = 12;
            exceptionFilter.Text = "Only include Failed Readings";
            exceptionFilter.UseVisualStyleBackColor = true;
            exceptionFilter.CheckedChanged += exceptionFilter_CheckedChanged;
            // 
            // locationFilter
            // 
            locationFilter.AutoSize = true;
            locationFilter.Location = new System.Drawing.Point(39, 171);
            locationFilter.Name = "locationFilter";
            locationFilter.Size = new System.Drawing.Size(72, 17);
            locationFilter.TabIndex = 10;
            locationFilter.Text = "Locations";
            locationFilter.UseVisualStyleBackColor = true;
            locationFilter.CheckedChanged += LocationFilterCheckedChanged;
            // 
            // itemFilter
            // 
            itemFilter.AutoSize = true;
            itemFilter.Location = new System.Drawing.Point(39, 132);
            itemFilter.Name = "itemFilter";
            itemFilter.Size = new System.Drawing.Size(51, 17);
            itemFilter.TabIndex = 8;
            itemFilter.Text = "Items";
            itemFilter.UseVisualStyleBackColor = true;
            itemFilter.CheckedChanged += ItemFilterCheckedChanged;
            // 
            // userFilter
            // 
            userFilter.AutoSize = true;
            userFilter.Location = new System.Drawing.Point(39, 93);
            userFilter.Name = "userFilter";
            userFilter.Size = new System.Drawing.Size(53, 17);
            userFilter.TabIndex = 7;
            userFilter.Text = "Users";
            userFilter.UseVisualStyleBackColor = true;
            userFilter.CheckedChanged += UserFilterCheckedChanged;
            // 
            // checklistFilter
            // 
            checklistFilter.AutoSize = true;
            checklistFilter.Location = new System.Drawing.Point(39, 51);
            checklistFilter.Name = "checklistFilter";
            checklistFilter.Size = new System.Drawing.Size(74, 17);
            checklistFilter.TabIndex = 4;
            checklistFilter.Text = "Checklists";
            checklistFilter.UseVisualStyleBackColor = true;
            checklistFilter.CheckedChanged += ChecklistFilterCheckedChanged;
            // 
            // dateFilter
            // 
            dateFilter.AutoSize = true;
            dateFilter.Location = new System.Drawing.Point(39, 15);
            dateFilter.Name = "dateFilter";
            dateFilter.Size = new System.Drawing.Size(98, 17);
            dateFilter.TabIndex = 0;
            dateFilter.Text = "Dates between";
            dateFilter.UseVisualStyleBackColor = true;
            dateFilter.CheckedChanged += DateFilterCheckedChanged;
            // 
            // locationsCombo
            // 
            locationsCombo.CheckOnClick = true;
            locationsCombo.DrawMode = DrawMode.OwnerDrawVariable;
            locationsCombo.DropDownHeight = 1;
            locationsCombo.Enabled = false;
            locationsCombo.FormattingEnabled = true;
            locationsCombo.IntegralHeight = false;
            locationsCombo.Location = new System.Drawing.Point(134, 169);
            locationsCombo.Name = "locationsCombo";
            locationsCombo.Size = new System.Drawing.Size(333, 21);
            locationsCombo.TabIndex = 11;
            locationsCombo.ValueSeparator = ", ";
            locationsCombo.DropDown += locationsCombo_DropDown;
            locationsCombo.DropDownClosed += locationsCombo_DropDownClosed;
            // 
            // itemsCombo
            // 
            itemsCombo.CheckOnClick = true;
            itemsCombo.DrawMode = DrawMode.OwnerDrawVariable;
            itemsCombo.DropDownHeight = 1;
            itemsCombo.Enabled = false;
            itemsCombo.FormattingEnabled = true;
            itemsCombo.IntegralHeight = false;
            itemsCombo.Location = new System.Drawing.Point(134, 132);
            itemsCombo.Name = "itemsCombo";
            itemsCombo.Size = new System.Drawing.Size(333, 21);
            itemsCombo.TabIndex = 9;
            itemsCombo.ValueSeparator = ", ";
            itemsCombo.DropDown += itemsCombo_DropDown;
            itemsCombo.DropDownClosed += itemsCombo_DropDownClosed;
            // 
            // usersCombo
            // 
            usersCombo.CheckOnClick = true;
            usersCombo.DrawMode = DrawMode.OwnerDrawVariable;
            usersCombo.DropDownHeight = 1;
            usersCombo.Enabled = false;
            usersCombo.FormattingEnabled = true;
            usersCombo.IntegralHeight = false;
            usersCombo.Location = new System.Drawing.Point(134, 90);
            usersCombo.Name = "usersCombo";
            usersCombo.Size = new System.Drawing.Size(333, 21);
            usersCombo.TabIndex = 6;
            usersCombo.ValueSeparator = ", ";
            usersCombo.DropDown += usersCombo_DropDown;
            usersCombo.DropDownClosed += usersCombo_DropDownClosed;
            // 
            // checklistsCombo
            // 
            checklistsCombo.CheckOnClick = true;
            checklistsCombo.DrawMode = DrawMode.OwnerDrawVariable;
            checklistsCombo.DropDownHeight = 1;
            checklistsCombo.Enabled = false;
            checklistsCombo.FormattingEnabled = true;
            checklistsCombo.IntegralHeight = false;
            checklistsCombo.Location = new System.Drawing.Point(134, 49);
            checklistsCombo.Name = "checklistsCombo";
            checklistsCombo.Size = new System.Drawing.Size(333, 21);
            checklistsCombo.TabIndex = 5;
            checklistsCombo.ValueSeparator = ", ";
            checklistsCombo.DropDown += checklistsCombo_DropDown;
            checklistsCombo.DropDownClosed += checklistsCombo_DropDownClosed;
            // 
            // sortOrderPage
            // 
            sortOrderPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            sortOrderPage.AntiAlias = false;
            sortOrderPage.Controls.Add(radioButton1);
            sortOrderPage.Controls.Add(locationRadio);
            sortOrderPage.Controls.Add(itemsRadio);
            sortOrderPage.Controls.Add(usersRadio);
            sortOrderPage.Controls.Add(checklistRadio);
            sortOrderPage.Controls.Add(dateRadio);
            sortOrderPage.HelpButtonVisible = eWizardButtonState.False;
            sortOrderPage.Location = new System.Drawing.Point(7, 72);
            sortOrderPage.Name = "sortOrderPage";
            sortOrderPage.PageDescription = "Choose the order to sort by...";
            sortOrderPage.PageTitle = "Choose Sort Order";
            sortOrderPage.Size = new System.Drawing.Size(503, 351);
            sortOrderPage.Style.CornerType = eCornerType.Square;
            sortOrderPage.StyleMouseDown.CornerType = eCornerType.Square;
            sortOrderPage.StyleMouseOver.CornerType = eCornerType.Square;
            sortOrderPage.TabIndex = 11;
            sortOrderPage.BeforePageDisplayed += ChooseSortOrderDisplayed;
            sortOrderPage.BackButtonClick += SortOrderPage_BackButtonClick;
            // 
            // radioButton1
            // 
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.Location = new System.Drawing.Point(57, 10);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new System.Drawing.Size(61, 17);
            radioButton1.TabIndex = 5;
            radioButton1.TabStop = true;
            radioButton1.Text = "No Sort";
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // locationRadio
            // 
            locationRadio.AutoSize = true;
            locationRadio.Location = new System.Drawing.Point(57, 185);
            locationRadio.Name = "locationRadio";
            locationRadio.Size = new System.Drawing.Size(71, 17);
            locationRadio.TabIndex = 4;
            locationRadio.Text = "Locations";
            locationRadio.UseVisualStyleBackColor = true;
            locationRadio.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // itemsRadio
            // 
            itemsRadio.AutoSize = true;
            itemsRadio.Location = new System.Drawing.Point(57, 150);
            itemsRadio.Name = "itemsRadio";
            itemsRadio.Size = new System.Drawing.Size(50, 17);
            itemsRadio.TabIndex = 3;
            itemsRadio.Text = "Items";
            itemsRadio.UseVisualStyleBackColor = true;
            itemsRadio.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // usersRadio
            // 
            usersRadio.AutoSize = true;
            usersRadio.Location = new System.Drawing.Point(57, 115);
            usersRadio.Name = "usersRadio";
            usersRadio.Size = new System.Drawing.Size(52, 17);
            usersRadio.TabIndex = 2;
            usersRadio.Text = "Users";
            usersRadio.UseVisualStyleBackColor = true;
            usersRadio.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // checklistRadio
            // 
            checklistRadio.AutoSize = true;
            checklistRadio.Location = new System.Drawing.Point(57, 80);
            checklistRadio.Name = "checklistRadio";
            checklistRadio.Size = new System.Drawing.Size(68, 17);
            checklistRadio.TabIndex = 1;
            checklistRadio.Text = "Checklist";
            checklistRadio.UseVisualStyleBackColor = true;
            checklistRadio.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // dateRadio
            // 
            dateRadio.AutoSize = true;
            dateRadio.Location = new System.Drawing.Point(57, 43);
            dateRadio.Name = "dateRadio";
            dateRadio.Size = new System.Drawing.Size(48, 17);
            dateRadio.TabIndex = 0;
            dateRadio.Text = "Date";
            dateRadio.UseVisualStyleBackColor = true;
            dateRadio.CheckedChanged += RadioButtons_CheckedChanged;
            // 
            // chooseOutputUnits
            // 
            chooseOutputUnits.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chooseOutputUnits.AntiAlias = false;
            chooseOutputUnits.Controls.Add(label5);
            chooseOutputUnits.Controls.Add(outputInF);
            chooseOutputUnits.Controls.Add(outputInC);
            chooseOutputUnits.HelpButtonVisible = eWizardButtonState.False;
            chooseOutputUnits.Location = new System.Drawing.Point(7, 72);
            chooseOutputUnits.Name = "chooseOutputUnits";
            chooseOutputUnits.PageDescription = "Select whether the export should be in °C or °F";
            chooseOutputUnits.PageTitle = "Choose Temperature Units";
            chooseOutputUnits.Size = new System.Drawing.Size(503, 351);
            chooseOutputUnits.Style.CornerType = eCornerType.Square;
            chooseOutputUnits.StyleMouseDown.CornerType = eCornerType.Square;
            chooseOutputUnits.StyleMouseOver.CornerType = eCornerType.Square;
            chooseOutputUnits.TabIndex = 12;
            chooseOutputUnits.AfterPageDisplayed += chooseOutputUnits_AfterPageDisplayed;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(33, 32);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(245, 13);
            label5.TabIndex = 2;
            label5.Text = "Select which units the data should be exported as:";
            // 
            // outputInF
            // 
            outputInF.AutoSize = true;
            outputInF.Location = new System.Drawing.Point(57, 113);
            outputInF.Name = "outputInF";
            outputInF.Size = new System.Drawing.Size(35, 17);
            outputInF.TabIndex = 1;
            outputInF.TabStop = true;
            outputInF.Text = "°F";
            outputInF.UseVisualStyleBackColor = true;
            // 
            // outputInC
            // 
            outputInC.AutoSize = true;
            outputInC.Location = new System.Drawing.Point(57, 70);
            outputInC.Name = "outputInC";
            outputInC.Size = new System.Drawing.Size(36, 17);
            outputInC.TabIndex = 0;
            outputInC.TabStop = true;
            outputInC.Text = "°C";
            outputInC.UseVisualStyleBackColor = true;
            // 
            // saveOutputPage
            // 
            saveOutputPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            saveOutputPage.AntiAlias = false;
            saveOutputPage.Controls.Add(ChooseSaveFile);
            saveOutputPage.Controls.Add(label4);
            saveOutputPage.Controls.Add(exportFilename);
            saveOutputPage.FinishButtonEnabled = eWizardButtonState.False;
            saveOutputPage.HelpButtonVisible = eWizardButtonState.False;
            saveOutputPage.Location = new System.Drawing.Point(7, 72);
            saveOutputPage.Name = "saveOutputPage";
            saveOutputPage.NextButtonEnabled = eWizardButtonState.False;
            saveOutputPage.NextButtonVisible = eWizardButtonState.False;
            saveOutputPage.PageDescription = "Choose the file to save the readings to";
            saveOutputPage.PageTitle = "Save Output";
            saveOutputPage.Size = new System.Drawing.Size(503, 351);
            saveOutputPage.Style.CornerType = eCornerType.Square;
            saveOutputPage.StyleMouseDown.CornerType = eCornerType.Square;
            saveOutputPage.StyleMouseOver.CornerType = eCornerType.Square;
            saveOutputPage.TabIndex = 10;
            saveOutputPage.FinishButtonClick += SaveOutputPageFinishButtonClick;
            // 
            // ChooseSaveFile
            // 
            ChooseSaveFile.Location = new System.Drawing.Point(447, 82);
            ChooseSaveFile.Name = "ChooseSaveFile";
            ChooseSaveFile.Size = new System.Drawing.Size(26, 23);
            ChooseSaveFile.TabIndex = 2;
            ChooseSaveFile.Text = "...";
            ChooseSaveFile.UseVisualStyleBackColor = true;
            ChooseSaveFile.Click += ChooseSaveFileClick;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(32, 68);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(112, 13);
            label4.TabIndex = 1;
            label4.Text = "Choose File to save to";
            // 
            // exportFilename
            // 
            exportFilename.Location = new System.Drawing.Point(35, 84);
            exportFilename.Name = "exportFilename";
            exportFilename.Size = new System.Drawing.Size(406, 20);
            exportFilename.TabIndex = 0;
            exportFilename.TextChanged += ExportFilenameTextChanged;
            // 
            // dotNetBarManager1
            // 
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.F1);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlC);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlA);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlV);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlX);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlZ);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.CtrlY);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.Del);
            dotNetBarManager1.AutoDispatchShortcuts.Add(eShortcut.Ins);
            dotNetBarManager1.BottomDockSite = dockSite4;
            dotNetBarManager1.EnableFullSizeDock = false;
            dotNetBarManager1.LeftDockSite = dockSite1;
            dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            dotNetBarManager1.ParentForm = this;
            dotNetBarManager1.RightDockSite = dockSite2;
            dotNetBarManager1.Style = eDotNetBarStyle.StyleManagerControlled;
            dotNetBarManager1.ToolbarBottomDockSite = dockSite8;
            dotNetBarManager1.ToolbarLeftDockSite = dockSite5;
            dotNetBarManager1.ToolbarRightDockSite = dockSite6;
            dotNetBarManager1.ToolbarTopDockSite = dockSite7;
            dotNetBarManager1.TopDockSite = dockSite3;
            // 
            // dockSite4
            // 
            dockSite4.AccessibleRole = AccessibleRole.Window;
            dockSite4.Dock = DockStyle.Bottom;
            dockSite4.DocumentDockContainer = new DocumentDockContainer();
            dockSite4.Location = new System.Drawing.Point(0, 481);
            dockSite4.Name = "dockSite4";
            dockSite4.Size = new System.Drawing.Size(517, 0);
            dockSite4.TabIndex = 4;
            dockSite4.TabStop = false;
            // 
            // dockSite1
            // 
            dockSite1.AccessibleRole = AccessibleRole.Window;
            dockSite1.Dock = DockStyle.Left;
            dockSite1.DocumentDockContainer = new DocumentDockContainer();
            dockSite1.Location = new System.Drawing.Point(0, 0);
            dockSite1.Name = "dockSite1";
            dockSite1.Size = new System.Drawing.Size(0, 481);
            dockSite1.TabIndex = 1;
            dockSite1.TabStop = false;
            // 
            // dockSite2
            // 
            dockSite2.AccessibleRole = AccessibleRole.Window;
            dockSite2.Dock = DockStyle.Right;
            dockSite2.DocumentDockContainer = new DocumentDockContainer();
            dockSite2.Location = new System.Drawing.Point(517, 0);
            dockSite2.Name = "dockSite2";
            dockSite2.Size = new System.Drawing.Size(0, 481);
            dockSite2.TabIndex = 2;
            dockSite2.TabStop = false;
            // 
            // dockSite8
            // 
            dockSite8.AccessibleRole = AccessibleRole.Window;
            dockSite8.Dock = DockStyle.Bottom;
            dockSite8.Location = new System.Drawing.Point(0, 481);
            dockSite8.Name = "dockSite8";
            dockSite8.Size = new System.Drawing.Size(517, 0);
            dockSite8.TabIndex = 8;
            dockSite8.TabStop = false;
            // 
            // dockSite5
            // 
            dockSite5.AccessibleRole = AccessibleRole.Window;
            dockSite5.Dock = DockStyle.Left;
            dockSite5.Location = new System.Drawing.Point(0, 0);
            dockSite5.Name = "dockSite5";
            dockSite5.Size = new System.Drawing.Size(0, 481);
            dockSite5.TabIndex = 5;
            dockSite5.TabStop = false;
            // 
            // dockSite6
            // 
            dockSite6.AccessibleRole = AccessibleRole.Window;
            dockSite6.Dock = DockStyle.Right;
            dockSite6.Location = new System.Drawing.Point(517, 0);
            dockSite6.Name = "dockSite6";
            dockSite6.Size = new System.Drawing.Size(0, 481);
            dockSite6.TabIndex = 6;
            dockSite6.TabStop = false;
            // 
            // dockSite7
            // 
            dockSite7.AccessibleRole = AccessibleRole.Window;
            dockSite7.Dock = DockStyle.Top;
            dockSite7.Location = new System.Drawing.Point(0, 0);
            dockSite7.Name = "dockSite7";
            dockSite7.Size = new System.Drawing.Size(517, 0);
            dockSite7.TabIndex = 7;
            dockSite7.TabStop = false;
            // 
            // dockSite3
            // 
            dockSite3.AccessibleRole = AccessibleRole.Window;
            dockSite3.Dock = DockStyle.Top;
            dockSite3.DocumentDockContainer = new DocumentDockContainer();
            dockSite3.Location = new System.Drawing.Point(0, 0);
            dockSite3.Name = "dockSite3";
            dockSite3.Size = new System.Drawing.Size(517, 0);
            dockSite3.TabIndex = 3;
            dockSite3.TabStop = false;
            // 
            // ExportForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(517, 481);
            Controls.Add(dockSite2);
            Controls.Add(dockSite1);
            Controls.Add(wizard1);
            Controls.Add(dockSite3);
            Controls.Add(dockSite4);
            Controls.Add(dockSite5);
            Controls.Add(dockSite6);
            Controls.Add(dockSite7);
            Controls.Add(dockSite8);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExportForm";
            Text = "Collate Readings";
            Load += ExportFormLoad;
            wizard1.ResumeLayout(false);
            ChooseDirectoryPage.ResumeLayout(false);
            ChooseDirectoryPage.PerformLayout();
            ProgressPage.ResumeLayout(false);
            ProgressPage.PerformLayout();
            wizardPage1.ResumeLayout(false);
            wizardPage1.PerformLayout();
            panel1.ResumeLayout(false);
            sortOrderPage.ResumeLayout(false);
            sortOrderPage.PerformLayout();
            chooseOutputUnits.ResumeLayout(false);
            chooseOutputUnits.PerformLayout();
            saveOutputPage.ResumeLayout(false);
            saveOutputPage.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Nested type: ChecklistItem
        /// <summary>
        /// An item as offered in the items drop-down, identified by name, limits and DelayApplied.
        /// Items.Contains and filters_Items.Contains depend on Equals.
        /// </summary>
        private class ChecklistItem : IChecklistItem {
            #region IChecklistItem Members

            /// <summary>
            /// The high limit also carries the yes/no marker that ToString tests through IsYesNo.
            /// </summary>
            public SAFTTemperature HighLimit { get; set; }
            public SAFTTemperature LowLimit { get; set; }
            public string Name { get; set; }
            public bool DelayApplied { get; set; }

            /// <summary>
            /// Uses the same four fields as Equals, so equal items get equal hashes.
            /// </summary>
            public override int GetHashCode() {
                long value = HighLimit.GetHashCode() + LowLimit.GetHashCode() + Name.GetHashCode() +
                             DelayApplied.GetHashCode();
                return (int) (value/4);
            }

            public override bool Equals(object obj) {
                // For null or any object that is not a ChecklistItem, as gives null and Equals
                // returns false.
                var item = obj as ChecklistItem;
                if (item != null) {
                    if (HighLimit != item.HighLimit) return false;
                    if (LowLimit != item.LowLimit) return false;
                    // Names compare ordinally, so two items that differ only in case are unequal.
                    if (String.Compare(Name, item.Name, StringComparison.Ordinal) != 0) return false;
                    if (DelayApplied != item.DelayApplied) return false;
                    return true;
                }
                return false;
            }

            #endregion

            /// <summary>
            /// The text shown in the drop-down is "Name {high - low}", or "Name {YES/NO}" for
            /// yes/no items.
            /// </summary>
            public override string ToString() {
                var sb = new StringBuilder();
                sb.Append(Name);
                // For example, an item named Fridge shows as "Fridge {" followed by the high
                // limit's pretty string, " - ", the low limit's pretty string and "}".
                if (HighLimit.IsYesNo) {
                    sb.Append(@" {YES/NO}");
                }
                else {
                    sb.Append(@" {");
                    sb.Append(HighLimit.ToPrettyString());
                    sb.Append(@" - ");
                    sb.Append(LowLimit.ToPrettyString());
                    sb.Append(@"}");
                }
                return sb.ToString();
            }
        }
        #endregion

        #region Nested type: ReadInRow

        /// <summary>
        /// One exported reading. It is built either from an imported report or from a "|~|"
        /// separated string with a dictionary of shared values.
        /// </summary>
        public class ReadInRow {
            /// <summary>
            /// These public fields are read directly by FilterRowsBy, the drop-downs, the sort and
            /// the export.
            /// </summary>
            public DateTime Captured;
            public string CheckList;
            public string DeviceName;
            public string FootNote;
            public SAFTTemperature HighLimit;
            public string Item;
            public string Location;
            public SAFTTemperature LowLimit;
            public string Note;
            public SAFTTemperature Reading;
            public DateTime TakenAt;
            public string User;

            /// <summary>
            /// Builds a row from an imported report. Note always contains " - " between the
            /// remedial choice and the notes, even when either one is empty.
            /// </summary>
            internal ReadInRow(SavedItem value, RetrievedCyraNiaInformation info) {
                Reading = value.Reading;
                HighLimit = value.HighLimit;
                LowLimit = value.LowLimit;
                // For example, an empty remedial choice with the notes "Door open" gives " - Door
                // open".
                Note = value.RemedialChosen + @" - " + value.Notes;
                // These report-wide values all come from position One, which the progress page
                // creates before the import.
                FootNote = info.FileNote[ChecklistPosition.One];
                Captured = info.Captured;
                CheckList = info.CheckLists[ChecklistPosition.One].ChecklistName;
                DeviceName = info.InstrumentName;
                Location = info.CheckLists[ChecklistPosition.One].Location;
                Item = value.Item;
                TakenAt = value.TakenAt;
                User = value.User;
            }

            public ReadInRow(ConcurrentDictionary<string, string> entries, string savedReading) {
                // Fields are separated by "|~|" in this order: high, low, reading, item, user,
                // note, taken-at, remedial action. Missing trailing fields keep their default
                // values.
                string[] parts = savedReading.Split(new[] {"|~|"}, StringSplitOptions.None);
                if (parts.Length > 0) {
                    // The first three parts all go through ParseTemperatureString, so the limits
                    // and the reading accept the same unit-prefixed and yes/no forms.
                    HighLimit = ParseTemperatureString(parts[0]);
                }
                if (parts.Length > 1) {
                    LowLimit = ParseTemperatureString(parts[1]);
                }
                if (parts.Length > 2) {
                    Reading = ParseTemperatureString(parts[2]);
                }
                if (parts.Length > 3) {
                    Item = parts[3];
                }
                if (parts.Length > 4) {
                    User = parts[4];
                }
                if (parts.Length > 5) {
                    Note = parts[5];
                }
                if (parts.Length > 6) {
                    TakenAt = ParseDateTimeFromString(parts[6]);
                }
                if (parts.Length > 7) {
                    RemedialActionChosen = parts[7];
                }

                // The ConcurrentDictionary indexer throws KeyNotFoundException if any of these
                // four keys is absent.
                CheckList = entries[@"ConfigurationName"];
                DeviceName = entries[@"DeviceName"];
                Location = entries[@"Location"];
                // Captured uses the same OLE date parsing as the taken-at field, so text that does
                // not parse gives DateTime.MinValue.
                Captured = ParseDateTimeFromString(entries[@"Captured"]);

                // A yes/no reading forces both limits to the yes/no marker. That way the failed
                // filter and the export blanking treat the row as a yes/no item whatever limits
                // were stored.
                if (Reading == SAFTTemperature.Yes || Reading == SAFTTemperature.No) {
                    LowLimit = HighLimit = SAFTTemperature.YesNoItem;
                }
            }

            /// <summary>
            /// Set only by the string constructor. When it is non-empty, the export writes it
            /// before Note, joined with " - ".
            /// </summary>
            public string RemedialActionChosen { get; set; }

            private SAFTTemperature ParseTemperatureString(string text) {
                // The order of these checks matters. "yes/no" contains both "yes" and "no", so the
                // yes/no marker must be tested first. After that, any text containing "yes"
                // becomes Yes, and any other text containing "no" becomes No.
                if (text.ToLowerInvariant().Contains(@"es/no")) {
                    return SAFTTemperature.YesNoItem;
                }
                if (text.ToLowerInvariant().Contains(@"yes")) {
                    return SAFTTemperature.Yes;
                }
                if (text.ToLowerInvariant().Contains(@"no")) {
                    return SAFTTemperature.No;
                }
                // A bare unit letter such as "F" leaves nothing to parse and gives Error.
                // NumberStyles.Number allows a sign and thousands separators, so "C-4.5" becomes
                // −4.5 °C.
                decimal value;
                // The first character is the unit and the rest is the number, parsed with the
                // invariant culture it is written with. 'F' or 'f' means Fahrenheit and any other
                // letter means Celsius, so "F41.0" is 41.0 °F and "C5" is 5 °C. An empty string
                // makes Substring(1) throw.
                return decimal.TryParse(text.Substring(1), NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                           ? new SAFTTemperature(value,
                                                 text[0] != 'F' && text[0] != 'f'
                                                     ? SAFTconfigPacket.UnitsType.Celsius
                                                     : SAFTconfigPacket.UnitsType.Fahrenheit)
                           : SAFTTemperature.Error;
            }

            private DateTime ParseDateTimeFromString(string value) {
                // NumberStyles.Any also accepts signs, exponents and thousands separators.
                // DateTime.FromOADate throws ArgumentException for a number outside its valid
                // range, and that exception passes out of the constructor.
                double oa;
                // Timestamps are stored as OLE Automation dates, a count of days since 30 Dec 1899
                // with the time as a fraction, read with the invariant culture. For example
                // "43831.5" gives 1 Jan 2020 12:00. Text that does not parse gives
                // DateTime.MinValue, which the export writes as ERROR.
                return !Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out oa)
                           ? DateTime.MinValue
                           : DateTime.FromOADate(oa);
            }
        }

        #endregion
        #region Nested type: XlSColumnTypes

        /// <summary>
        /// Only Notes (7) is used, as a base column index in the export.
        /// </summary>
        internal enum XLSColumnTypes {
            NotPresent,
            Item,
            User,
            Date,
            High,
            Low,
            Reading,
            Notes
        } 
        #endregion

        
    }
    
}
