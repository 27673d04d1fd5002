/*
 * Maps one add-on row of a cart item: CartItemId ties it to the item and AddOnItemId to the priced
 * add-on reached through tbl_FN_AddOnItem, with audit columns for who created and changed it.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Cart add-on table entity. Each add-on belongs to one cart item.
    /// </summary>
    public class tbl_FN_CartAddOnItem
    {
        public long Id { get; set; }
        public long CartItemId { get; set; }
        public int AddOnItemId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Nullable, unlike UnitPrice, so a row can be stored without a total.
        /// </summary>
        public Nullable<decimal> TotalPrice { get; set; }
        public bool IsActive { get; set; }
        public Nullable<long> CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public Nullable<long> ModifiedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    
        public virtual tbl_FN_AddOnItem tbl_FN_AddOnItem { get; set; }
    }
}
