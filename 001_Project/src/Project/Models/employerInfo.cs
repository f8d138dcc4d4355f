/*
 * Stores an employer profile together with the job postings and notifications linked to it.
 */
namespace Project.Models
{
    using System.Collections.Generic;
    
    public class employerInfo
    {
        /// <summary>
        /// Both collections start as empty HashSets, so a new employer can receive postings or
        /// notifications before any database load.
        /// </summary>
        public employerInfo()
        {
            this.JobInfoes = new HashSet<JobInfo>();
            this.Notifications = new HashSet<Notification>();
        }
    
        public int Id { get; set; }
        public string company { get; set; }
        public string displayName { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string email { get; set; }
        public string counrty { get; set; }
        public string city { get; set; }
        public string Password { get; set; }
    
        public virtual ICollection<JobInfo> JobInfoes { get; set; }
        public virtual ICollection<Notification> Notifications { get; set; }
    }
}
