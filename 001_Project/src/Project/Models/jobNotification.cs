/*
 * Form model for a notification with required EID and AID integers. It has no Display attributes,
 * so the labels fall back to the property names.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
namespace Project.Models
{
    public class jobNotification
    {
        public int Id { get; set; }
        [Required(ErrorMessage = "This is required.")]

        public int EID { get; set; }
        [Required(ErrorMessage = "This is required.")]

        public int AID { get; set; }
    }
}
