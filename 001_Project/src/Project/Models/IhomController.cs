/*
 * Visit counters for the home, about and contact pages, using the same pattern as the computer
 * service: find the page row by name, add one visit and 25 revenue, and save. The names passed to
 * First must match the stored rows exactly, or it throws.
 */
using System;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class IhomController : IhomeInterface
    {
        DBEntities9 c = new DBEntities9();

        public void index()
        {
            page p = c.pages.First(y => y.pages.Equals("HomwIndex"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }

        public void aboutus()
        {
            page p = c.pages.First(y => y.pages.Equals("AboutUS"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }
        public void contactus()
        {
            page p = c.pages.First(y => y.pages.Equals("ContactUs"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }
    }
}
