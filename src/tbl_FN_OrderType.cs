namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Order type table entity.
    /// </summary>
    public class tbl_FN_OrderType
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
    }
}
