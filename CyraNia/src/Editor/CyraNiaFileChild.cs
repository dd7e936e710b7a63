using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraNia.Properties;
using DevComponents.DotNetBar;

namespace CyraNia.Editor
{
    /// <summary>
    /// One checklist open in a tab of the editor: its users, items, remedial actions, report layout
    /// and settings. LoadFromDocument and SaveToDocument carry every Document field both ways. Any
    /// edit sets IsDirty, which the tab shows with a "*" after its name.
    /// </summary>
    public partial class CyraNiaFileChild : UserControl, IHostInDockContainer
    {
        /// <summary>
        /// The device holds 25 users and 10 actions of each kind (SAFTChecklistPacket); items are
        /// counted out of 50, as the resources' "Out of 50 items used" has it.
        /// </summary>
        private const int MaximumUsers = 25;
        private const int MaximumItems = 50;
        private const int MaximumRemedialActions = 10;

        /// <summary>
        /// The report's seven columns, in the order of columnNumbers.
        /// </summary>
        private static readonly string[] ColumnNames = { "Date/Time", "Item", "User", "High limit", "Low limit", "Reading", "Notes" };

        private DockContainerItem dockContainer;
        private string displayName;
        private string filename;
        private bool isDirty;
        /// <summary>
        /// Set while the controls are filled from a document, so filling them is not an edit.
        /// </summary>
        private bool loading;
        /// <summary>
        /// The limits in the items grid are in these units; the Document holds them in °C.
        /// </summary>
        private bool limitsInF;
        private byte[] headerImage = new byte[0];
        /// <summary>
        /// The report column number of each of ColumnNames. They stay as read until the order is
        /// changed, which numbers them 0-6 in the order shown.
        /// </summary>
        private int?[] columnNumbers = new int?[7];
        /// <summary>
        /// Which of ColumnNames each line of columnOrder shows.
        /// </summary>
        private readonly List<int> columnOrderIndexes = new List<int>();

        public CyraNiaFileChild()
        {
            InitializeComponent();
            highLimitColumn.CellTemplate = new LimitCell();
            lowLimitColumn.CellTemplate = new LimitCell();
            ShowColumnOrder();
            UpdateTotals();
        }

        #region Public members

        /// <summary>
        /// The tab this checklist is shown in; its text is the display name, with "*" while there
        /// are unsaved edits.
        /// </summary>
        public DockContainerItem DockContainer
        {
            get { return dockContainer; }
            set
            {
                dockContainer = value;
                UpdateTabText();
            }
        }

        /// <summary>
        /// The .saft file the checklist was opened from or saved to; empty for a new or imported
        /// checklist.
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set
            {
                filename = value;
                UpdateTabText();
            }
        }

        /// <summary>
        /// The file's name without its extension when there is a file, else the name given (an
        /// imported checklist's), else "New document".
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(filename))
                    return Path.GetFileNameWithoutExtension(filename);
                return string.IsNullOrEmpty(displayName) ? Resources.New_document_ : displayName;
            }
            set
            {
                displayName = value;
                UpdateTabText();
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                isDirty = value;
                UpdateTabText();
            }
        }

        /// <summary>
        /// Called once the checklist has been written to its file.
        /// </summary>
        public void HasBeenSaved()
        {
            IsDirty = false;
        }

        /// <summary>
        /// Commits a grid cell that is being edited, so a save sees what was typed.
        /// </summary>
        public void FinishEditIfNeeded()
        {
            foreach (var grid in new[] { userList, ItemsTable, temperatureRemedials, yesNoRemedials })
                if (grid.IsCurrentCellInEditMode)
                    grid.EndEdit();
        }

        /// <summary>
        /// A new checklist: the report columns in their usual order, and units and date format as
        /// the PC's settings have them. It starts with no unsaved edits.
        /// </summary>
        public void AddDefaultEntries()
        {
            var document = new Document
            {
                DateTimeColumnNo = 0,
                ItemColumnNo = 1,
                UserColumnNo = 2,
                HighLimitColumnNo = 3,
                LowLimitColumnNo = 4,
                ReadingColumnNo = 5,
                NotesColumnNo = 6,
                UnitsInF = !Settings.UnitsInC,
                DateFormatIsUS = Settings.USDateFormat
            };
            LoadFromDocument(document);
            IsDirty = false;
        }

        public void LoadFromDocument(Document document)
        {
            loading = true;
            try
            {
                companyName.Text = document.CompanyName ?? string.Empty;
                locationName.Text = document.Location ?? string.Empty;
                headerLine1.Text = document.HeaderLine1 ?? string.Empty;
                headerLine2.Text = document.HeaderLine2 ?? string.Empty;
                headerLine3.Text = document.HeaderLine3 ?? string.Empty;
                headerLine4.Text = document.HeaderLine4 ?? string.Empty;
                SetHeaderImage(document.HeaderImage ?? new byte[0]);
                generateExceptionReport.Checked = document.GenerateExceptionReport;

                limitsInF = document.UnitsInF;
                unitsF.Checked = document.UnitsInF;
                unitsC.Checked = !document.UnitsInF;
                dateUS.Checked = document.DateFormatIsUS;
                dateUK.Checked = !document.DateFormatIsUS;
                time24.Checked = document.TimeFormatIs24;
                time12.Checked = !document.TimeFormatIs24;
                globalItemDelay.Value = Math.Min(globalItemDelay.Maximum, (decimal)document.GlobalItemDelay.TotalMilliseconds / 1000m);
                ShowLimitUnits();

                FillList(userList, document.Users);
                FillList(temperatureRemedials, document.RemedialActions);
                FillList(yesNoRemedials, document.YesNoRemedialActions);
                ItemsTable.Rows.Clear();
                foreach (var item in document.Items)
                {
                    bool yesNo = item.HighLimit == decimal.MaxValue && item.LowLimit == decimal.MinValue;
                    var row = ItemsTable.Rows[ItemsTable.Rows.Add(item.Name, yesNo,
                        item.HighLimit == decimal.MaxValue ? (object)null : FromCelsius(item.HighLimit),
                        item.LowLimit == decimal.MinValue ? (object)null : FromCelsius(item.LowLimit),
                        item.ApplyGlobalDelayFlag)];
                    SetLimitsReadOnly(row, yesNo);
                }

                columnNumbers = new[] { document.DateTimeColumnNo, document.ItemColumnNo, document.UserColumnNo, document.HighLimitColumnNo, document.LowLimitColumnNo, document.ReadingColumnNo, document.NotesColumnNo };
                ShowColumnOrder();
            }
            finally
            {
                loading = false;
            }
            UpdateTotals();
        }

        /// <summary>
        /// Limits go back to °C; an empty high or low limit is Decimal.MaxValue or MinValue, which is
        /// what a yes/no item holds on both sides.
        /// </summary>
        public void SaveToDocument(Document document)
        {
            document.CompanyName = companyName.Text;
            document.Location = locationName.Text;
            document.HeaderLine1 = headerLine1.Text;
            document.HeaderLine2 = headerLine2.Text;
            document.HeaderLine3 = headerLine3.Text;
            document.HeaderLine4 = headerLine4.Text;
            document.HeaderImage = headerImage;
            document.GenerateExceptionReport = generateExceptionReport.Checked;
            document.UnitsInF = unitsF.Checked;
            document.DateFormatIsUS = dateUS.Checked;
            document.TimeFormatIs24 = time24.Checked;
            document.GlobalItemDelay = TimeSpan.FromMilliseconds((double)(globalItemDelay.Value * 1000m));

            document.Users = ListOf(userList);
            document.RemedialActions = ListOf(temperatureRemedials);
            document.YesNoRemedialActions = ListOf(yesNoRemedials);
            document.Items = ItemsTable.Rows.Cast<DataGridViewRow>().Select(row => new DocumentItem
            {
                Name = Convert.ToString(row.Cells[itemNameColumn.Index].Value),
                HighLimit = IsYesNo(row) ? decimal.MaxValue : ToCelsius(row.Cells[highLimitColumn.Index].Value, decimal.MaxValue),
                LowLimit = IsYesNo(row) ? decimal.MinValue : ToCelsius(row.Cells[lowLimitColumn.Index].Value, decimal.MinValue),
                ApplyGlobalDelayFlag = Equals(row.Cells[delayColumn.Index].Value, true)
            }).ToList();

            document.DateTimeColumnNo = columnNumbers[0];
            document.ItemColumnNo = columnNumbers[1];
            document.UserColumnNo = columnNumbers[2];
            document.HighLimitColumnNo = columnNumbers[3];
            document.LowLimitColumnNo = columnNumbers[4];
            document.ReadingColumnNo = columnNumbers[5];
            document.NotesColumnNo = columnNumbers[6];
        }

        #endregion

        #region Private methods

        private void UpdateTabText()
        {
            if (dockContainer != null)
                dockContainer.Text = DisplayName + (isDirty ? "*" : string.Empty);
        }

        private void Edited(object sender, EventArgs e)
        {
            if (loading)
                return;
            IsDirty = true;
            UpdateTotals();
        }

        /// <summary>
        /// Shows the counts against the limits; Add stops at each limit.
        /// </summary>
        private void UpdateTotals()
        {
            userCount.Text = userList.Rows.Count + Resources.Out_of_25_users_used;
            itemCount.Text = ItemsTable.Rows.Count + Resources.Out_of_50_items_used;
            addUser.Enabled = userList.Rows.Count < MaximumUsers;
            addItem.Enabled = ItemsTable.Rows.Count < MaximumItems;
            addTemperatureRemedial.Enabled = temperatureRemedials.Rows.Count < MaximumRemedialActions;
            addYesNoRemedial.Enabled = yesNoRemedials.Rows.Count < MaximumRemedialActions;
        }

        private static void FillList(DataGridView grid, IEnumerable<string> values)
        {
            grid.Rows.Clear();
            foreach (var value in values)
                grid.Rows.Add(value);
        }

        private static List<string> ListOf(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[0].Value)).ToList();
        }

        /// <summary>
        /// Adds a row with the given text and starts editing it, so typing replaces the text.
        /// </summary>
        private void AddRow(DataGridView grid, params object[] values)
        {
            FinishEditIfNeeded();
            var row = grid.Rows[grid.Rows.Add(values)];
            grid.CurrentCell = row.Cells[0];
            grid.Focus();
            grid.BeginEdit(true);
            Edited(grid, EventArgs.Empty);
        }

        private void RemoveSelectedRows(DataGridView grid)
        {
            if (grid.IsCurrentCellInEditMode)
                grid.CancelEdit();
            var rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            foreach (var row in rows)
                grid.Rows.Remove(row);
        }

        private bool IsYesNo(DataGridViewRow row)
        {
            return Equals(row.Cells[yesNoColumn.Index].Value, true);
        }

        private void SetLimitsReadOnly(DataGridViewRow row, bool yesNo)
        {
            row.Cells[highLimitColumn.Index].ReadOnly = yesNo;
            row.Cells[lowLimitColumn.Index].ReadOnly = yesNo;
        }

        private decimal FromCelsius(decimal value)
        {
            return limitsInF ? value * 1.8m + 32m : value;
        }

        /// <summary>
        /// A grid value in the units shown, back to °C; an empty cell gives emptyValue.
        /// </summary>
        private decimal ToCelsius(object value, decimal emptyValue)
        {
            if (value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString()))
                return emptyValue;
            var shown = Convert.ToDecimal(value);
            return limitsInF ? (shown - 32m) / 1.8m : shown;
        }

        private void ShowLimitUnits()
        {
            highLimitColumn.HeaderText = limitsInF ? Resources.HighLimit_F : Resources.HighLimit_C;
            lowLimitColumn.HeaderText = limitsInF ? Resources.LowLimit_F : Resources.LowLimit_C;
        }

        /// <summary>
        /// The image is kept as the file's bytes; one that can't be shown is kept but not shown,
        /// unless onlyIfShown. Returns whether it was kept.
        /// </summary>
        private bool SetHeaderImage(byte[] bytes, bool onlyIfShown = false)
        {
            Image shown = null;
            if (bytes.Length > 0)
            {
                try
                {
                    using (var stream = new MemoryStream(bytes))
                    using (var image = Image.FromStream(stream))
                        shown = new Bitmap(image);
                }
                catch (ArgumentException)
                {
                }
            }
            if (onlyIfShown && shown == null)
                return false;
            headerImage = bytes;
            var old = headerImageBox.Image;
            headerImageBox.Image = shown;
            if (old != null)
                old.Dispose();
            removeImage.Enabled = bytes.Length > 0;
            return true;
        }

        /// <summary>
        /// Lists the columns by their number; those without one (or with a negative one) come last.
        /// </summary>
        private void ShowColumnOrder()
        {
            columnOrderIndexes.Clear();
            columnOrderIndexes.AddRange(Enumerable.Range(0, ColumnNames.Length)
                .OrderBy(i => columnNumbers[i].HasValue && columnNumbers[i] >= 0 ? columnNumbers[i].Value : int.MaxValue));
            columnOrder.Items.Clear();
            foreach (var index in columnOrderIndexes)
                columnOrder.Items.Add(ColumnNames[index]);
        }

        private void MoveColumn(int step)
        {
            var from = columnOrder.SelectedIndex;
            var to = from + step;
            if (from < 0 || to < 0 || to >= columnOrderIndexes.Count)
                return;
            var moved = columnOrderIndexes[from];
            columnOrderIndexes.RemoveAt(from);
            columnOrderIndexes.Insert(to, moved);
            for (var position = 0; position < columnOrderIndexes.Count; position++)
                columnNumbers[columnOrderIndexes[position]] = position;
            ShowColumnOrder();
            columnOrder.SelectedIndex = to;
            Edited(columnOrder, EventArgs.Empty);
        }

        #endregion

        #region Event handlers

        private void addUser_Click(object sender, EventArgs e)
        {
            AddRow(userList, "User " + (userList.Rows.Count + 1));
        }

        private void removeUser_Click(object sender, EventArgs e)
        {
            RemoveSelectedRows(userList);
        }

        private void addItem_Click(object sender, EventArgs e)
        {
            AddRow(ItemsTable, "Item " + (ItemsTable.Rows.Count + 1), false, null, null, false);
        }

        private void removeItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedRows(ItemsTable);
        }

        private void addTemperatureRemedial_Click(object sender, EventArgs e)
        {
            AddRow(temperatureRemedials, "Remedial action " + (temperatureRemedials.Rows.Count + 1));
        }

        private void removeTemperatureRemedial_Click(object sender, EventArgs e)
        {
            RemoveSelectedRows(temperatureRemedials);
        }

        private void addYesNoRemedial_Click(object sender, EventArgs e)
        {
            AddRow(yesNoRemedials, "Remedial action " + (yesNoRemedials.Rows.Count + 1));
        }

        private void removeYesNoRemedial_Click(object sender, EventArgs e)
        {
            RemoveSelectedRows(yesNoRemedials);
        }

        /// <summary>
        /// A tick is committed at once, so it counts as an edit without leaving the cell.
        /// </summary>
        private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            var grid = (DataGridView)sender;
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// A yes/no item has no limits, so they are emptied and locked while it is one.
        /// </summary>
        private void ItemsTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!loading && e.RowIndex >= 0 && e.ColumnIndex == yesNoColumn.Index)
            {
                var row = ItemsTable.Rows[e.RowIndex];
                var yesNo = IsYesNo(row);
                if (yesNo)
                {
                    row.Cells[highLimitColumn.Index].Value = null;
                    row.Cells[lowLimitColumn.Index].Value = null;
                }
                SetLimitsReadOnly(row, yesNo);
            }
            Edited(sender, e);
        }

        /// <summary>
        /// Text that isn't a number stays in the cell for the user to correct.
        /// </summary>
        private void ItemsTable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        /// <summary>
        /// The limits keep their value in °C and are shown again in the new units.
        /// </summary>
        private void Units_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || limitsInF == unitsF.Checked)
                return;
            FinishEditIfNeeded();
            var celsius = ItemsTable.Rows.Cast<DataGridViewRow>().Select(row => new[]
            {
                ToCelsius(row.Cells[highLimitColumn.Index].Value, decimal.MaxValue),
                ToCelsius(row.Cells[lowLimitColumn.Index].Value, decimal.MinValue)
            }).ToList();
            limitsInF = unitsF.Checked;
            loading = true;
            for (var i = 0; i < celsius.Count; i++)
            {
                ItemsTable.Rows[i].Cells[highLimitColumn.Index].Value = celsius[i][0] == decimal.MaxValue ? (object)null : FromCelsius(celsius[i][0]);
                ItemsTable.Rows[i].Cells[lowLimitColumn.Index].Value = celsius[i][1] == decimal.MinValue ? (object)null : FromCelsius(celsius[i][1]);
            }
            loading = false;
            ShowLimitUnits();
            Edited(sender, e);
        }

        private void chooseImage_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = Resources.Select_Image_to_use_as_logo_on_the_report;
                openFileDialog.Filter = Resources.ImageFiles_Filter;
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                if (!SetHeaderImage(File.ReadAllBytes(openFileDialog.FileName), true))
                {
                    MessageBox.Show(this, "The file chosen is not an image that can be used.", Resources.ProductName);
                    return;
                }
                Edited(sender, e);
            }
        }

        private void removeImage_Click(object sender, EventArgs e)
        {
            SetHeaderImage(new byte[0]);
            Edited(sender, e);
        }

        private void moveColumnUp_Click(object sender, EventArgs e)
        {
            MoveColumn(-1);
        }

        private void moveColumnDown_Click(object sender, EventArgs e)
        {
            MoveColumn(1);
        }

        #endregion

        /// <summary>
        /// A limit is a number or empty: emptied in its edit, the cell holds no limit, and other
        /// text fails here, so ItemsTable_DataError keeps it in the cell for the user to correct.
        /// The grid's own conversion would refuse empty text in a cell that holds a number and take
        /// any text in one that was empty (Mono does both).
        /// </summary>
        private class LimitCell : DataGridViewTextBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                var text = (string)formattedValue;
                return text.Length == 0 ? null : (object)decimal.Parse(text, cellStyle.FormatProvider);
            }
        }
    }
}
