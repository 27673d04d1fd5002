namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Add-on item table entity, priced per unit.
    /// </summary>
    public class tbl_FN_AddOnItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public bool IsVeg { get; set; }
    }
}
