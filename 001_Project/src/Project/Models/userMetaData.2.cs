/*
 * Validation annotations for user fields: author and email are required, each with its own error
 * message, while password, text and id carry no rules.
 */
using System.ComponentModel.DataAnnotations;

namespace project.Models
{
    public class userMetaData
    {
        [Required(ErrorMessage = "Must..! provide Name")]
        public string author { get; set; }
        public string password { get; set; }
        [Required(ErrorMessage = "Must..! provide Email")]
        public string email { get; set; }
        public string text { get; set; }
        public int id { get; set; }

      

    }
}
