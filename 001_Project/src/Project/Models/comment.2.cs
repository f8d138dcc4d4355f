/*
 * Entity for a comment row, tied to its post and author by nullable keys and by virtual navigation
 * properties that Entity Framework can load on access.
 */
namespace Project.Models
{
    using System;
    
    public class comment
    {
        public int Id { get; set; }
        public string comment_text { get; set; }
        public Nullable<int> post_fk { get; set; }
        public Nullable<int> UID_FK { get; set; }
        public string username { get; set; }
        public Nullable<System.DateTime> comment_time { get; set; }
    
        public virtual post post { get; set; }
        public virtual user user { get; set; }
    }
}
