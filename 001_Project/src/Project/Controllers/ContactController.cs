/*
 * Shows the contact form; on post, sending hands the bound contact to Itutorpage.Fcontact and
 * redirects to /Home/index.
 */
using Project.Models;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class ContactController : Controller
    {
        Itutorpage obj;
        public ContactController(Itutorpage i)
        {
            obj = i;
        }
        public ActionResult contact()
        {
            return View();
        }

        [HttpPost]
        public ActionResult sending(contact con)
        {
            obj.Fcontact(con);
            return Redirect("/Home/index");
        }
    }
}
