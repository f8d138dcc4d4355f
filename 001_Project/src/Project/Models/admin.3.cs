/*
 * Admin row with a numeric Id, a username and a password.
 */
namespace PROJECT.Models
{
    public class admin
    {
        public int Id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
