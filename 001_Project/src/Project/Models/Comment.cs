/*
 * A comment one user writes on one announcement, holding its text in Comment1 and both links.
 */
namespace project.Models
{
    public partial class Comment
    {
        public int Id { get; set; }
        public string Comment1 { get; set; }
        public int Announcement_Id { get; set; }
        public int User_Id { get; set; }
    
        public virtual Announcement Announcement { get; set; }
        public virtual User User { get; set; }
    }
}
