/*
 * Holds the applicant sign-up form as a plain annotated class, with property names matching the
 * applicantInfo entity. Every property except Id carries Required and Display attributes, and some
 * also carry DataType. These attributes set each field's label, editor kind and error message.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class Client
    {
        
        public int Id { get; set; }
        [DataType(DataType.Text)]
        [Required(ErrorMessage="First Name is required")]
        [Display(Name = "First Name")]
        public string fname { get; set; }
        [Display(Name = "Display Name")]
        [DataType(DataType.Text)]
        [Required(ErrorMessage="This field is required")]
        public string DisplayName { get; set; }
        [DataType(DataType.Password)]
        [Required(ErrorMessage="Password is required")]
        [Display(Name="Password ")]
        public string Password { get; set; }
        /// <summary>
        /// DataType.EmailAddress only shapes how the field is displayed and edited. It does not
        /// check the format of the address.
        /// </summary>
        [Display(Name = "Email ID")]
        [Required(ErrorMessage="Email is required")]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required(ErrorMessage="Last Name is required")]
        [Display(Name="Last Name")]
        public string lname { get; set; }
        [Required(ErrorMessage="Address is required")]
        [Display(Name="Address")]
        public string address { get; set; }
        [Required(ErrorMessage="Qualification must be provided")]
        [Display(Name="Qualification  ")]
        public string qualfication { get; set; }
        /// <summary>
        /// CV is held as a string. DataType.Upload is only a rendering hint and does no checking of
        /// any file.
        /// </summary>
        [Required(ErrorMessage="CV Must be Upload")]
        [Display(Name="Upload CV")]
        [DataType(DataType.Upload)]
        public string CV { get; set; }
        [Display(Name = "Interested Category")]
        [Required(ErrorMessage="Category must be defined")]
        public int InterestCat { get; set; }
    }
}
