namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Order add-on table entity. OrderProductId is the Id of the order product line.
    /// </summary>
    public class tbl_FN_OrderAddons
    {
        public long Id { get; set; }
        public int OrderId { get; set; }
        public long OrderProductId { get; set; }
        public int AddOnItemId { get; set; }
    
        public virtual tbl_FN_AddOnItem tbl_FN_AddOnItem { get; set; }
    }
}
