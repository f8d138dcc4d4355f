/*
 * Handles customer sign-up and sign-in for admins and customers. SignUpValidation stores the
 * posted Register row through signup_func and redirects to the login action. Login reads the email
 * and password from the request and compares them by exact string match, first against admins and
 * then against registered customers. On a match it stores that row's id in Session and redirects
 * to the admin menu or the product list; otherwise it renders the login view. CheckUserName
 * returns JSON true when the injected repository already holds a Register with the given email.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class UserController : Controller
    {
        IProductsRepository repo;
        Database1Entities8 db = new Database1Entities8();
        static bool userLoggedIn;
        static int orderRequested;
        static int orderid;
        /// <summary>
        /// Only CheckUserName uses the injected repository; the other methods query the database
        /// directly.
        /// </summary>
        public UserController(IProductsRepository cat)
        {
            repo = cat;
        }
        public ActionResult Register()
        {
            return View();

        }

        public void signup_func(Register r)
        {
            Database1Entities8 db = new Database1Entities8();
            var regis = db.Registers;
            regis.Add(r);
            db.SaveChanges();
        }
         
        public ActionResult SignUpValidation(Register r1)
        {
            signup_func(r1);  
            return RedirectToAction("login", "User");
        }

        public List<Register> customerlist()
        {
            Database1Entities8 db = new Database1Entities8();
            var reglist = db.Registers;
            List<Register> list = reglist.ToList();
            return list;
        }

        public List<Admin> adminlist()
        {
            Database1Entities8 db = new Database1Entities8();
            var adminlist = db.Admins;
            List<Admin> list = adminlist.ToList();
            return list;
        }

        public ActionResult Login()
        {
           
            
      
            // The Request indexer searches the query string, form, cookies and server variables,
            // so credentials may arrive by GET or POST.
            string name = Request["email"];
            string pass = Request["password"];
            List<Register> Reg = customerlist();
            List<Admin> adlist = adminlist();
            // Admins are checked before customers, so credentials that match both log in as an
            // admin.
            foreach (Admin ad in adlist)
                {
                    if (ad.UserName.Equals(name) && ad.Password.Equals(pass))
                    {
                       Session.Add("adminid", ad.AId);    
                       return RedirectToAction("Menu", "Admin");

                    }
                }

            foreach (Register r in Reg)
            {
                if(r.Email.Equals(name)&&r.Password.Equals(pass))
                {
                    Session.Add("customerid", r.CId);    
                    return RedirectToAction("Products", "Category");
                    
                   }
            }


            // Shown both on a first visit without credentials and after a failed match.
            return View();
        }

        public JsonResult CheckUserName()
        {
            String name = Request["Email"];
            List<Register> userData = repo.getUserData();
            foreach (var b in userData)
            {
                if (b.Email == name)
                {
                    return Json(true,JsonRequestBehavior.AllowGet);
                }   
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

    }
}
