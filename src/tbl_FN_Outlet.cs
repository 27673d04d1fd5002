namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Outlet (branch) table entity. Opening and closing times are times of day.
    /// </summary>
    public class tbl_FN_Outlet
    {
        public int Id { get; set; }
        public int OrgId { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string ContactNo { get; set; }
        public int AddressId { get; set; }
        public Nullable<bool> IsDefault { get; set; }
        public Nullable<System.TimeSpan> OpeningTime { get; set; }
        public Nullable<System.TimeSpan> ClosingTime { get; set; }
        public bool IsActive { get; set; }
    }
}
