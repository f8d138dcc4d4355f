/*
 * Handles login and signup against the IUser repository. Login and Signup return views, the two
 * Check actions answer validation requests as JSON, and AddUser stores a posted user. Both JSON
 * results carry booleans and allow GET.
 */
using System;
using System.Web;
using System.Web.Mvc;
using project.Models;
using System.Web.Security;
using System.Web.Script.Serialization;

namespace project.Controllers
{
    public class AccountsController : Controller
    {

        IUser repo;
        public AccountsController(IUser o)
        {
            repo = o;
        }
        public ActionResult Login()
        {
            return View();
        }


        public JsonResult CheckAccount(string Email, string Password)
        {
            bool res = repo.CheckAccount(Email, Password);
            // Sends the negation of the repository result, so true here means CheckAccount
            // returned false.
            return Json(!res, JsonRequestBehavior.AllowGet);
        }
        public JsonResult CheckAccountEmail(string Email)
        {
            bool res = repo.CheckAccountEmail(Email);
            return Json(res, JsonRequestBehavior.AllowGet);
        }


        public ActionResult Signup()
        {
            return View();
        }

        [HttpPost]
        public ActionResult AddUser(User u)
        {
            // Valid input is saved and leads to Home/Index; invalid input redirects back to Signup
            // without saving.
            if (ModelState.IsValid)
            {
                repo.AddUser(u);
                return RedirectToAction("Index", "Home");
            }
            else
                return RedirectToAction("Signup");
        }
    }
}
