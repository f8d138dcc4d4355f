/*
 * User row with an Id, an author name and a password.
 */
namespace project.Models
{
    public class user
    {
        public int Id { get; set; }
        public string author { get; set; }
        public string password { get; set; }
    }
}
