/*
 * Signs tutors in: signon checks the name and password with Fsignin; on success it stores
 * Fsession() in Session["news"] and redirects home, otherwise it redirects to signinA.
 */
using Project.Models;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class SigninController : Controller
    {
        Itutorpage obj;
        public SigninController(Itutorpage i)
        {
            obj = i;
        }
        public ActionResult signin()
        {
            return View();
        }
        [HttpPost]
        public ActionResult signon(Tutor tutor)
        {
            bool signIn = obj.Fsignin(tutor.name, tutor.password);
            if (signIn)
            {
                // This session value is the id that Update and Delete read later.
                Session["news"] = obj.Fsession();
                return Redirect("/Home/index");
            }
            return Redirect("/Signin/signinA");
        }
        public ActionResult signinA()
        {
            return View();
        }

    }
}
