/*
 * Contract for home-page data: top jobs, categories, full job list, applicant, employer and admin
 * records, and saving and listing comments.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IHome
    {
      List<JobInfo> topFiveJobs();
      List<Category> getAllCategory();

      List<JobInfo> allJobList();
         List<applicantInfo> getApplicantInfoes();
         List<employerInfo> getEmployeesInfo();
         List<Admin> getAdminInfoes();
         /// <summary>
         /// These overloads of the list getters above take an int id to return a single record.
         /// </summary>
         applicantInfo getApplicantInfoes(int id);
         employerInfo getEmployeesInfo(int id);
         Admin getAdminInfoes(int id);
         void saveComment(Coment com);
         List<Coment> getComment();
        void update();
    }
}
