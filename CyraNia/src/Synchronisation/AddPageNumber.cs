/*
 * Stamps a grey "Page N of M" footer on each page of an iTextSharp PDF. M is unknown while pages
 * are being written, so every footer places the same template, and the template's text is written
 * once when the document closes.
 */
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CyraNia.Synchronisation
{
    public class AddPageNumber : PdfPageEventHelper
    {
        private BaseFont bf;
        private PdfContentByte cb;
        public int maxPage;
        private PdfTemplate template;

        public override void OnOpenDocument(PdfWriter writer, iTextSharp.text.Document document)
        {
            try
            {
                bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED);
                cb = writer.DirectContent;
                // Each footer draws this shared template, and its content is only filled in
                // OnCloseDocument.
                template = cb.CreateTemplate(50, 50);
            }
            catch (DocumentException)
            {
            }
            catch (IOException)
            {
            }
        }

        public override void OnCloseDocument(PdfWriter writer, iTextSharp.text.Document document)
        {
            base.OnCloseDocument(writer, document);
            template.BeginText();
            template.SetFontAndSize(bf, 8);
            template.SetTextMatrix(0, 0);
            // At close the writer's page number is one past the last page, so five pages give 6 -
            // 1 = 5; maxPage keeps the same total for callers.
            template.ShowText(string.Empty + (writer.PageNumber - 1));
            template.EndText();
            maxPage = writer.PageNumber - 1;
        }

        public override void OnEndPage(PdfWriter writer, iTextSharp.text.Document document)
        {
            int pageN = writer.PageNumber;
            string text = "Page " + pageN + " of ";
            // The template goes right after "Page N of ", so the width of that text in 8-point
            // Helvetica sets the template's offset.
            var textBase = bf.GetWidthPoint(text, 8);
            var pageSize = document.PageSize;

            cb.SetRgbColorFill(100, 100, 100);

            cb.BeginText();
            cb.SetFontAndSize(bf, 8);
            cb.SetTextMatrix(pageSize.GetLeft(40), pageSize.GetBottom(30));
            cb.ShowText(text);
            cb.EndText();
            cb.AddTemplate(template, pageSize.GetLeft(40) + textBase, pageSize.GetBottom(30));
        }
    }
}
