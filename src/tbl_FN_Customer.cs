/*
 * Maps one customer row, with names, mobile number, organisation, active flag and audit columns.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Customer table entity. MobileNo identifies the customer at sign-in.
    /// </summary>
    public class tbl_FN_Customer
    {
        public int Id { get; set; }
        /// <summary>
        /// CatalogueTests expects Login to give a customer it creates OrgId 1 and IsActive true.
        /// </summary>
        public int OrgId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNo { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Strings here, unlike the long ids in the cart tables.
        /// </summary>
        public string CreatedBy { get; set; }
        public System.DateTime CreatedOn { get; set; }
        public string ModifiedBy { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    }
}
