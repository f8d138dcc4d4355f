/*
 * An answer a user gives to one question, by Question_Id, with the likes users put on it.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class Answer
    {
        public Answer()
        {
            // Empty set, so likes can be added at once without a null check.
            this.AnsLikes = new HashSet<AnsLike>();
        }
    
        public int Id { get; set; }
        public int Question_Id { get; set; }
        public string Ans { get; set; }
        public int User_Id { get; set; }
    
        public virtual ICollection<AnsLike> AnsLikes { get; set; }
        public virtual Question Question { get; set; }
        public virtual User User { get; set; }
    }
}
