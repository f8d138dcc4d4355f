using System.Web;

namespace Project.Models
{
    public class contact
    {

        public string country { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string UAN { get; set; }

    }
}
