using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace FireFormCode
{
    /// <summary>
    /// Sends PDF pages to the default printer, moved and stretched to meet the forms on pre-printed paper.
    /// </summary>
    public class Render
    {
        private readonly List<string> paths;
        private readonly PointF offset;
        private readonly SizeF sizeOffset;

        /// <summary>
        /// The list is kept as given. PrintPdf deletes its files.
        /// </summary>
        public Render(List<string> paths, PointF offset, SizeF sizeOffset)
        {
            this.paths = paths;
            this.offset = offset;
            this.sizeOffset = sizeOffset;
        }

        /// <summary>
        /// Prints every page of the files, in order, as one job with lp, then deletes the files.
        /// </summary>
        public void PrintPdf()
        {
            //Scales such as 1.015 need more than iText's default two decimals to keep the form in place
            ByteBuffer.HighPrecision = true;
            // A new GUID name keeps concurrent jobs apart.
            var print_file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            using (var file = new FileStream(print_file, FileMode.Create))
            {
                var document = new Document();
                var writer = PdfWriter.GetInstance(document, file);
                document.Open();
                foreach (var path in this.paths)
                {
                    var reader = new PdfReader(path);
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                    {
                        var page_size = reader.GetPageSize(i);
                        // The size applies from the next page, so it must be set before NewPage.
                        document.SetPageSize(page_size);
                        document.NewPage();

                        //Stretch from the top left corner, then move: positive Y goes down the paper
                        var scale_x = (page_size.Width + this.sizeOffset.Width) / page_size.Width;
                        // With a 612 x 792 page and a size offset of (6, 12), scale_x = 618/612
                        // and scale_y = 804/792. A zero-sized page would divide by zero.
                        var scale_y = (page_size.Height + this.sizeOffset.Height) / page_size.Height;
                        var move_x = this.offset.X - page_size.Left * (scale_x - 1);
                        // The stretch keeps the top edge at 792 by moving down by 792 * 12/792 =
                        // 12. With offset Y 20, move_y = -32.
                        var move_y = -this.offset.Y - page_size.Top * (scale_y - 1);
                        writer.DirectContent.AddTemplate(writer.GetImportedPage(reader, i), scale_x, 0, 0, scale_y, move_x, move_y);
                    }
                    reader.Close();
                }
                document.Close();
            }

            // lp is found on PATH. Passing the arguments as a list avoids quoting the path.
            var lp = Process.Start(new ProcessStartInfo("lp", new[] { print_file }) { UseShellExecute = false });
            // Waits so that no file is deleted while lp still reads it.
            lp.WaitForExit();
            // The files are deleted before the exit code is checked, so they are gone even when lp
            // fails.
            File.Delete(print_file);
            foreach (var path in this.paths)
            {
                File.Delete(path);
            }
            if (lp.ExitCode != 0)
            {
                throw new Exception("lp failed with exit code " + lp.ExitCode);
            }
        }
    }
}
