/*
 * Plain data class for contact details: country, phone, email and a UAN value.
 */
using System.Web;

namespace Project.Models
{
    public class contact
    {
        public int Id { get; set; }

        public string country { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string UAN { get; set; }

    }
}
