/*
 * Checks sign-in and email and adds users in the Users table, with each call opening and disposing
 * its own context. Email and password are matched exactly as stored, inside the query.
 */
using System.Linq;

namespace project.Models
{
    /// <summary>
    /// The accounts behind AccountsController, kept in the class Q&A's user table.
    /// </summary>
    public class AccountRepository : IUser
    {
        public bool CheckAccount(string Email, string Password)
        {
            using (DatabaseEntities3 db = new DatabaseEntities3())
            {
                return db.Users.Any(x => x.Email == Email && x.Password == Password);
            }
        }

        public bool CheckAccountEmail(string Email)
        {
            using (DatabaseEntities3 db = new DatabaseEntities3())
            {
                return db.Users.Any(x => x.Email == Email);
            }
        }

        public void AddUser(User u)
        {
            using (DatabaseEntities3 db = new DatabaseEntities3())
            {
                db.Users.Add(u);
                db.SaveChanges();
            }
        }
    }
}
