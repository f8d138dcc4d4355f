/*
 * Book row with an Id and a name.
 */
namespace Project.Models
{
    public class book
    {
        public int Id { get; set; }
        public string name { get; set; }
    }
}
