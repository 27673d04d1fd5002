/*
 * Holds a first name, last name and mobile number, all as strings.
 */
namespace LorbeBex.DAL
{
    public class DAL_LoginReq
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNo { get; set; }
    }
}
