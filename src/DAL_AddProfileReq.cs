/*
 * Holds a user id with a first and a last name.
 */
namespace LorbeBex.DAL
{
    public class DAL_AddProfileReq
    {
        public long UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
