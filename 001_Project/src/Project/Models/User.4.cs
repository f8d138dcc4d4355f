/*
 * Saves user records and checks a submitted password against the stored one, both through the
 * single context each Users object creates.
 */
using System.Web;

namespace project.Models
{
    public interface IUsers
    {
        void save(user acc);
        bool varify(user acc);
    }

    public class Users:IUsers
    {
        Database1Entities1 db = new Database1Entities1();
        public void save(user acc)
        {
            db.users.Add(acc);
            db.SaveChanges();
        }

        public bool varify(user acc)
        {
            // Find looks up by primary key Id; an unknown Id or a differing password gives false.
            user n = db.users.Find(acc.Id);
            if (n != null && n.password == acc.password)
            {
                return true;
            }
            return false;
        }
    }
}
