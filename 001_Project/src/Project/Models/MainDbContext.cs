/*
 * Checks, registers and identifies users against the Users table, and recognises one admin account
 * that is held only in memory: its name is fixed and its password comes from the AdminPassword
 * application setting. Each method opens and disposes its own database context. The name checks
 * treat the admin name as taken even though no Users row holds it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;

namespace Project.Models
{
    public class MainDbContext : IMain
    {

        /// <summary>
        /// Built once per MainDbContext instance; if AdminPassword is missing from the settings,
        /// Password is null.
        /// </summary>
        User admin = new User() { UserName = "siteadmin", Password = WebConfigurationManager.AppSettings["AdminPassword"] };

        
            public bool isUserUnique(User user)
        {

            using (var db = new Database1Entities2())
            {
                var users = db.Users.Where(u => u.UserName == user.UserName);
                // True only when no row has this name and it is not the admin name, so "siteadmin"
                // can never be registered.
                if (users.Count() == 0 && user.UserName != admin.UserName)

                {

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public void addUser(User user)
        {
            using (var db = new Database1Entities2())
            {
                
                    db.Users.Add(user);
                    db.SaveChanges();
                
            }
        }

        public bool isAdminAccount(User user)
        {
            using (var db = new Database1Entities2())
            {
                // The null check matters: without it, a missing setting would let a "siteadmin"
                // login with a null password match.
                if (user.UserName == admin.UserName
                    && admin.Password != null
                    && user.Password == admin.Password
                   )
                    return true;
                else
                    return false;
            }
        }

        public bool isUserFound(User user)
        {
            using (var db = new Database1Entities2())
            {
                var users = db.Users.Where(
                              u => u.UserName == user.UserName
                              && u.Password == user.Password
                                                );
                if (users.Count() == 0)
                {

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public int getUserId(User user)
        {
            using (var db = new Database1Entities2())
            {
                var users = db.Users.Where(
                              u => u.UserName == user.UserName
                              && u.Password == user.Password
                                                ).ToList();

                
                
                    // First throws InvalidOperationException when no row matches; isUserFound uses
                    // the same filter, so a true result there means a row exists here.
                    return users.First().Id;
                
            }
        }

        public bool isUserNameExist(string userName)
        {
            using (var db = new Database1Entities2())
            {
                var users = db.Users.Where(u => u.UserName == userName);
                // The count runs first, and the admin name counts as existing even with no
                // matching row.
                if (users.Count() == 0 && !userName.Equals(admin.UserName))

                {

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
