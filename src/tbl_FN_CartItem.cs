/*
 * Maps one product line of a cart: CartId ties it to the cart and ProductId to the product reached
 * through tbl_FN_Products, with quantity, prices, an active flag and audit columns.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Cart item table entity. Each item is one product of a cart.
    /// </summary>
    public class tbl_FN_CartItem
    {
        public long Id { get; set; }
        public long CartId { get; set; }
        public long ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public Nullable<decimal> TotalPrice { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// CreatedBy and ModifiedBy hold long ids here, where tbl_FN_Customer keeps strings.
        /// </summary>
        public Nullable<long> CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public Nullable<long> ModifiedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    
        public virtual tbl_FN_Products tbl_FN_Products { get; set; }
    }
}
