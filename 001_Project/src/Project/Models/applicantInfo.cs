/*
 * Stores an applicant profile using the same property names as the Client form. It also holds the
 * profile's Category and the applications and notifications tied to it.
 */
namespace Project.Models
{
    using System.Collections.Generic;
    
    public class applicantInfo
    {
        /// <summary>
        /// Both collections start empty rather than null, so callers can add to them on a newly
        /// built profile.
        /// </summary>
        public applicantInfo()
        {
            this.JobApplicants = new HashSet<JobApplicant>();
            this.Notifications = new HashSet<Notification>();
        }
    
        public int Id { get; set; }
        public string fname { get; set; }
        public string DisplayName { get; set; }
        public string Password { get; set; }
        public string email { get; set; }
        public string lname { get; set; }
        public string address { get; set; }
        public string qualfication { get; set; }
        public string CV { get; set; }
        public int InterestCat { get; set; }
    
        public virtual Category Category { get; set; }
        public virtual ICollection<JobApplicant> JobApplicants { get; set; }
        public virtual ICollection<Notification> Notifications { get; set; }
    }
}
