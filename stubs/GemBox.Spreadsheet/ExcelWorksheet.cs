// Stand-in for GemBox.Spreadsheet's ExcelWorksheet, its cells and its columns (an outside library no registry
// serves), over an NPOI sheet.
using NPOI.SS.UserModel;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// One worksheet of an <see cref="ExcelFile"/>.
    /// </summary>
    public class ExcelWorksheet
    {
        internal ExcelWorksheet(ExcelFile file, ISheet sheet)
        {
            Cells = new CellRange(file, sheet);
            Columns = new ExcelColumnCollection(sheet);
        }

        /// <summary>
        /// All cells of the worksheet, by zero-based row and column.
        /// </summary>
        public CellRange Cells { get; private set; }

        /// <summary>
        /// The columns of the worksheet, by zero-based index.
        /// </summary>
        public ExcelColumnCollection Columns { get; private set; }
    }

    /// <summary>
    /// The cells of a worksheet.
    /// </summary>
    public class CellRange
    {
        private readonly ExcelFile file;
        private readonly ISheet sheet;

        internal CellRange(ExcelFile file, ISheet sheet)
        {
            this.file = file;
            this.sheet = sheet;
        }

        /// <summary>
        /// The cell at zero-based <paramref name="row"/> and <paramref name="column"/>; it is created
        /// empty when first asked for.
        /// </summary>
        public ExcelCell this[int row, int column]
        {
            get
            {
                IRow sheetRow = sheet.GetRow(row) ?? sheet.CreateRow(row);
                return new ExcelCell(file, sheetRow.GetCell(column) ?? sheetRow.CreateCell(column));
            }
        }
    }

    /// <summary>
    /// The columns of a worksheet.
    /// </summary>
    public class ExcelColumnCollection
    {
        private readonly ISheet sheet;

        internal ExcelColumnCollection(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public ExcelColumn this[int index]
        {
            get { return new ExcelColumn(sheet, index); }
        }
    }

    /// <summary>
    /// One column of a worksheet.
    /// </summary>
    public class ExcelColumn
    {
        private readonly ISheet sheet;
        private readonly int index;

        internal ExcelColumn(ISheet sheet, int index)
        {
            this.sheet = sheet;
            this.index = index;
        }

        /// <summary>
        /// Widens or narrows the column to fit the widest value now in it, as formatted.
        /// </summary>
        public void AutoFit()
        {
            sheet.AutoSizeColumn(index);
        }
    }
}
