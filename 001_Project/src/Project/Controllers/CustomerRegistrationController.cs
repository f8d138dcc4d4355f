/*
 * Handles customer sign-in, sign-up and image upload for the registration pages. Login looks up a
 * customer by the posted email and password through the entity context. Add saves a bound customer
 * through the injected repository. On success, both store the customer's first name and CNIC in
 * the session, and User_ProfileController checks that CNIC before an edit. Save stores each
 * uploaded image under a fresh name and records its path.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class CustomerRegistrationController : Controller
    {
        ICustomerRepository cr;
        private Tour_Management_SystemEntities3 tm = new Tour_Management_SystemEntities3();

        public CustomerRegistrationController(ICustomerRepository c)
        {
            cr = c;

        }

        // GET: /CustomerRegistration/
        public ActionResult Login1()
        {
            return View();
        }

        public ActionResult Login()
        {
            string e = Request["email"];
            string pass = Request["pass"];
            // FirstOrDefault yields null unless one stored customer has both this exact email and
            // password, and a null result skips the session setup.
            Customer c = tm.Customers.Where(x => x.Email_ID.Equals(e) && x.Password.Equals(pass)).FirstOrDefault();
            if (c != null)
            {
                Session["User_Name"] = c.First_Name;
                Session["CNIC"] = c.CNIC;
                return RedirectToAction("Index", "Home");
            }

            // A failed match renders the Index view directly rather than redirecting.
            return View("Index");
        }


        public ActionResult Register()
        {
            return View();
        }


        [HttpPost]
        public ActionResult Add(Customer c)
        {
            if (ModelState.IsValid)
            {

                    cr.save(c);
                    Session["User_Name"] = c.First_Name;
                    Session["CNIC"] = c.CNIC;
                
            }

            // This redirect happens whether or not the model was valid, so invalid input is not
            // saved and sets no session.
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Save()
        {
            for (int i = 0; i < Request.Files.Count; i++)
            {
                Image im = new Image();
                HttpPostedFileBase file = Request.Files[i];
                string ext = (Path.GetExtension(file.FileName) ?? "").ToLowerInvariant();
                // The extension is lower-cased first, so "photo.JPG" passes as ".jpg"; any other
                // extension, or none, skips the file.
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(ext))
                {
                    continue;
                }
                // Format "N" gives 32 hex digits with no dashes, so the stored name has no link to
                // the uploaded file name.
                string fileName = Guid.NewGuid().ToString("N") + ext;
                string path = "~/Files/" + fileName;
                im.Name = "/Files/" + fileName;
                tm.Images.Add(im);
                // Each image row is committed by its own SaveChanges call before its file is
                // written to disk.
                tm.SaveChanges();
                file.SaveAs(Server.MapPath(path));
            }

            return View("Register");

        }

    }
}
