/*
 * Pairs an applicantInfo with an employerInfo. ClientRepository.getAllNotify selects these rows by
 * their AID value.
 */
namespace Project.Models
{
    public class Notification
    {
        public int Id { get; set; }
        public int EID { get; set; }
        public int AID { get; set; }
    
        public virtual applicantInfo applicantInfo { get; set; }
        public virtual employerInfo employerInfo { get; set; }
    }
}
