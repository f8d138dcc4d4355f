/*
 * Handles admin sign-in plus add, delete and update forms for products, where a parameterless GET
 * action shows each form and a POST overload processes it. Login compares the posted user name and
 * password with every admin record from the injected repository. On a match it stores the user
 * name in Session["Admin"] and redirects to Menu. The three product POST actions check that
 * session value first and send the user to Login when it is absent, so a successful login must
 * come before they act. Each POST adds a model error for every missing required field and calls
 * the repository only when ModelState is valid, then redirects to Menu.
 */
using Project.Models;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Supplied by the constructor; every admin and product read or write in these actions goes
        /// through it.
        /// </summary>
        private IAdminRepository repo;
        Database1Entities8 db = new Database1Entities8();

        public AdminController(IAdminRepository admin)
        {
            repo = admin;
        }

        public ActionResult Login()
        {
            return View();
        }

        public ActionResult Menu()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(Admin c)
        {
            // This flag becomes true when a field is missing or a match is found. It stays false
            // only when both fields were given and no record matched, which is the only case that
            // shows the wrong-credentials label.
            bool admincheck = false;
            if (c.UserName == null)
            {
                admincheck = true;
                ModelState.AddModelError("username", "Please provide a valid Email");
            }

            if (c.Password == null)
            {
                admincheck = true;
                ModelState.AddModelError("Password", "Please provide a valid Password");
            }

            if (c.UserName != null && c.Password != null)
            {
                // The scan is linear and the first record whose user name and password both match
                // ends the action with a redirect.
                List<Admin> l = repo.getUserData();
                foreach (Admin l1 in l)
                {
                    if (l1.UserName == c.UserName && l1.Password == c.Password)
                    {
                        admincheck = true;
                        Session["Admin"] = l1.UserName;
                        return RedirectToAction("Menu", "Admin");
                    }
                }
            }
            if (!admincheck)
            {
                string message = "Either Email or Password is wrong!..";
                ViewBag.label = message;
            }
            return View();
        }

        public ActionResult add()
        {
            return View();
        }

        [HttpPost]
        public ActionResult add(AllProduct p)
        {
            if (Session["Admin"] == null)
                return RedirectToAction("Login", "Admin");
            if (p.Name == null)
            {
                ModelState.AddModelError("name", "Please provide a valid Name");
            }
            if (p.Price == null)
            {
                ModelState.AddModelError("price", "Please provide a valid Price");
            }
            if (p.Image == null)
            {
                ModelState.AddModelError("imagepath", "Please provide a valid Image Path");
            }

            if (ModelState.IsValid)
            {
                if (p.Name != null)
                {
                    if (p.Price != null && p.Image != null)
                    {
                        // Pid takes the Id of the last Product returned for this name. For
                        // example, if products with Ids 3 and 7 come back, Pid ends as 7. If none
                        // come back, Pid keeps the posted value.
                        List<Product> p1 = repo.getProductData(p.Name);
                        foreach (Product p2 in p1)
                        {
                            p.Pid = p2.Id;
                        }
                        repo.saveproduct(p);
                    }
                }
                // A valid post always ends on Menu. An invalid post falls through to return the
                // form with its model errors.
                return RedirectToAction("Menu", "Admin");
            }

            return View();

        }

        public ActionResult delete()
        {
            return View();
        }

        [HttpPost]
        public ActionResult delete(AllProduct p)
        {
            if (Session["Admin"] == null)
                return RedirectToAction("Login", "Admin");
            if (p.Name == null)
            {
                ModelState.AddModelError("name", "Please provide a valid Name");
            }

            if (ModelState.IsValid)
            {
                if (p.Name != null)
                {
                    // Name is only checked for presence here, and the row removed is chosen by the
                    // posted Id.
                    repo.deleteproduct(p.Id);
                }
                return RedirectToAction("Menu", "Admin");
            }

            return View();

        }

        public ActionResult Update()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Update(AllProduct p)
        {
            if (Session["Admin"] == null)
                return RedirectToAction("Login", "Admin");
            bool flag = false;
            if (p.Name == null)
            {
                ModelState.AddModelError("name", "Please provide a valid Name");
            }
            if (p.Price == null)
            {
                ModelState.AddModelError("price", "Please provide a valid Price");
            }

            if (ModelState.IsValid)
            {
                if (p.Name != null)
                {
                    if (p.Price != null)
                    {

                        // Updateproduct runs only when some existing product has the posted Id.
                        // With no match nothing is saved, yet the action still redirects to Menu.
                        List<AllProduct> p1 = repo.getAllProductData();
                        foreach (AllProduct l in p1)
                        {
                            if (l.Id == p.Id)
                            {
                                flag = true;
                                repo.Updateproduct(p);
                            }
                        }
                    }
                }
                return RedirectToAction("Menu", "Admin");
            }
            else
            {
                if (!flag)
                {
                    string message = "Wrong Id is entered";
                    ViewBag.label = message;
                }
                return View();
            }

        }
    }
}
