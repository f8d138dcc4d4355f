/*
 * Contract for site administration: saving admins, adding and listing categories, and listing or
 * finding employers, applicants, categories and admins by string key.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IwebAdmin
    {

        void savelgoin(Admin l);
        void addCat(Category c);
        List<Category> getCat();
        List<employerInfo> getEmployerInfo();
        employerInfo getEmployer(string name);
        applicantInfo getApp(string name);
        List<applicantInfo> getApp();
        Category getCat(string cat);
        Admin getAdmins(string name);
        List<Admin> getlogin();
    }
}
