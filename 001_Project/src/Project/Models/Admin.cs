/*
 * Admin account row keyed by AId, with login name, password, display name and contact details.
 */
namespace Project.Models
{
    using System.ComponentModel.DataAnnotations;

    public class Admin
    {
        [Key]
        public int AId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string name { get; set; }
        public string DisplayName { get; set; }
        public string Contact { get; set; }
    }
}
