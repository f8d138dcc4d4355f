/*
 * User row with an Id, a username and a password.
 */
namespace Project.Models
{
    public class user
    {
        public int Id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }
}
