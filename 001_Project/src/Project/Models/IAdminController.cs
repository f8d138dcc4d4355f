/*
 * Admin service over its own DBEntities9 context: it registers and signs in users, lists, loads
 * and deletes computer records, and returns the page counter table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
namespace Project.Models
{
    public class IAdminController : IAdminInterface
    {
        DBEntities9 c = new DBEntities9();

        public List<page> table()
        {
            List<page> data = c.pages.Select(x=> x).ToList();
            return data;
        }

        public bool insert(User d)
        {
            
            User x = new User();
            try
            {
                // First throws InvalidOperationException when no user has this email, so the catch
                // is the path that adds the user; finding one returns false.
                x = c.Users.First(y => y.Email.Equals(d.Email));
                return false;
            }
            catch (InvalidOperationException)
            {
                c.Users.Add(d);
                c.SaveChanges();
                return true;
            }
        }

        public Datum getInfo(int Id)
        {
            // First throws InvalidOperationException when no record has this Id, and del below
            // behaves the same way.
            Datum d = c.Data.First(y=> y.Id.Equals(Id));
            return d;
        }
        public void del(int id)
        {
            Datum d = c.Data.First(y => y.Id.Equals(id));
            c.Data.Remove(d);
            c.SaveChanges();
        }

        public List<Datum> getallitem()
        {
            
            List<Datum> x = c.Data.Select(u => u).ToList();
            return x;

        }

        public User signin(User d)
        {
            if (d == null) return null;
            else {

                try
                {

                    // Email and Passward must both match exactly; when nothing matches, First
                    // throws and the catch turns that into null.
                    return c.Users.First(y=>y.Email == d.Email && y.Passward == d.Passward);
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }
    }
}
