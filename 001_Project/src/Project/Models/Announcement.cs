/*
 * Announcement posted to a class through Class_Id, holding the comments made on it.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class Announcement
    {
        public Announcement()
        {
            // Empty set, so comments can be added without a null check.
            this.Comments = new HashSet<Comment>();
        }
    
        public int Id { get; set; }
        public string Subject { get; set; }
        public string Announcement1 { get; set; }
        public int Class_Id { get; set; }
    
        public virtual SClass SClass { get; set; }
        public virtual ICollection<Comment> Comments { get; set; }
    }
}
