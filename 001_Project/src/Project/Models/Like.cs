/*
 * Records one user's Status on one question, linked by Ques_Id and User_Id.
 */
namespace project.Models
{
    public partial class Like
    {
        public int Id { get; set; }
        public int Ques_Id { get; set; }
        public int User_Id { get; set; }
        public int Status { get; set; }
    
        public virtual Question Question { get; set; }
        public virtual User User { get; set; }
    }
}
