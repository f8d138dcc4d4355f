/*
 * Category row that holds only an Id.
 */
namespace PROJECT.Models
{
    public class category
    {
        public int Id { get; set; }
    }
}
