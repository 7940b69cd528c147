/*
 * Turns 1099-NEC form objects into filled pages of an embedded PDF template, returned as a stream
 * or sent to the printer. The flow is the same for both public methods: filter the inputs to
 * I_1099_NEC, convert each to FieldData, group the results into page lists with FillFormsData,
 * then apply each list through Generate. PrintToPDF saves to a temporary file and returns its
 * bytes in a MemoryStream. Print saves files and lets Render print them. FORMS_PER_PAGE is 1, so
 * each form fills exactly one page in either grouping mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using FireFormInterfaces;
using FireFormInterfaces.Forms2025;
using FireFormData.Forms2025;
using FireFormCode;

namespace FireFormPDF.Forms2025
{
    /// <summary>
    /// Attributes record the form type, year and a PDF file name. The template that is read is
    /// named by RESOURCE_NAME.
    /// </summary>
    [FormType("1099-NEC")]
    [FormYear(2025)]
    [Print("5111-1099NEC-2025-CopyB-Backer-FrVwing.pdf")]
    public class Print_5111_1099NEC_2025_CopyB_Backer_FrVwing : IPrint, IPhysicalPrint
    {
        /// <summary>
        /// Embedded resource holding the template. A name missing from the assembly yields a null
        /// stream for Generate.
        /// </summary>
        public const string RESOURCE_NAME = "03e5c96d-e970-4b4e-9f7d-6f4d8435a008";
        /// <summary>
        /// Slots per page, used as the repeat count or group size in FillFormsData.
        /// </summary>
        public const int FORMS_PER_PAGE = 1;

        /// <summary>
        /// Returns the inputs whose runtime type implements I_1099_NEC, in their original order,
        /// and drops the rest quietly. A null input throws on GetType.
        /// </summary>
        public List<I_1099_NEC> ExtractOperableItems(List<object> objects)
        {
            Type type = typeof(I_1099_NEC);
            List<I_1099_NEC> list_print = objects.Where(q => type.IsAssignableFrom(q.GetType())).Select(q => (I_1099_NEC)q).ToList();
            return list_print;
        }

        /// <summary>
        /// Builds the PDF into memory and returns it. An input list without any 1099-NEC item
        /// raises an exception.
        /// </summary>
        public Stream PrintToPDF(List<object> forms, PrintParameters parameters)
        {
            var list_print = this.ExtractOperableItems(forms);

            if (list_print.Count == 0)
            {
                throw new Exception("No printable forms found");
            }

            //Convert
            List<List<FieldData>> data_list = new List<List<FieldData>>();
            // The concrete _1099_NEC type supplies each form's fields. Input order carries over to
            // the pages.
            foreach (var form in list_print)
            {
                var temp_form = form as _1099_NEC;
                var data = temp_form.ToFieldData();
                data_list.Add(data);
            }

            //Fill
            List<List<FieldData>> page_data_list = this.FillFormsData(data_list, FORMS_PER_PAGE, parameters.FormKind == PrintParameters.FormKindEnum.Taxpayer, parameters.DefaultData);
            // Grouping is already done here: repeat mode for the Taxpayer form kind, combine mode
            // for the rest.
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(RESOURCE_NAME);

            // One Generate instance for all pages, with the draft flag and the PrePrinted choice
            // fixed for the run.
            Generate generate = new Generate(stream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.PrePrinted);
            // Pages are written in order, one ApplyDataToPage call for each page list.
            foreach (var data in page_data_list)
            {
                generate.ApplyDataToPage(data);
            }
            // The saved PDF passes through a temporary file, whose bytes are loaded into memory
            // before the file is removed.
            var temp_file = Path.GetTempFileName();
            generate.Save(temp_file);
            var ms = new MemoryStream(File.ReadAllBytes(temp_file));
            ms.Position = 0;
            File.Delete(temp_file);
            return ms;
        }
        /// <summary>
        /// Shares the filter, conversion and fill with PrintToPDF, but ends by printing the pages.
        /// </summary>
        public void Print(List<object> forms, PrintParameters parameters)
        {
            var list_print = this.ExtractOperableItems(forms);

            if (list_print.Count == 0)
            {
                throw new Exception("No printable forms found");
            }

            //Convert
            List<List<FieldData>> data_list = new List<List<FieldData>>();
            foreach (var form in list_print)
            {
                var temp_form = form as _1099_NEC;
                var data = temp_form.ToFieldData();
                data_list.Add(data);
            }

            //Fill
            List<List<FieldData>> page_data_list = this.FillFormsData(data_list, FORMS_PER_PAGE, parameters.FormKind == PrintParameters.FormKindEnum.Taxpayer, parameters.DefaultData);
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(RESOURCE_NAME);

            Generate generate = new Generate(stream, parameters.IsDraft, parameters.PrintType == PrintParameters.PrintTypeEnum.PrePrinted);
            foreach (var data in page_data_list)
            {
                generate.ApplyDataToPage(data);
            }

            //Print
            var file_paths = generate.SaveToFiles();
            Render render = new Render(file_paths, parameters.PrePrintedOffset, parameters.PrePrintedSizeOffset);
            render.PrintPdf();

        }

        /// <summary>
        /// Create duplicates of the form data if the form can have multiple copies per page or same recipient form for copies, and otherwise combines the different forms date data into one if they are different.
        /// </summary>
        private List<List<FieldData>> FillFormsData(List<List<FieldData>> data, int numberOfFormsPerPage, bool sameRecipientPerPage, List<FieldData> defaultData)
        {
            List<List<FieldData>> temp_list = new List<List<FieldData>>();

            // Repeat mode: every form gets one page with its own fields in each slot.
            if (sameRecipientPerPage)
            {
                //Clone data
                foreach (var data_item in data)
                {
                    List<FieldData> temp_data = new List<FieldData>();
                    // A single pass with one slot, turning a name such as "Payer#" into "Payer#1".
                    for (int j = 1; j <= numberOfFormsPerPage; j++)
                    {
                        foreach (var data_item_child in data_item)
                        {
                            FieldData temp_field = data_item_child.Clone();
                            // The slot number is appended only to names containing '#'. Others are
                            // kept as given.
                            if (temp_field.Name.Contains("#"))
                            {
                                temp_field.Name = temp_field.Name + j.ToString();
                            }
                            temp_data.Add(temp_field);
                        }
                        // The defaults follow each slot's fields as shared objects; they are not
                        // cloned.
                        if (defaultData.Count > 0)
                            temp_data.AddRange(defaultData);
                    }
                    temp_list.Add(temp_data);
                }
            }
            else
            {
                //Combine
                int formNo = 1;
                // Combine mode: forms are placed slot by slot, with formNo counting from 1.
                var temp_data = new List<FieldData>();
                foreach (var data_item in data)
                {
                    foreach (var data_item_child in data_item)
                    {
                        FieldData temp_field = data_item_child.Clone();
                        if (temp_field.Name.Contains("#"))
                        {
                            temp_field.Name = temp_field.Name + formNo.ToString();
                        }
                        temp_data.Add(temp_field);
                    }

                    if (defaultData.Count > 0)
                    {
                        // Only defaults ending in the current slot number are taken. With one
                        // slot, that means names ending in "1".
                        var temp_default_data = defaultData.Where(q => q.Name.EndsWith(formNo.ToString())).ToList();
                        temp_data.AddRange(temp_default_data);
                    }

                    //Next form
                    if (formNo >= numberOfFormsPerPage)
                    {
                        // Stores the finished page and starts a new one. formNo drops to 0 so the
                        // increment below resets it to 1.
                        temp_list.Add(temp_data);
                        formNo = 0;
                        temp_data = new List<FieldData>();
                    }

                    formNo++;
                }

                // Catches a final partial page. With one slot, every page was already stored
                // inside the loop.
                if (temp_data.Count > 0)
                {
                    temp_list.Add(temp_data);
                }
            }

            // When no forms are passed in, the result is empty in either mode.
            return temp_list;
        }

    }
}
