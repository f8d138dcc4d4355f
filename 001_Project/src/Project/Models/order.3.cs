/*
 * Order row that holds only an Id.
 */
namespace PROJECT.Models
{
    public class order
    {
        public int Id { get; set; }
    }
}
