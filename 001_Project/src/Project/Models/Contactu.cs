/*
 * Contact message entity stored through the Contactus set. Its validation attributes come from
 * UserMetaData through MetadataType.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace project.Models
{
    [MetadataType(typeof(UserMetaData))]
    public class Contactu
    {
        public int Id { get; set; }

        public string  name { get; set; }

        public string email { get; set; }

        public string  Message { get; set; }
    }
}
