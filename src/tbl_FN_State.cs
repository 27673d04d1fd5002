namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// State table entity.
    /// </summary>
    public class tbl_FN_State
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
