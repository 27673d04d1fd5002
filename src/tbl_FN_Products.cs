namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Product table entity. Each product belongs to one category.
    /// </summary>
    public class tbl_FN_Products
    {
        public long Id { get; set; }
        public long CategoryId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public bool IsVeg { get; set; }
        public bool IsCustomizable { get; set; }
        public bool IsActive { get; set; }
    }
}
