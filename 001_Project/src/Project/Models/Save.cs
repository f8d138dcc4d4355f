/*
 * Data access for logins and the item catalogue, where each method opens its own MyDb context
 * inside a using block and disposes it before returning. The login check looks up the username,
 * compares passwords and reports the stored role by writing it into the caller's User object.
 * Search and listing copy their query results into lists while the context is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class Save:ISave
    {
        public bool add(User u)
        {
            using (MyDb d = new MyDb())
            {
                // FirstOrDefault gives null for an unknown username; a known user with a different
                // password also returns false.
                User user = d.Users.FirstOrDefault(x => x.UserName.Equals(u.UserName));
                if (user == null)
                    return false;
                if (user.Password == u.Password)
                {
                    // Any stored Type other than "Admin", including null, becomes "Customer" on
                    // the passed-in object.
                    if (user.Type == "Admin")
                    {
                        u.Type = "Admin";

                    }
                    else
                    {
                        u.Type = "Customer";

                    }

                    return true;
                }
                else
                    return false;
            }
        }
        public  void upload(item it)
        {
            using (MyDb data = new MyDb())
            {


                data.items.Add(it);
                data.SaveChanges();
            }

        }

        public List<item> search(string name)
        {
            using (MyDb data = new MyDb())
            {
                var result = data.items.Where(i => i.Name.Contains(name));
                List<item> l = new List<item>();
                // Copying must happen inside the using block, because enumerating the query after
                // the context is disposed would fail.
                foreach(item item in result ){
                    l.Add(item);
                }
                return l;
            }
        }
        public List<item> viewAll()
        {
            using(MyDb data=new MyDb())
            {
                var result = from c in data.items
                             select c;
                List<item> l = new List<item>();
                foreach (item item in result)
                {
                    l.Add(item);
                }
                return l;
            }


        }

    }

    public interface ISave
    {
        bool add(User u);
        List<item> viewAll();
        List<item> search(string name);
        void upload(item it);
    }
}
