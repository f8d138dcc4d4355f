/*
 * Marks UserName and Password as required on User through its MetadataType link.
 */
using System.ComponentModel.DataAnnotations;
namespace Project.Models
{
    public class UserMetadata
    {
        [Required]
        public string UserName { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
