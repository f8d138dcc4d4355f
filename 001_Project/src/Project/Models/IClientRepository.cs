/*
 * Contract for applicant-side data: applying for jobs, reading categories, employers, jobs and an
 * id's notifications, and fetching or saving applicant records.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IClientRepository
    {
       void applyForJob(JobApplicant job);
       void updateClient();
        List<Category> getCatgory();
       List<Notification> getAllNotify(int id);
       List<employerInfo> getAllEmployer();
       List<JobInfo> getAllJobs();
       applicantInfo getClient(int id);
       void saveClient(applicantInfo app);
    }
}
