/*
 * Entity Framework entity for a comment tied to a product; the virtual Product property permits
 * lazy loading.
 */
namespace Project.Models
{
    public class Comment
    {
        public int Id { get; set; }
        public string name { get; set; }
        public int pid { get; set; }
        public string comment1 { get; set; }
    
        public virtual Product Product { get; set; }
    }
}
