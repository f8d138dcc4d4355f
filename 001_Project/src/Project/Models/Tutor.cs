/*
 * Holds a tutor's profile and sign-in fields. Ctutorpage matches name and password for sign-in,
 * checks name for duplicates, and copies every field except Id on update.
 */
namespace Project.Models
{
    public class Tutor
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string sname { get; set; }
        public string skype { get; set; }
        public string email { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        public string password { get; set; }
        public string imagename { get; set; }
        public string details { get; set; }
        public string about { get; set; }
        public string experiance { get; set; }
        public string approach { get; set; }
    }
}
