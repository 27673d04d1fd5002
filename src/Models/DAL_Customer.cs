namespace LorbeBex.DAL.Models
{
    /// <summary>
    /// Customer profile: the user's id, names and mobile number.
    /// </summary>
    public class DAL_Customer
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNo { get; set; }
    }
}
