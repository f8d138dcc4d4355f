namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;

    public class user
    {
        public int Id { get; set; }
        public string author { get; set; }
        public string password { get; set; }
        /// <summary>
        /// The same password under the other spelling that some callers use.
        /// </summary>
        [NotMapped]
        public string Password { get { return password; } set { password = value; } }
    }
}
