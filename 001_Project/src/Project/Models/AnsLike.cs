/*
 * Records one user's Status on one answer, linked by Ans_Id and User_Id to both objects.
 */
namespace project.Models
{
    public partial class AnsLike
    {
        public int Id { get; set; }
        public int Ans_Id { get; set; }
        public int User_Id { get; set; }
        public int Status { get; set; }
    
        public virtual Answer Answer { get; set; }
        public virtual User User { get; set; }
    }
}
