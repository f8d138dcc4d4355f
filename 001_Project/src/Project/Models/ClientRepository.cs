/*
 * Provides the applicant side's data access through one context owned by each repository instance.
 * Entities returned by getClient stay tracked by that context. Edits made to them are written when
 * updateClient later calls SaveChanges on the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class ClientRepository:IClientRepository
    {
        private Database1Entities4 context=new Database1Entities4();
        public void applyForJob(JobApplicant job)
        {           
            // A null job is skipped quietly, and nothing is added or saved.
            if (job != null)
            {
                context.JobApplicants.Add(job);
                context.SaveChanges();
            }           
        }
        public List<Notification> getAllNotify(int id)
        {
            // Only notifications whose AID equals the given id are returned, and the list is empty
            // when none match.
            List<Notification> notify = context.Notifications.Where(x => x.AID == id).ToList();
            return notify;
        }
        public List<employerInfo> getAllEmployer()
        {
            List<employerInfo> info = context.employerInfoes.ToList();
            return info;
        }
        public List<JobInfo> getAllJobs()
        {
            List<JobInfo> info = new List<JobInfo>();
           info = context.JobInfoes.ToList();
           return info;
        }
        public List<Category> getCatgory()
        {
            List<Category> info = new List<Category>();
            info = context.Categories.ToList();
            return info;
        }
        public void updateClient()
        {
            context.SaveChanges();
        }
        public applicantInfo getClient(int id)
        {
            applicantInfo info ;          
            // Find first checks entities this context already tracks, then queries by key. It
            // returns null when no row has that key.
            info = context.applicantInfoes.Find(id);
            return info;
        }
        public void saveClient(applicantInfo app)
        {
            context.applicantInfoes.Add(app);
            context.SaveChanges();
        }
    }
}
