/*
 * A question a student asks within a class, linked by Student_Id and Class_Id, with its answers
 * and likes.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class Question
    {
        public Question()
        {
            // Both sets start empty, so answers and likes can be added without a null check.
            this.Answers = new HashSet<Answer>();
            this.Likes = new HashSet<Like>();
        }
    
        public int Id { get; set; }
        public int Student_Id { get; set; }
        public string Subject { get; set; }
        public string Ques { get; set; }
        public int Class_Id { get; set; }
    
        public virtual ICollection<Answer> Answers { get; set; }
        public virtual ICollection<Like> Likes { get; set; }
        public virtual SClass SClass { get; set; }
        public virtual Student Student { get; set; }
    }
}
