/*
 * Tests the 2025 1099-NEC print classes by rendering forms and reading the PDFs back with PdfPig
 * to check words, their order and their positions. Theories run over the four copy classes. Facts
 * cover Copy A layouts, draft output on pre-printed paper, input with no 1099-NEC, and the offsets
 * in printed jobs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using FireFormInterfaces;
using FireFormData.Forms2025;
using FireFormCode;
using FireFormPDF.Forms2025;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace FireFormPDF.Tests
{
    /// <summary>
    /// The print classes' jobs, read back with PdfPig. The printer is stubs/lp, which keeps each job in LP_SPOOL.
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// Putting the stubs folder first on PATH makes Process.Start find the stub lp before any
        /// real one.
        /// </summary>
        static PrintTests()
        {
            var stubs = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// Pairs each class with the label expected right after the word "Copy".
        /// </summary>
        public static TheoryData<Type, string> Classes => new TheoryData<Type, string>
        {
            { typeof(Print_5110_1099NEC_2025_CopyA_Output), "A" },
            { typeof(Print_5111_1099NEC_2025_CopyB_Backer_FrVwing), "B" },
            { typeof(Print_5112_1099NEC_2025_Copy1_FrVwing), "1" },
            { typeof(Print_5112_1099NEC_2025_Copy2_FrVwing), "2" },
        };

        /// <summary>
        /// Box 1 is 1234.5, so tests look for "1234.50". The recipient name shows which form a word
        /// came from.
        /// </summary>
        private static _1099_NEC Form(string recipient)
        {
            return new _1099_NEC { PayerName = "Acme", RecipientName = recipient, NonemployeeCompensation = 1234.5m, DirectSales = true };
        }

        private static List<Page> Pages(Stream pdf)
        {
            using (var document = PdfDocument.Open(pdf))
            {
                return document.GetPages().ToList();
            }
        }

        private static List<string> Texts(Page page)
        {
            return page.GetWords().Select(q => q.Text).ToList();
        }

        [Theory]
        [MemberData(nameof(Classes))]
        public void PrintToPDF_FillsEachCopysPagesWithTheFormsValues(Type type, string copy)
        {
            // A German culture would write 1234,50, so finding "1234.50" shows that amounts ignore
            // the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var printer = (IPrint)Activator.CreateInstance(type);

            var pages = Pages(printer.PrintToPDF(new List<object> { Form("Roe"), Form("Doe") }, new PrintParameters()));

            var recipients = pages.SelectMany(q => Texts(q).Where(t => t == "Roe" || t == "Doe")).ToList();
            Assert.Equal(new[] { "Roe", "Doe" }, recipients);
            // Copy A fits both forms on one page, while every other copy gives each form its own
            // page.
            Assert.Equal(copy == "A" ? 1 : 2, pages.Count);
            foreach (var page in pages)
            {
                var texts = Texts(page);
                Assert.Equal(copy, texts[texts.IndexOf("Copy") + 1]);
                Assert.Contains("1234.50", texts);
                Assert.DoesNotContain("DRAFT", page.Text);
            }
        }

        [Fact]
        public void PrintToPDF_CopyAAgencyPutsThreeRecipientsAPageInSlotOrderWithTheirSlotsDefaultData()
        {
            // The string should be skipped, leaving four forms: three on page one and one on page
            // two.
            var forms = new List<object> { Form("R1"), Form("R2"), Form("R3"), Form("R4"), "not a 1099-NEC" };
            var parameters = new PrintParameters { FormKind = PrintParameters.FormKindEnum.Agency };
            // This default targets slot 2's account number. The next default names a field the
            // template lacks, which must not stop printing.
            parameters.DefaultData.Add(new FieldData { Name = "AccountNumber#2", Value = "DEF2" });
            parameters.DefaultData.Add(new FieldData { Name = "NoSuchField#1", Value = "NONE" });

            var pages = Pages(new Print_5110_1099NEC_2025_CopyA_Output().PrintToPDF(forms, parameters));

            var marks = new[] { "R1", "R2", "R3", "R4", "DEF2" };
            Assert.Equal(2, pages.Count);
            // Descending bottom reads top to bottom, so DEF2 sits between the second and third
            // recipients, in slot 2.
            var top_down = pages[0].GetWords().Where(q => marks.Contains(q.Text)).OrderByDescending(q => q.BoundingBox.Bottom);
            Assert.Equal(new[] { "R1", "R2", "DEF2", "R3" }, top_down.Select(q => q.Text));
            Assert.Equal(new[] { "R4" }, Texts(pages[1]).Where(q => marks.Contains(q)));
        }

        [Fact]
        public void PrintToPDF_CopyATaxpayerRepeatsEachRecipientThreeTimesOnItsOwnPage()
        {
            var parameters = new PrintParameters { FormKind = PrintParameters.FormKindEnum.Taxpayer };

            var pages = Pages(new Print_5110_1099NEC_2025_CopyA_Output().PrintToPDF(new List<object> { Form("Roe"), Form("Doe") }, parameters));

            Assert.Equal(2, pages.Count);
            // The Taxpayer kind fills all three slots with one recipient.
            Assert.Equal(3, Texts(pages[0]).Count(q => q == "Roe"));
            Assert.Equal(3, Texts(pages[1]).Count(q => q == "Doe"));
        }

        [Fact]
        public void PrintToPDF_DraftOnPrePrintedPaperPrintsDraftAndTheValuesWithoutTitleOrLabels()
        {
            var parameters = new PrintParameters { IsDraft = true, PrintType = PrintParameters.PrintTypeEnum.PrePrinted };

            var page = Pages(new Print_5111_1099NEC_2025_CopyB_Backer_FrVwing().PrintToPDF(new List<object> { Form("Roe") }, parameters))[0];

            var texts = Texts(page);
            Assert.Contains("DRAFT", page.Text);
            Assert.Contains("Roe", texts);
            // On pre-printed paper only values print, so the title and labels are absent while
            // DRAFT still shows.
            Assert.DoesNotContain("Copy", texts);
            Assert.DoesNotContain("Payer's", texts);
        }

        [Fact]
        public void PrintAndPrintToPDF_ThrowWhenNoFormIsA1099NEC()
        {
            var printer = new Print_5112_1099NEC_2025_Copy1_FrVwing();
            var forms = new List<object> { "not a 1099-NEC" };

            Assert.Equal("No printable forms found", Assert.Throws<Exception>(() => printer.PrintToPDF(forms, new PrintParameters())).Message);
            Assert.Equal("No printable forms found", Assert.Throws<Exception>(() => printer.Print(forms, new PrintParameters())).Message);
        }

        [Theory]
        [MemberData(nameof(Classes))]
        public void Print_SpoolsOneJobWithThePagesMovedAndStretchedByTheOffsets(Type type, string _)
        {
            // A fresh folder passed through LP_SPOOL isolates the job the stub keeps.
            var spool = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("LP_SPOOL", spool);
            var forms = new List<object> { Form("Roe"), Form("Doe") };
            var parameters = new PrintParameters { PrePrintedOffset = new PointF(10, 20), PrePrintedSizeOffset = new SizeF(6, 12) };
            var printer = Activator.CreateInstance(type);
            // The PDF of the same forms gives the reference positions.
            var expected = Pages(((IPrint)printer).PrintToPDF(forms, parameters));

            ((IPhysicalPrint)printer).Print(forms, parameters);

            // Exactly one spooled file means that all pages went out as one job.
            var job = Assert.Single(Directory.GetFiles(spool));
            var printed = Pages(File.OpenRead(job));
            Assert.Equal(expected.Count, printed.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                var before = expected[i].GetWords().First(q => q.Text == "Roe" || q.Text == "Doe").BoundingBox;
                var after = printed[i].GetWords().First(q => q.Text == "Roe" || q.Text == "Doe").BoundingBox;
                // Width offset 6 scales X by 618/612, then offset X moves right by 10: a word at
                // 100 lands near 110.98.
                Assert.Equal(before.Left * 618 / 612 + 10, after.Left, 1);
                // Height offset 12 scales Y by 804/792 around the fixed top, which lowers content
                // by 12, and offset Y lowers it by 20 more.
                Assert.Equal(before.Bottom * 804 / 792 - 20 - 12, after.Bottom, 1);
                // The page keeps its 612-point width; only the content stretches.
                Assert.Equal(612, printed[i].Width);
            }
        }

        [Fact]
        public void Render_ThrowsWhenLpFailsAndStillDeletesItsFiles()
        {
            var pdf = new MemoryStream();
            new Print_5111_1099NEC_2025_CopyB_Backer_FrVwing().PrintToPDF(new List<object> { Form("Roe") }, new PrintParameters()).CopyTo(pdf);
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, pdf.ToArray());
            // With LP_SPOOL cleared, the stub lp is expected to exit nonzero.
            Environment.SetEnvironmentVariable("LP_SPOOL", null);

            Assert.Throws<Exception>(() => new Render(new List<string> { path }, PointF.Empty, SizeF.Empty).PrintPdf());
            // Render deletes its inputs before it checks the exit code.
            Assert.False(File.Exists(path));
        }
    }
}
