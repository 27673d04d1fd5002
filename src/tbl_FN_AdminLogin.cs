/*
 * Admin account row: the mobile number and password it signs in with, and an active flag.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Admin login table entity.
    /// </summary>
    public class tbl_FN_AdminLogin
    {
        public int Id { get; set; }
        public string MobileNo { get; set; }
        public string Password { get; set; }
        public bool IsActive { get; set; }
    }
}
