using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.xmp;
using NLog;
using TORLANOR.CyraNia.Packets;
using CyraNia.Editor;

namespace CyraNia.Synchronisation
{
    /// <summary>
    /// Writes the report of one checklist's saved readings as a PDF: the checklist's header image
    /// and lines, company, location and name, the device and when it was synchronised, and a table
    /// of the readings in the checklist's column order. The readings also travel inside the PDF as
    /// an attached .saftrd file, which ImportFromPDF reads back.
    /// </summary>
    internal static class SaveToPDF
    {
        private static readonly Logger Log = LogManager.GetLogger("SaveToPDF");

        /// <summary>
        /// Creator written into every report. The editor opens a PDF as a report only when its
        /// Creator holds "saf-t" or "agent".
        /// </summary>
        internal const string Creator = "CyraNia SAF-T Agent";

        /// <summary>
        /// Writes the report for one checklist to filename, replacing any file there. Returns the
        /// number of pages written, or 0 when the report could not be written.
        /// </summary>
        internal static int Save(IProcessSAFT info, string filename, ChecklistPosition checklist)
        {
            try
            {
                var checklistInfo = info.Checklists[checklist];
                var readings = info.MapOfSavedItems.Where(r => r != null && r.ChecklistNumber == checklist).ToList();
                // The whole report is built in memory first, so a failure leaves any earlier file
                // untouched and a report can be written over the PDF it was read from.
                using (var stream = new MemoryStream())
                {
                    var document = new iTextSharp.text.Document(PageSize.A4.Rotate(), 36, 36, 36, 54);
                    var writer = PdfWriter.GetInstance(document, stream);
                    var pageNumbers = new AddPageNumber();
                    writer.PageEvent = pageNumbers;
                    document.AddCreator(Creator);
                    document.AddTitle(checklistInfo.ChecklistName ?? string.Empty);
                    document.AddAuthor(info.InstrumentName ?? string.Empty);
                    writer.XmpMetadata = MakeXmpMetadata(checklistInfo);
                    document.Open();

                    AddHeader(document, info, checklistInfo);
                    document.Add(MakeReadingsTable(info, checklistInfo, readings));

                    var attachment = Path.GetFileNameWithoutExtension(filename) + ".saftrd";
                    var fileSpecification = PdfFileSpecification.FileEmbedded(writer, attachment, attachment,
                        ProcessSAFT.GetSerializableForm(info, checklist));
                    writer.AddFileAttachment(fileSpecification);

                    document.Close();
                    File.WriteAllBytes(filename, stream.ToArray());
                    return pageNumbers.maxPage;
                }
            }
            catch (Exception ex)
            {
                Log.LogSafTException(ex);
                return 0;
            }
        }

        /// <summary>
        /// The checklist's name and location as XMP, in the saft schema.
        /// </summary>
        private static byte[] MakeXmpMetadata(IProcessSAFTChecklist checklistInfo)
        {
            using (var xmpStream = new MemoryStream())
            {
                var schema = new XmpSaftSchema();
                schema.AddConfiguration(checklistInfo.ChecklistName ?? string.Empty);
                schema.AddLocation(checklistInfo.Location ?? string.Empty);
                var xmp = new XmpWriter(xmpStream);
                xmp.AddRdfDescription(schema);
                xmp.Close();
                return xmpStream.ToArray();
            }
        }

        /// <summary>
        /// Header image on the left; header lines, company, location, checklist, device and
        /// synchronisation time on the right. An image that can't be read is left out.
        /// </summary>
        private static void AddHeader(iTextSharp.text.Document document, IProcessSAFT info, IProcessSAFTChecklist checklistInfo)
        {
            var header = new PdfPTable(2) { WidthPercentage = 100 };
            header.SetWidths(new[] { 1f, 3f });

            var imageCell = new PdfPCell { Border = Rectangle.NO_BORDER };
            if (info.HeaderImage != null && info.HeaderImage.Length > 0)
            {
                try
                {
                    var image = Image.GetInstance(info.HeaderImage);
                    image.ScaleToFit(180, 90);
                    imageCell.AddElement(image);
                }
                catch (Exception ex)
                {
                    Log.Warn("Header image left out of the report: " + ex.Message);
                }
            }
            header.AddCell(imageCell);

            var boldFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 12);
            var plainFont = FontFactory.GetFont(FontFactory.HELVETICA, 10);
            var textCell = new PdfPCell { Border = Rectangle.NO_BORDER };
            if (checklistInfo.HeaderLines != null)
            {
                foreach (var line in checklistInfo.HeaderLines.Where(l => !string.IsNullOrEmpty(l)))
                {
                    textCell.AddElement(new Paragraph(line.Trim('\0'), boldFont));
                }
            }
            textCell.AddElement(new Paragraph("Company: " + checklistInfo.Company, plainFont));
            textCell.AddElement(new Paragraph("Location: " + checklistInfo.Location, plainFont));
            textCell.AddElement(new Paragraph("Checklist: " + checklistInfo.ChecklistName, plainFont));
            textCell.AddElement(new Paragraph("Synchronised from " + info.InstrumentName + " at " +
                                              ProcessSAFT.MakeDateString(info, info.Captured), plainFont));
            header.AddCell(textCell);
            header.SpacingAfter = 12;
            document.Add(header);
        }

        /// <summary>
        /// One column per column position the checklist sets, in position order; when it sets
        /// none, the standard order. Failed readings are shown in red on pink.
        /// </summary>
        private static PdfPTable MakeReadingsTable(IProcessSAFT info, IProcessSAFTChecklist checklistInfo, System.Collections.Generic.IList<SavedItem> readings)
        {
            var columns = new[]
            {
                new { Position = checklistInfo.DateTimeColumnPosition, Type = ProcessSAFT.PDFColumnTypes.Date },
                new { Position = checklistInfo.ItemColumnPosition, Type = ProcessSAFT.PDFColumnTypes.Item },
                new { Position = checklistInfo.UserColumnPosition, Type = ProcessSAFT.PDFColumnTypes.User },
                new { Position = checklistInfo.HighLimitColumnPosition, Type = ProcessSAFT.PDFColumnTypes.High },
                new { Position = checklistInfo.LowLimitColumnPosition, Type = ProcessSAFT.PDFColumnTypes.Low },
                new { Position = checklistInfo.ReadingColumnPosition, Type = ProcessSAFT.PDFColumnTypes.Reading },
                new { Position = checklistInfo.NoteColumnPosition, Type = ProcessSAFT.PDFColumnTypes.Notes }
            };
            var order = columns.Where(c => c.Position >= 0).OrderBy(c => c.Position).Select(c => c.Type).ToArray();
            if (order.Length == 0)
            {
                order = columns.Select(c => c.Type).ToArray();
            }

            var table = new PdfPTable(order.Length) { WidthPercentage = 100, HeaderRows = 1 };
            table.SetWidths(order.Select(ColumnWidth).ToArray());
            var headingFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9, BaseColor.White);
            foreach (var column in order)
            {
                table.AddCell(new PdfPCell(new Phrase(ColumnHeading(column), headingFont)) { BackgroundColor = BaseColor.DarkGray });
            }

            var plainFont = FontFactory.GetFont(FontFactory.HELVETICA, 9);
            var boldFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9);
            var failedFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 9, BaseColor.Red);
            foreach (var reading in readings)
            {
                var failed = HasFailed(reading);
                foreach (var column in order)
                {
                    var cell = new PdfPCell();
                    switch (column)
                    {
                        case ProcessSAFT.PDFColumnTypes.Date:
                            cell.Phrase = new Phrase(ProcessSAFT.MakeDateString(info, reading.TakenAt), plainFont);
                            break;
                        case ProcessSAFT.PDFColumnTypes.Item:
                            cell.Phrase = new Phrase(reading.Item, plainFont);
                            break;
                        case ProcessSAFT.PDFColumnTypes.User:
                            cell.Phrase = new Phrase(reading.User, plainFont);
                            break;
                        case ProcessSAFT.PDFColumnTypes.High:
                            cell.Phrase = new Phrase(LimitText(reading.HighLimit, reading.Reading), plainFont);
                            break;
                        case ProcessSAFT.PDFColumnTypes.Low:
                            cell.Phrase = new Phrase(LimitText(reading.LowLimit, reading.Reading), plainFont);
                            break;
                        case ProcessSAFT.PDFColumnTypes.Reading:
                            cell.Phrase = new Phrase(reading.Reading == null ? string.Empty : reading.Reading.ToPrettyString(),
                                failed ? failedFont : plainFont);
                            if (failed)
                            {
                                cell.BackgroundColor = new BaseColor(255, 220, 220);
                            }
                            break;
                        case ProcessSAFT.PDFColumnTypes.Notes:
                            var notes = new Phrase();
                            if (!string.IsNullOrEmpty(reading.RemedialChosen))
                            {
                                notes.Add(new Chunk(reading.RemedialChosen + (string.IsNullOrEmpty(reading.Notes) ? string.Empty : "\n"), boldFont));
                            }
                            notes.Add(new Chunk(reading.Notes ?? string.Empty, plainFont));
                            cell.Phrase = notes;
                            break;
                    }
                    table.AddCell(cell);
                }
            }
            return table;
        }

        private static string ColumnHeading(ProcessSAFT.PDFColumnTypes column)
        {
            switch (column)
            {
                case ProcessSAFT.PDFColumnTypes.Date:
                    return "Date/Time";
                case ProcessSAFT.PDFColumnTypes.Item:
                    return "Item";
                case ProcessSAFT.PDFColumnTypes.User:
                    return "User";
                case ProcessSAFT.PDFColumnTypes.High:
                    return "High Limit";
                case ProcessSAFT.PDFColumnTypes.Low:
                    return "Low Limit";
                case ProcessSAFT.PDFColumnTypes.Reading:
                    return "Reading";
                default:
                    return "Remedial Action / Notes";
            }
        }

        private static float ColumnWidth(ProcessSAFT.PDFColumnTypes column)
        {
            switch (column)
            {
                case ProcessSAFT.PDFColumnTypes.Date:
                    return 14f;
                case ProcessSAFT.PDFColumnTypes.Item:
                    return 18f;
                case ProcessSAFT.PDFColumnTypes.User:
                    return 12f;
                case ProcessSAFT.PDFColumnTypes.Notes:
                    return 30f;
                default:
                    return 8f;
            }
        }

        /// <summary>
        /// A yes/no item shows YES/NO in place of its limits.
        /// </summary>
        private static string LimitText(SAFTTemperature limit, SAFTTemperature reading)
        {
            if (limit == null)
            {
                return string.Empty;
            }
            if (limit.IsYesNo || (reading != null && (reading.isYes || reading.isNo)))
            {
                return Properties.Resources.YES_NO;
            }
            return limit.ToPrettyString();
        }

        /// <summary>
        /// The export's Pass/Fail rule: a yes/no answer fails on No, an error fails, and a
        /// temperature passes only strictly between its limits.
        /// </summary>
        private static bool HasFailed(SavedItem reading)
        {
            if (reading.Reading == null || reading.Reading.IsError || reading.Reading.isNo)
            {
                return true;
            }
            if (reading.Reading.isYes)
            {
                return false;
            }
            if (reading.HighLimit == null || reading.LowLimit == null)
            {
                return false;
            }
            return !(reading.Reading.ToDecimal() > reading.LowLimit.ToDecimal()
                     && reading.Reading.ToDecimal() < reading.HighLimit.ToDecimal());
        }
    }
}
