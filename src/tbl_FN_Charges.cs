namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Charge table entity. SGST and CGST hold percentages, the other charges amounts.
    /// </summary>
    public class tbl_FN_Charges
    {
        public int Id { get; set; }
        public string ChargeName { get; set; }
        public Nullable<decimal> ChargeValue { get; set; }
        public bool IsActive { get; set; }
    }
}
