/*
 * Stores one job posting with its category, its employer and its applications. The constructor
 * creates the applications set as an empty HashSet. A new posting can therefore take applicants
 * without a null check.
 */
namespace Project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class JobInfo
    {
        public JobInfo()
        {
            this.JobApplicants = new HashSet<JobApplicant>();
        }
    
        public int Id { get; set; }
        public string jobTitle { get; set; }
        public int salaryOffered { get; set; }
        public int CID { get; set; }
        public string description { get; set; }
        public string location { get; set; }
        public int Eid { get; set; }
        /// <summary>
        /// HomeRepository.topFiveJobs orders postings by this value, newest first.
        /// </summary>
        public System.DateTime date { get; set; }
        public string IsAdmin { get; set; }
        public System.DateTime deadLine { get; set; }
        public string quanlification { get; set; }
        public string company { get; set; }
    
        public virtual Category Category { get; set; }
        public virtual employerInfo employerInfo { get; set; }
        public virtual ICollection<JobApplicant> JobApplicants { get; set; }
    }
}
