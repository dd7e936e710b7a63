// Stand-in for GemBox.Spreadsheet's ExcelFile (an outside library no registry serves): a workbook of named
// worksheets that NPOI writes out as a real Excel 97-2003 (.xls) file.
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// A workbook, kept as an NPOI HSSF workbook until it is saved.
    /// </summary>
    public class ExcelFile
    {
        private readonly HSSFWorkbook workbook = new HSSFWorkbook();
        private readonly Dictionary<string, ICellStyle> stylesByFormat = new Dictionary<string, ICellStyle>();

        public ExcelFile()
        {
            Worksheets = new ExcelWorksheetCollection(this);
        }

        /// <summary>
        /// The worksheets, in the order they were added.
        /// </summary>
        public ExcelWorksheetCollection Worksheets { get; private set; }

        /// <summary>
        /// Writes the workbook to <paramref name="fileName"/> as an .xls file, replacing any file there.
        /// Throws, as the file system does, when the file cannot be written.
        /// </summary>
        public void SaveXls(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        internal HSSFWorkbook Workbook
        {
            get { return workbook; }
        }

        /// <summary>
        /// One cell style for each number format, shared by all cells that use it: an .xls file holds at
        /// most about 4000 styles.
        /// </summary>
        internal ICellStyle StyleFor(string numberFormat)
        {
            ICellStyle style;
            if (!stylesByFormat.TryGetValue(numberFormat, out style))
            {
                style = workbook.CreateCellStyle();
                style.DataFormat = workbook.CreateDataFormat().GetFormat(numberFormat);
                stylesByFormat.Add(numberFormat, style);
            }
            return style;
        }
    }

    /// <summary>
    /// The worksheets of an <see cref="ExcelFile"/>.
    /// </summary>
    public class ExcelWorksheetCollection
    {
        private readonly ExcelFile file;

        internal ExcelWorksheetCollection(ExcelFile file)
        {
            this.file = file;
        }

        /// <summary>
        /// Adds an empty worksheet named <paramref name="name"/> after the others.
        /// </summary>
        public ExcelWorksheet Add(string name)
        {
            return new ExcelWorksheet(file, file.Workbook.CreateSheet(name));
        }
    }
}
