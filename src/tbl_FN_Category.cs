/*
 * Category row of an outlet: names, image, and optional image size and list priority.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Category table entity. Each category belongs to one outlet.
    /// </summary>
    public class tbl_FN_Category
    {
        public long Id { get; set; }
        public int OutletId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string CategoryImage { get; set; }
        /// <summary>
        /// These are nullable here, while the category response holds Height, Width and Priority as
        /// plain ints.
        /// </summary>
        public Nullable<int> ImgHeight { get; set; }
        public Nullable<int> ImgWidth { get; set; }
        public Nullable<int> Priority { get; set; }
        public bool IsActive { get; set; }
    }
}
