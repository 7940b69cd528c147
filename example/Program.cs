/*
 * Writes and prints two sample 1099-NEC forms with each print class that the attributes select.
 * Main scans the types of the assembly that declares IPrint and keeps those tagged with form type
 * "1099-NEC", year 2025 and a print file name. Each kept type writes a PDF under that file name
 * and then prints the same forms with the same parameters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using FireFormInterfaces;
using FireFormData.Forms2025;

namespace Example
{
    /// <summary>
    /// Prints two 1099-NEC forms with every 2025 1099-NEC print class, found as the calling program finds them: by their attributes.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // The output folder comes from the first argument, so running with no arguments throws
            // before anything is written.
            var folder = args[0];
            Directory.CreateDirectory(folder);

            // The list holds plain objects because the print interfaces take List<object>. The
            // second form leaves boxes 4 to 7 at zero or null.
            var forms = new List<object>
            {
                new _1099_NEC { PayerName = "Acme Tools LLC", PayerAddress = "100 Main St", PayerCity = "Springfield, IL 62701", PayerTin = "12-3456789",
                    RecipientName = "Jane Roe", RecipientTin = "123-45-6789", RecipientAddress = "5 Oak Ave", RecipientCity = "Dayton, OH 45402",
                    AccountNumber = "A-1", NonemployeeCompensation = 12500.00m, FederalIncomeTaxWithheld = 1250.00m, StatePayerNo = "IL 1234", StateIncome = 12500.00m },
                new _1099_NEC { PayerName = "Acme Tools LLC", PayerAddress = "100 Main St", PayerCity = "Springfield, IL 62701", PayerTin = "12-3456789",
                    RecipientName = "John Doe", RecipientTin = "987-65-4321", RecipientAddress = "9 Elm Rd", RecipientCity = "Austin, TX 78701",
                    AccountNumber = "A-2", NonemployeeCompensation = 800.50m, DirectSales = true },
            };

            var assembly = typeof(IPrint).Assembly;
            foreach (var type in assembly.GetTypes())
            {
                var form_type = type.GetCustomAttribute<FormTypeAttribute>();
                var form_year = type.GetCustomAttribute<FormYearAttribute>();
                var print = type.GetCustomAttribute<PrintAttribute>();
                // A missing attribute makes the ?. expression null, which fails the comparison, so
                // untagged types are skipped without a separate null check.
                if (form_type?.FormType != "1099-NEC" || form_year?.FormYear != 2025 || print == null)
                    continue;

                // Left at defaults: Agency kind, blank paper, no draft mark, no default data and
                // zero offsets.
                var parameters = new PrintParameters();
                var printer = Activator.CreateInstance(type);
                // Both casts throw if a matching type lacks IPrint or IPhysicalPrint. The returned
                // stream is disposed once it has been copied into the file.
                using (var pdf = ((IPrint)printer).PrintToPDF(forms, parameters))
                using (var file = File.Create(Path.Combine(folder, print.FileName)))
                {
                    pdf.CopyTo(file);
                }
                ((IPhysicalPrint)printer).Print(forms, parameters);
                Console.WriteLine(type.Name + ": " + Path.Combine(folder, print.FileName) + " written and printed");
            }
        }
    }
}
