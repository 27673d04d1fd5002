/*
 * Entity Framework entity for a cart row, with audit fields and navigation to its customer and its
 * items.
 */
namespace LorbeBex.DAL
{
    using System;
    using System.Collections.Generic;
    
    public class tbl_FN_Cart
    {
        /// <summary>
        /// Creates the item collection up front so items can be added to a new cart without a null
        /// check.
        /// </summary>
        public tbl_FN_Cart()
        {
            this.tbl_FN_CartItem = new HashSet<tbl_FN_CartItem>();
        }
    
        public long Id { get; set; }
        public int CustomerId { get; set; }
        public long OrgId { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsCheckedOut { get; set; }
        public bool IsActive { get; set; }
        public Nullable<long> CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public Nullable<long> ModifiedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    
        /// <summary>
        /// Virtual so Entity Framework can override these navigations in proxies for lazy loading.
        /// </summary>
        public virtual tbl_FN_Customer tbl_FN_Customer { get; set; }
        public virtual ICollection<tbl_FN_CartItem> tbl_FN_CartItem { get; set; }
    }
}
