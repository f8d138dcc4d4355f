/*
 * Backs the employer registration form. Each property matches an employerInfo field by name. Every
 * property except Id has Required, Display and DataType attributes that set its label, editor kind
 * and error message.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
namespace Project.Models
{
    public class employer
    {
        public int Id { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required")]
        [Display(Name = "Company Name")]
        public string company { get; set; }
        [DataType(DataType.Text)]
        [Display(Name = "Display Name")]
        [Required(ErrorMessage = "This is required")]
        public string displayName { get; set; }
        [DataType(DataType.Text)]
        [Display(Name="Name")]
        [Required(ErrorMessage = "This is required")]
        public string Name { get; set; }
        [Required(ErrorMessage = "This is required")]
        [Display(Name="Address")]
        [DataType(DataType.Text)]
        public string Address { get; set; }
        /// <summary>
        /// DataType.EmailAddress affects display only and does not validate the address format.
        /// </summary>
        [Required(ErrorMessage = "This is required")]
        [Display(Name = "Email")]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required")]
        [Display(Name = "Country")]
        public string counrty { get; set; }
        [Required(ErrorMessage = "This is required")]
        [DataType(DataType.Text)]
        [Display(Name = "City")]
        public string city { get; set; }
        /// <summary>
        /// DataType.Password makes editors render a masked input, but it adds no rule on the value
        /// itself.
        /// </summary>
        [Required(ErrorMessage = "This is required")]
        [Display(Name = "Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
