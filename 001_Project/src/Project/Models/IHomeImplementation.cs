/*
 * Stores user messages and checks whether an email belongs to a registered user; each call opens
 * its own context, so nothing is tracked between calls.
 */
using System;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class IHomeImplementation
    {

        public void saveMessages(UserMessage msg)
        {
            AdsDatabaseEntities1 dbContext = new AdsDatabaseEntities1();
            dbContext.UserMessages.Add(msg);
            dbContext.SaveChanges();
        }

        public string getUser(string s)
        {
            AdsDatabaseEntities1 db = new AdsDatabaseEntities1();
            var user = db.Users.Where(y => y.Email.Equals(s));

            foreach (var m in user)
            {

                return m.Email;

            }
            // No user has this email.
            return null;


        }
    }


}
