/*
 * Entity Framework 6 context for the application database in database-first form. The model comes
 * from a mapping referenced by the connection string. Each DbSet exposes one table's entities for
 * querying and for adding or removing rows, which SaveChanges then writes.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace LorbeBex.DAL
{
    public class velrotodbEntities : DbContext
    {
        /// <summary>
        /// The name= form makes Entity Framework look up a connection string called
        /// velrotodbEntities in the application config and throw if it is missing, instead of
        /// treating the text as a database name.
        /// </summary>
        public velrotodbEntities()
            : base("name=velrotodbEntities")
        {
        }
    
        /// <summary>
        /// Entity Framework calls this only when it must build the model by Code First. Throwing
        /// here makes a plain connection string without the mapping metadata fail at first use
        /// instead of creating a guessed model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Virtual so the sets can be overridden, for example with test doubles.
        /// </summary>
        public virtual DbSet<tbl_FN_Customer> tbl_FN_Customer { get; set; }
        public virtual DbSet<tbl_FN_Outlet> tbl_FN_Outlet { get; set; }
        public virtual DbSet<tbl_FN_Address> tbl_FN_Address { get; set; }
        public virtual DbSet<tbl_FN_City> tbl_FN_City { get; set; }
        public virtual DbSet<tbl_FN_Country> tbl_FN_Country { get; set; }
        public virtual DbSet<tbl_FN_State> tbl_FN_State { get; set; }
        public virtual DbSet<tbl_FN_Category> tbl_FN_Category { get; set; }
        public virtual DbSet<tbl_FN_ProductImages> tbl_FN_ProductImages { get; set; }
        public virtual DbSet<tbl_FN_Theme> tbl_FN_Theme { get; set; }
        public virtual DbSet<tbl_FN_ThemeProduct> tbl_FN_ThemeProduct { get; set; }
        public virtual DbSet<tbl_FN_Products> tbl_FN_Products { get; set; }
        public virtual DbSet<tbl_FN_AddOn> tbl_FN_AddOn { get; set; }
        public virtual DbSet<tbl_FN_AddOnItem> tbl_FN_AddOnItem { get; set; }
        public virtual DbSet<tbl_FN_ProductAddOn> tbl_FN_ProductAddOn { get; set; }
        public virtual DbSet<tbl_FN_Charges> tbl_FN_Charges { get; set; }
        public virtual DbSet<tbl_FN_OrderType> tbl_FN_OrderType { get; set; }
        public virtual DbSet<tbl_FN_Order> tbl_FN_Order { get; set; }
        public virtual DbSet<tbl_FN_OrderAddons> tbl_FN_OrderAddons { get; set; }
        public virtual DbSet<tbl_FN_OrderCancellation> tbl_FN_OrderCancellation { get; set; }
        public virtual DbSet<tbl_FN_OrderCharges> tbl_FN_OrderCharges { get; set; }
        public virtual DbSet<tbl_FN_OrderPayment> tbl_FN_OrderPayment { get; set; }
        public virtual DbSet<tbl_FN_OrderProducts> tbl_FN_OrderProducts { get; set; }
        public virtual DbSet<tbl_FN_OrderRefund> tbl_FN_OrderRefund { get; set; }
        public virtual DbSet<tbl_FN_OrderRequests> tbl_FN_OrderRequests { get; set; }
        public virtual DbSet<tbl_FN_Organization> tbl_FN_Organization { get; set; }
        public virtual DbSet<tbl_FN_RPRequest> tbl_FN_RPRequest { get; set; }
        public virtual DbSet<tbl_FN_RPResponse> tbl_FN_RPResponse { get; set; }
        public virtual DbSet<tbl_FN_AdminLogin> tbl_FN_AdminLogin { get; set; }
        public virtual DbSet<tbl_FN_QRCode> tbl_FN_QRCode { get; set; }
        public virtual DbSet<tbl_FN_Cart> tbl_FN_Cart { get; set; }
        public virtual DbSet<tbl_FN_CartAddOnItem> tbl_FN_CartAddOnItem { get; set; }
        public virtual DbSet<tbl_FN_CartItem> tbl_FN_CartItem { get; set; }
    }
}
