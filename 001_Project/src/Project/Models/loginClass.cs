/*
 * Sign-in form model whose attributes require a well-formed email and a password of 5 to 10
 * characters, checked through ModelState.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
namespace Project.Models
{
    public class loginClass
    {
        [EmailAddress(ErrorMessage = "Invalid Email")]
        [Required]
        public string Email { set; get; }

        [StringLength(10, MinimumLength = 5, ErrorMessage = "Enter more than 5 characters")]
        [Required]
        public string password { set; get; }
        public bool flag { set; get; }
    }
}
