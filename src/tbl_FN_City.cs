namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// City table entity.
    /// </summary>
    public class tbl_FN_City
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
