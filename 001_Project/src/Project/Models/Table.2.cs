/*
 * Entity holding only an integer Id, exposed as Tables in each context.
 */
namespace project.Models
{
    public class Table
    {
        public int Id { get; set; }
    }
}
