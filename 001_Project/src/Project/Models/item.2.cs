/*
 * Item row with an Id and a Name.
 */
namespace Project.Models
{
    public class item
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
