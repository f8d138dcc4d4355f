/*
 * Implements IwebAdmin over one data context: each add saves immediately, each list getter loads a
 * whole table, and each single getter returns the first row matching a string field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class webAdminRepository:IwebAdmin
    {
        /// <summary>
        /// Created once per repository instance and shared by every method here.
        /// </summary>
        public Database1Entities4 context = new Database1Entities4();

        public void savelgoin(Admin l)
        {
            context.Admins.Add(l);
            // Saves straight after the add, so each call is its own save.
            context.SaveChanges();
        }

        public void addCat(Category c)
        {
            context.Categories.Add(c);
            context.SaveChanges();
        }

        public List<Category> getCat()
        {
            return context.Categories.ToList();
        }

        public List<employerInfo> getEmployerInfo()
        {
            return context.employerInfoes.ToList();
        }

        public employerInfo getEmployer(string name)
        {
            // First throws when no employer has this name; with duplicate names only the first
            // match comes back.
            return context.employerInfoes.First(x => x.Name == name);
        }

        public applicantInfo getApp(string name)
        {
            // Applicants are matched on DisplayName; no match throws, as in the other single
            // getters.
            return context.applicantInfoes.First(x=>x.DisplayName==name);
        }

        public Category getCat(string cat)
        {
            return context.Categories.First(x=>x.category1==cat);
        }

        public Admin getAdmins(string name)
        {
            return context.Admins.First(x => x.name == name);
        }

        public List<applicantInfo> getApp()
        {
            return context.applicantInfoes.ToList();
        }

        public List<Admin> getlogin()
        {
            return context.Admins.ToList();
        }
    }
}
