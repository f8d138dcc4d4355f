using System.Collections.Generic;
using System.Linq;

namespace Project.Models
{
    /// <summary>
    /// The jobs portal's employer side (IAdmin): categories, job posts and their notifications,
    /// and employer registration.
    /// </summary>
    public class EmployerRepository : IAdmin
    {
        Database1Entities4 context = new Database1Entities4();

        public List<Category> getAllCat()
        {
            return context.Categories.ToList();
        }

        public JobInfo getJob(int id)
        {
            return context.JobInfoes.Find(id);
        }

        /// <summary>
        /// Tells each applicant interested in the job's category that its employer posted it.
        /// </summary>
        public void toNotify(JobInfo job)
        {
            foreach (applicantInfo applicant in context.applicantInfoes.Where(x => x.InterestCat == job.CID).ToList())
            {
                context.Notifications.Add(new Notification { EID = job.Eid, AID = applicant.Id });
            }
            context.SaveChanges();
        }

        public void deleteJob(int id)
        {
            context.JobInfoes.Remove(context.JobInfoes.Find(id));
            context.SaveChanges();
        }

        public void postJob(JobInfo job)
        {
            context.JobInfoes.Add(job);
            context.SaveChanges();
            toNotify(job);
        }

        public void registerEmployer(employerInfo emp)
        {
            context.employerInfoes.Add(emp);
            context.SaveChanges();
        }
    }
}
