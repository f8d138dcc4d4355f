/*
 * Message entry with the sender's name and email, the text and a contact type.
 */
namespace Project.Models
{
    public class Coment
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Message { get; set; }
        public string contactType { get; set; }
    }
}
