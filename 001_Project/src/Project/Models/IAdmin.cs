/*
 * Contract for listing categories, fetching, posting and deleting jobs by id, job notification,
 * and employer registration.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IAdmin
    {
        List<Category> getAllCat(); 
        JobInfo getJob(int id);
        void toNotify(JobInfo job);
        void deleteJob(int id);
        void postJob(JobInfo job);
        void registerEmployer(employerInfo emp);
    }
}
