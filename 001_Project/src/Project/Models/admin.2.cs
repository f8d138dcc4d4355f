/*
 * Admin row keyed by its username, with a password.
 */
namespace Project.Models
{
    using System.ComponentModel.DataAnnotations;

    public class admin
    {
        [Key]
        public string username { get; set; }
        public string password { get; set; }
    }
}
