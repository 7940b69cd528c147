/*
 * Holds one 1099-NEC's values and turns them into named text fields for filling a PDF template.
 * ToFieldData reads every I_1099_NEC property by reflection, and FormatValue turns each value into
 * the text the template expects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FireFormInterfaces;
using FireFormInterfaces.Forms2025;

namespace FireFormData.Forms2025
{
    public class _1099_NEC : I_1099_NEC
    {
        public bool Void { get; set; }
        public bool Corrected { get; set; }
        public string PayerName { get; set; }
        public string PayerAddress { get; set; }
        public string PayerCity { get; set; }
        public string PayerTin { get; set; }
        public string RecipientTin { get; set; }
        public string RecipientName { get; set; }
        public string RecipientAddress { get; set; }
        public string RecipientCity { get; set; }
        public string AccountNumber { get; set; }
        public bool SecondTinNotice { get; set; }
        public decimal NonemployeeCompensation { get; set; }
        public bool DirectSales { get; set; }
        public decimal ExcessGoldenParachutePayments { get; set; }
        public decimal FederalIncomeTaxWithheld { get; set; }
        public decimal StateTaxWithheld { get; set; }
        public string StatePayerNo { get; set; }
        public decimal StateIncome { get; set; }

        /// <summary>
        /// One field a box, named after its property with a trailing '#' for the slot number that the print classes append.
        /// </summary>
        public List<FieldData> ToFieldData()
        {
            // Reading the interface's properties limits the output to form boxes. For example,
            // PayerName becomes a field named "PayerName#".
            return typeof(I_1099_NEC).GetProperties().Select(q => new FieldData { Name = q.Name + "#", Value = FormatValue(q.GetValue(this)) }).ToList();
        }

        private static string FormatValue(object value)
        {
            // A check box gets "Yes" when set and "Off" when clear.
            if (value is bool check)
                return check ? "Yes" : "Off";
            // Invariant culture, two decimals and no grouping: 12500m gives "12500.00" in any
            // current culture.
            if (value is decimal amount)
                return amount.ToString("0.00", CultureInfo.InvariantCulture);
            // Only strings remain among the interface's types, and a null string stays null.
            return (string)value;
        }
    }
}
