/*
 * Handles reads and writes for comments, categories, jobs and the three profile kinds, all through
 * a context created with each repository instance. saveComment writes at once. Edits to entities
 * loaded through the same instance are written only when update is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class HomeRepository:IHome
    {
        private Database1Entities4 context = new Database1Entities4();
        public HomeRepository()
        {

        }
        public List<Coment> getComment()
        {
            List<Coment> info = context.Coments.ToList();
            return info;
        }
        public List<Category> getAllCategory()
        {
            List<Category> info = new List<Category>();
            info = context.Categories.ToList();
            return info;
        }
        public List<JobInfo> allJobList()
        {
            List<JobInfo> info = new List<JobInfo>();
            info = context.JobInfoes.ToList();
            return info;
            
        }
        public void update()
        {
            // Saves whatever this context tracks. Changes to entities loaded by this instance are
            // written, but entities from another context are not.
            context.SaveChanges();
        }
        public void saveComment(Coment com)
        {
            context.Coments.Add(com);
            context.SaveChanges();
        }
        //List five jobs ordered by date
        public List<JobInfo> topFiveJobs()
        {
            // Descending order puts the newest dates first, so these are the five most recent jobs.
            var recentJobs = context.JobInfoes.OrderByDescending(job => job.date);
            List<JobInfo> jobs = new List<JobInfo>();
            // count starts at 1 and the loop stops when it reaches 6, so at most five jobs are
            // added. If the table holds three jobs, all three are returned.
            int count = 1;
            // Enumerating the query runs it against the database, and breaking out early stops
            // reading further rows.
            foreach (var job in recentJobs)
            {
                if (count == 6)
                    break;
                jobs.Add(job);
                count++;
            }
            return jobs;
        }
        //Get List of all Different profiles - Client,Employees,Admin
        public List<applicantInfo> getApplicantInfoes()
        {
            List<applicantInfo> info = context.applicantInfoes.ToList();
            return info;
        }
        public List<employerInfo> getEmployeesInfo()
        {
            List<employerInfo> info = context.employerInfoes.ToList();
            return info;
        }
        public List<Admin> getAdminInfoes()
        {
            List<Admin> info = context.Admins.ToList();
            return info;
        }
        //Get a single profile of each kind by id
        public applicantInfo getApplicantInfoes(int id)
        {
            // The new object is discarded because Find's result replaces it, so a missing id
            // returns null. The employer and admin lookups below work the same way.
            applicantInfo info = new applicantInfo();
            info = context.applicantInfoes.Find(id);
            return info;
        }
        public employerInfo getEmployeesInfo(int id)
        {
            employerInfo info = new employerInfo();
            info = context.employerInfoes.Find(id);
            return info;
        }
        public Admin getAdminInfoes(int id)
        {
            Admin info = new Admin();
            info = context.Admins.Find(id);
            return info;
        }
        
    }
}
