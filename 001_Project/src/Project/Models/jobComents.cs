/*
 * Backs a contact or comment form. It requires a name, an email, a message and a topic, each with
 * its own display label.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class jobComents
    {
        public int Id { get; set; }
        [Display(Name="Name")]
        [DataType(DataType.Text)]
        [Required(ErrorMessage="This is required.")]
        public string Name { get; set; }
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.EmailAddress)]
        [Display(Name="Email")]
        public string Email { get; set; }
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.Text)]
        [Display(Name="Message")]
        public string Message { get; set; }
        /// <summary>
        /// The property is named contactType, but users see it labelled as Topic.
        /// </summary>
        [Display(Name="Topic")]
        [Required(ErrorMessage = "This is required.")]
        [DataType(DataType.Text)]
        public string contactType { get; set; }
    }
}
