/*
 * Maps one product line of an order: the product, quantity and price, with the add-ons chosen for
 * it held as a collection.
 */
namespace LorbeBex.DAL
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Order product line table entity, with the add-ons chosen for it.
    /// </summary>
    public class tbl_FN_OrderProducts
    {
        /// <summary>
        /// The add-on set starts empty, so a new line can take add-ons at once.
        /// </summary>
        public tbl_FN_OrderProducts()
        {
            this.tbl_FN_OrderAddons = new HashSet<tbl_FN_OrderAddons>();
        }
    
        public long Id { get; set; }
        public int OrderId { get; set; }
        public long ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal ProductPrice { get; set; }
    
        public virtual tbl_FN_Products tbl_FN_Products { get; set; }
        public virtual ICollection<tbl_FN_OrderAddons> tbl_FN_OrderAddons { get; set; }
    }
}
