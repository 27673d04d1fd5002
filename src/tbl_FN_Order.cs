/*
 * Maps one order row with its customer, type, optional table number, status and date, and holds
 * its product lines and payments as collections.
 */
namespace LorbeBex.DAL
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Order table entity. Each order holds its product lines and its payment.
    /// </summary>
    public class tbl_FN_Order
    {
        /// <summary>
        /// Both collections start empty, so lines and payments can be added to a new order without
        /// a null check.
        /// </summary>
        public tbl_FN_Order()
        {
            this.tbl_FN_OrderProducts = new HashSet<tbl_FN_OrderProducts>();
            this.tbl_FN_OrderPayment = new HashSet<tbl_FN_OrderPayment>();
        }
    
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public int TypeId { get; set; }
        /// <summary>
        /// Nullable, so an order need not name a table.
        /// </summary>
        public Nullable<int> TableNo { get; set; }
        public string Status { get; set; }
        public System.DateTime OrderDate { get; set; }
        public string ModifiedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    
        public virtual ICollection<tbl_FN_OrderProducts> tbl_FN_OrderProducts { get; set; }
        public virtual ICollection<tbl_FN_OrderPayment> tbl_FN_OrderPayment { get; set; }
    }
}
