// Stand-in for GemBox.Spreadsheet's ExcelCell and CellStyle (an outside library no registry serves), over an
// NPOI cell.
using System;
using NPOI.SS.UserModel;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// One cell of a worksheet.
    /// </summary>
    public class ExcelCell
    {
        private readonly ICell cell;

        internal ExcelCell(ExcelFile file, ICell cell)
        {
            this.cell = cell;
            Style = new CellStyle(file, cell);
        }

        /// <summary>
        /// The cell's value: a string is stored as text, a DateTime as an Excel date and any other number
        /// as a number; null empties the cell. A date shows as a date once <see cref="Style"/> gives it a
        /// date format.
        /// </summary>
        public object Value
        {
            set
            {
                if (value == null)
                    cell.SetCellType(CellType.Blank);
                else if (value is string)
                    cell.SetCellValue((string) value);
                else if (value is DateTime)
                    cell.SetCellValue((DateTime) value);
                else
                    cell.SetCellValue(Convert.ToDouble(value));
            }
        }

        /// <summary>
        /// How the cell's value is shown.
        /// </summary>
        public CellStyle Style { get; private set; }
    }

    /// <summary>
    /// The formatting of one cell.
    /// </summary>
    public class CellStyle
    {
        private readonly ExcelFile file;
        private readonly ICell cell;

        internal CellStyle(ExcelFile file, ICell cell)
        {
            this.file = file;
            this.cell = cell;
        }

        /// <summary>
        /// The Excel number format, e.g. "dd/mm/yyyy hh:mm:ss" or "####0.0".
        /// </summary>
        public string NumberFormat
        {
            set { cell.CellStyle = file.StyleFor(value); }
        }
    }
}
