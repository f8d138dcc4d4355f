/*
 * Product row; HomeRepository.Search matches on its name.
 */
namespace PROJECT.Models
{
    public class product
    {
        public int Id { get; set; }
        public string name { get; set; }
    }
}
