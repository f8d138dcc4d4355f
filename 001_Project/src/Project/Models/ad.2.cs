/*
 * Row type that holds only an integer Id.
 */
namespace project.Models
{
    public class ad
    {
        public int Id { get; set; }
    }
}
