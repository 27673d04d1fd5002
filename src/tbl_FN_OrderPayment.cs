/*
 * Payment row of an order, holding the payment reference number and the decimal transaction
 * amount.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Order payment table entity.
    /// </summary>
    public class tbl_FN_OrderPayment
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public string RefNo { get; set; }
        public decimal TransAmount { get; set; }
    }
}
