/*
 * Maps one image of a product; ProductId links it to its product, and height and width may be
 * null.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Product image table entity.
    /// </summary>
    public class tbl_FN_ProductImages
    {
        public long Id { get; set; }
        public long ProductId { get; set; }
        public string Image1 { get; set; }
        public Nullable<int> Height { get; set; }
        public Nullable<int> Width { get; set; }
    }
}
