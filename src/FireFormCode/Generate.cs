using System.Collections.Generic;
using System.IO;
using FireFormInterfaces;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace FireFormCode
{
    /// <summary>
    /// Fills copies of a one-page PDF form template and gathers the filled pages.
    /// </summary>
    public class Generate
    {
        private readonly byte[] template;
        private readonly bool isDraft;
        private readonly bool prePrinted;
        private readonly List<byte[]> pages = new List<byte[]>();

        /// <summary>
        /// The template is read from its current position into bytes so that every page can open
        /// its own reader. The stream is not disposed here.
        /// </summary>
        public Generate(Stream template, bool isDraft, bool prePrinted)
        {
            var ms = new MemoryStream();
            template.CopyTo(ms);
            this.template = ms.ToArray();
            this.isDraft = isDraft;
            this.prePrinted = prePrinted;
        }

        /// <summary>
        /// Fills a fresh copy of the template with the data (names that the template lacks are skipped) and flattens it.
        /// </summary>
        public void ApplyDataToPage(List<FieldData> data)
        {
            // A new reader per call keeps each filled copy independent of the ones before it.
            var reader = new PdfReader(this.template);
            if (this.prePrinted)
            {
                //The paper carries the form already: only the values print
                reader.SetPageContent(1, new byte[0]);
            }

            var ms = new MemoryStream();
            var stamper = new PdfStamper(reader, ms);
            foreach (var field in data)
            {
                // A null value is set as an empty string.
                stamper.AcroFields.SetField(field.Name, field.Value ?? string.Empty);
            }
            // Flattening turns the fields into page content, so copies of one template, whose
            // field names clash, can be merged into one PDF.
            stamper.FormFlattening = true;

            if (this.isDraft)
            {
                // Centred and turned 45 degrees. On a 612 x 792 page the text centres on (306,
                // 396).
                var page_size = reader.GetPageSize(1);
                var content = stamper.GetOverContent(1);
                content.BeginText();
                content.SetGrayFill(0.6f);
                content.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.WINANSI, false), 120);
                content.ShowTextAligned(Element.ALIGN_CENTER, "DRAFT", page_size.Width / 2, page_size.Height / 2, 45);
                content.EndText();
            }

            // Close writes the filled page into ms, so ToArray must come after it.
            stamper.Close();
            reader.Close();
            this.pages.Add(ms.ToArray());
        }

        /// <summary>
        /// Writes every page applied so far, in order, as one PDF.
        /// </summary>
        public void Save(string path)
        {
            using (var file = new FileStream(path, FileMode.Create))
            {
                var document = new Document();
                var copy = new PdfCopy(document, file);
                document.Open();
                foreach (var page in this.pages)
                {
                    var reader = new PdfReader(page);
                    //Flattened: the form's emptied AcroForm would be left as a dangling reference by PdfCopy
                    reader.Catalog.Remove(PdfName.Acroform);
                    // Only page 1 is taken, as the template has one page.
                    copy.AddPage(copy.GetImportedPage(reader, 1));
                    reader.Close();
                }
                document.Close();
            }
        }

        /// <summary>
        /// Writes each page applied so far to a temporary PDF of its own and returns their paths, in order.
        /// </summary>
        public List<string> SaveToFiles()
        {
            // The caller owns the temporary files. PrintPdf deletes them. With no pages applied,
            // the list is empty.
            var paths = new List<string>();
            foreach (var page in this.pages)
            {
                var path = Path.GetTempFileName();
                File.WriteAllBytes(path, page);
                paths.Add(path);
            }
            return paths;
        }
    }
}
