using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyraNia.Synchronisation;

namespace CyraNia.Editor
{
    /// <summary>
    /// The saved readings of a synchronisation in a grid, where a note can be typed against each
    /// reading. The notes form hosts it, and it can stand as an editor tab for Save, Save As and
    /// Print.
    /// </summary>
    public partial class NotesUserControl : UserControl
    {
        private IProcessSAFT theRawData;

        public NotesUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The readings shown, with any note still being typed. Setting it fills the grid with one
        /// row per saved reading and leaves the view clean.
        /// </summary>
        public IProcessSAFT TheRawData
        {
            get
            {
                readingsGrid.EndEdit();
                return theRawData;
            }
            set
            {
                theRawData = value;
                readingsGrid.Rows.Clear();
                if (value != null)
                {
                    foreach (var item in value.MapOfSavedItems.Where(r => r != null))
                    {
                        var row = readingsGrid.Rows.Add(item.TakenAtString, item.Item, item.User, item.DisplayLimitsValue,
                            item.Reading == null ? string.Empty : item.Reading.ToPrettyString(), item.NotesDetails);
                        readingsGrid.Rows[row].Tag = item;
                    }
                }
                IsDirty = false;
            }
        }

        /// <summary>
        /// The report PDFs the readings came from and are saved to.
        /// </summary>
        public string[] FileName { get; set; }

        /// <summary>
        /// Whether a note has changed since the readings were loaded or saved.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// A typed note arrives as text. It is stored on its reading, and the cell gets the
        /// reading's notes details back so the remedial action is drawn above the note again.
        /// </summary>
        private void readingsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != notesColumn.Index)
                return;
            var cell = readingsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            var item = readingsGrid.Rows[e.RowIndex].Tag as SavedItem;
            if (item == null || cell.Value is SavedItem.SavedItemNotesDetails)
                return;
            item.Notes = cell.Value as string ?? string.Empty;
            IsDirty = true;
            cell.Value = item.NotesDetails;
        }

        /// <summary>
        /// Prints the readings with their remedial actions and notes, shown first in a print
        /// preview from which they can be sent to a printer.
        /// </summary>
        public static void DoPrint(NotesUserControl notes, IWin32Window owner)
        {
            if (notes == null || notes.TheRawData == null)
                return;
            var rows = notes.TheRawData.MapOfSavedItems.Where(r => r != null).ToList();
            var next = 0;
            using (var document = new PrintDocument())
            using (var preview = new PrintPreviewDialog())
            {
                document.DocumentName = notes.FileName != null && notes.FileName.Length > 0
                    ? Path.GetFileName(notes.FileName[0])
                    : notes.TheRawData.InstrumentName;
                document.DefaultPageSettings.Landscape = true;
                document.BeginPrint += (s, e) => next = 0;
                document.PrintPage += (s, e) => next = PrintPage(notes.TheRawData, rows, next, e);
                preview.Document = document;
                preview.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Draws a title, the column headings and as many rows from first on as fit the page, and
        /// returns the row the next page starts with.
        /// </summary>
        private static int PrintPage(IProcessSAFT data, IList<SavedItem> rows, int first, PrintPageEventArgs e)
        {
            float[] widths = { 0.15f, 0.2f, 0.12f, 0.1f, 0.1f, 0.33f };
            using (var font = new Font(FontFamily.GenericSansSerif, 9))
            using (var bold = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold))
            {
                var bounds = e.MarginBounds;
                System.Func<Font, string[], float> measure = (f, texts) => texts.Select((c, i) =>
                    e.Graphics.MeasureString(c ?? string.Empty, f, (int)(widths[i] * bounds.Width)).Height).Max();
                float y = bounds.Top;
                e.Graphics.DrawString(data.InstrumentName + " - " + ProcessSAFT.MakeDateString(data, data.Captured),
                    bold, Brushes.Black, bounds.Left, y);
                y += bold.GetHeight(e.Graphics) * 2;
                string[] headings = { "Date/Time", "Item", "User", "Limits", "Reading", "Remedial Action / Notes" };
                y = PrintRow(e.Graphics, bold, bounds, widths, y, measure(bold, headings), headings);

                var row = first;
                for (; row < rows.Count; row++)
                {
                    var item = rows[row];
                    var notes = string.IsNullOrEmpty(item.RemedialChosen)
                        ? item.Notes
                        : item.RemedialChosen + (string.IsNullOrEmpty(item.Notes) ? string.Empty : "\n" + item.Notes);
                    string[] cells = { item.TakenAtString, item.Item, item.User, item.DisplayLimitsValue.Trim(),
                        item.Reading == null ? string.Empty : item.Reading.ToPrettyString(), notes };
                    // A row that doesn't fit goes to the next page, unless it is the page's first.
                    var height = measure(font, cells);
                    if (row > first && y + height > bounds.Bottom)
                        break;
                    y = PrintRow(e.Graphics, font, bounds, widths, y, height, cells);
                }
                e.HasMorePages = row < rows.Count;
                return row;
            }
        }

        /// <summary>
        /// Draws one row of wrapped cells and a rule under it; returns the top of the next row.
        /// </summary>
        private static float PrintRow(Graphics graphics, Font font, Rectangle bounds, float[] widths, float y, float height, params string[] cells)
        {
            float x = bounds.Left;
            for (var i = 0; i < cells.Length; i++)
            {
                var width = widths[i] * bounds.Width;
                graphics.DrawString(cells[i] ?? string.Empty, font, Brushes.Black, new RectangleF(x, y, width, height));
                x += width;
            }
            y += height + 2;
            graphics.DrawLine(Pens.Gray, bounds.Left, y, bounds.Right, y);
            return y + 2;
        }
    }
}
