/*
 * Customer row with only an Id; HomeRepository.Add stores it.
 */
namespace PROJECT.Models
{
    public class customer
    {
        public int Id { get; set; }
    }
}
