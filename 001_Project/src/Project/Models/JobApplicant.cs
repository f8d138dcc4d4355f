/*
 * Records one job application by pairing an applicantInfo with a JobInfo through virtual
 * navigation properties, which Entity Framework can load lazily.
 */
namespace Project.Models
{
    public class JobApplicant
    {
        public int Id { get; set; }
        public int Aid { get; set; }
        public int Jid { get; set; }
    
        public virtual applicantInfo applicantInfo { get; set; }
        public virtual JobInfo JobInfo { get; set; }
    }
}
