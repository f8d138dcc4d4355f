/*
 * Handles sign-up, login and logout through the injected IMain. SignUpConfirm checks uniqueness
 * before model validation. LogInConfirm checks for an admin account before a regular user, and for
 * a regular user it stores the user id in Session["UserId"], which ClientController reads on every
 * request. CheckUserName reports as JSON whether a user name is already taken.
 */
using Project.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class MainController : Controller
    {
        private IMain main = null;

        public MainController(IMain m)
        {
            main = m;
        }
        public ActionResult SignUp()
        {
            return View("SignUp");
        }
        public ActionResult SignUpConfirm(User user)
        {           
            // Uniqueness is tested before ModelState. A duplicate goes to Failure even when the
            // form is also invalid, while a unique but invalid entry re-renders SignUp with its
            // errors.
            bool flag = main.isUserUnique(user);
            if (flag == true)
            {
                if(ModelState.IsValid)
                {
                    //means you entered a new user and has valid entry
                    main.addUser(user);
                    return RedirectToAction("Success");
                }
                return View("SignUp");
            }
            return RedirectToAction("Failure");
        }

        public ActionResult LogIn()
        {
            return View();
        }

        public ActionResult LogInConfirm(User user)
        {
            if (ModelState.IsValid)
            {
                // The admin check comes first, so an admin account is sent to Admin's Index with
                // id 1 and never gets a session user id.
                if(main.isAdminAccount(user) == true)
                {
                    return RedirectToAction("Index", "Admin", new { id = 1 });
                }
                if (main.isUserFound(user) == true)
                {
                    user.Id = main.getUserId(user);
                    // This session value is what ClientController's userId property reads; without
                    // it every Client action redirects back to LogIn.
                    Session["UserId"] = user.Id;
                    return RedirectToAction("Index", "Client", new { id = user.Id });
                }
                return RedirectToAction("NoRecordFound");
            }
            return View("LogIn");
            
        }

        public ActionResult Success()
        { 
            return View();
        }

        public ActionResult Failure()
        {
            return View();        
        }

        public ActionResult NoRecordFound()
        {
            return View();
        }

        public JsonResult CheckUserName(string userName)
        {
            bool flag = main.isUserNameExist(userName);
            // True means the name already exists, so a caller would treat true as "not available".
            if(flag == true)
            {
                // my user name found in our database already if user name are unique
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Logout()
        {
            // The entry is removed explicitly, because Abandon only ends the session once the
            // current request finishes.
            Session.Remove("UserId");
            Session.Abandon();
            return RedirectToAction("LogIn");
        }
    }
}
