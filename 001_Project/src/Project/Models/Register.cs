/*
 * Registration row keyed by CId, with name, email and password.
 */
namespace Project.Models
{
    using System.ComponentModel.DataAnnotations;

    public class Register
    {
        [Key]
        public int CId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
