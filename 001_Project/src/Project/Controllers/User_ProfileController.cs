/*
 * Lets a signed-in customer view and edit their profile. Edit_Page sends the bound customer to the
 * injected repository only when its CNIC matches the one stored in the session at login or
 * sign-up.
 */
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class User_ProfileController : Controller
    {
        ICustomerRepository cr;
        private Tour_Management_SystemEntities3 tm = new Tour_Management_SystemEntities3();
        public User_ProfileController(ICustomerRepository c)
        {
            cr = c;

        }

        // GET: /User_Profile/
         public ActionResult user()
         {
             return View();
         }

         public ActionResult Edit()
         {
             return View();
         }


         public ActionResult Edit_Page(Customer c)
         {
             // A customer edits only their own record.
             if (!Equals(Session["CNIC"], c.CNIC))
                 return RedirectToAction("Login1", "CustomerRegistration");
             // A missing session CNIC never matches, so only a signed-in customer reaches this
             // save.
             cr.edit(c);
             Session["User_Name"] = c.First_Name;
             return RedirectToAction("Edit");
         }

    }
}
