namespace FireFormInterfaces.Forms2025
{
    /// <summary>
    /// Form 1099-NEC (2025), Nonemployee Compensation.
    /// </summary>
    public interface I_1099_NEC
    {
        /// <summary>
        /// Property names, plus '#' and a slot number, are the template's field names. Renaming one
        /// stops that box from filling.
        /// </summary>
        bool Void { get; set; }
        bool Corrected { get; set; }
        string PayerName { get; set; }
        string PayerAddress { get; set; }
        /// <summary>City or town, state or province, country, and ZIP or foreign postal code.</summary>
        string PayerCity { get; set; }
        string PayerTin { get; set; }
        string RecipientTin { get; set; }
        string RecipientName { get; set; }
        string RecipientAddress { get; set; }
        string RecipientCity { get; set; }
        string AccountNumber { get; set; }
        bool SecondTinNotice { get; set; }
        /// <summary>Box 1</summary>
        decimal NonemployeeCompensation { get; set; }
        /// <summary>Box 2: direct sales totaling $5,000 or more of consumer products to recipient for resale.</summary>
        bool DirectSales { get; set; }
        /// <summary>Box 3</summary>
        decimal ExcessGoldenParachutePayments { get; set; }
        /// <summary>Box 4</summary>
        decimal FederalIncomeTaxWithheld { get; set; }
        /// <summary>Box 5</summary>
        decimal StateTaxWithheld { get; set; }
        /// <summary>Box 6</summary>
        string StatePayerNo { get; set; }
        /// <summary>Box 7</summary>
        decimal StateIncome { get; set; }
    }
}
