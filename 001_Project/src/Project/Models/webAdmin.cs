/*
 * Backs the admin account form, where every property except Id is required and labelled.
 */
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class webAdmin
    {
        public int Id { get; set; }
        /// <summary>
        /// The property is called name, yet it is labelled and typed as an email address.
        /// </summary>
        [Required(ErrorMessage="This is required")]
        [DataType(DataType.EmailAddress)]
        [Display(Name="Email Address")]
        public string name { get; set; }
        [Required(ErrorMessage="This field is required")]
        [DataType(DataType.Password)]
        [Display(Name="Password")]
        public string password { get; set; }
        [Required(ErrorMessage="TDisplay Name is required")]
        [Display(Name="Display Name")]
        public string DisplayName { get; set; }
        [Required(ErrorMessage="Contact must be provided")]
        [Display(Name="Contact")]
        public string Contact { get; set; }
        
    }
}
