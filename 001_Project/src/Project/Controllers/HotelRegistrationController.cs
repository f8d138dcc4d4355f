/*
 * Handles hotel sign-in, sign-up, record editing, service entry and image upload. Login looks up a
 * hotel by name and password in the entity context. On a match it stores the hotel name and Id in
 * the session, and Add_Hotel sets the same keys after saving through the injected repository. Edit
 * depends on that session Id, passing the posted hotel to the repository only when the Ids match.
 * Save stores images under random names, as the customer upload does.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;


namespace Project.Controllers
{
    public class HotelRegistrationController : Controller
    {
        ICustomerRepository cr;
        private Tour_Management_SystemEntities3 tm = new Tour_Management_SystemEntities3();
       
        public HotelRegistrationController(ICustomerRepository h)
        {
            cr = h;

        }

        // GET: /HotelRegistration/
        public ActionResult Login2()
        {
            return View();
        }

        /// <summary>
        /// The bound Hotel parameter goes unused; credentials come from the request fields "name"
        /// and "pass".
        /// </summary>
        public ActionResult Login(Hotel h)
        {
            string name = Request["name"];
            string pass = Request["pass"];
            Hotel c = tm.Hotels.Where(x => x.Hotel_Name.Equals(name) && x.Password.Equals(pass)).FirstOrDefault();
            if (c != null)
            {
                Session["User_Name"] = c.Hotel_Name;
                // Edit compares this stored Id with the posted hotel's Id.
                Session["Hotel_Id"] = c.Id;
                return RedirectToAction("Index","Home");
            }

            // A failed login sends the user back to the Login2 form.
            return RedirectToAction("Login2");
        }
        public ActionResult HRegister()
        {
            return View();
        }

        public ActionResult Services()
        {
            return View();
        }

        public ActionResult Add_Hotel(Hotel h)
        {        
            if (ModelState.IsValid)
            {
                cr.save(h);
                Session["User_Name"] = h.Hotel_Name;
                Session["Hotel_Id"] = h.Id;
            }
            return RedirectToAction("Services");
        }


        public ActionResult Edit_Hotel()
        {
            return View();
        }


        public ActionResult Edit(Hotel h)
        {
            // A hotel edits only its own record.
            if (!Equals(Session["Hotel_Id"], h.Id))
                return RedirectToAction("Login2");
            // This line runs only when Equals(object, object) finds the session Id equal to h.Id;
            // with no signed-in hotel the session value is null, the check fails and the user is
            // redirected.
            cr.edit(h);
            Session["User_Name"] = h.Hotel_Name;
            return View();
        }

        public ActionResult Add_Services(Service s)
        {
            if (ModelState.IsValid)
            {
                // Services go straight into the entity context rather than through the repository,
                // and the redirect below follows either way.
                tm.Services.Add(s);
                tm.SaveChanges();
            }
            return RedirectToAction("Index","Home");
        }

        public ActionResult Save()
        {
            for (int i = 0; i < Request.Files.Count; i++)
            {
                Image im = new Image();
                HttpPostedFileBase file = Request.Files[i];
                string ext = (Path.GetExtension(file.FileName) ?? "").ToLowerInvariant();
                // This is the same extension whitelist as the customer upload, written as separate
                // comparisons on the lower-cased value.
                if (ext != ".jpg" && ext != ".jpeg" && ext != ".png" && ext != ".gif" && ext != ".bmp")
                {
                    continue;
                }
                string fileName = Guid.NewGuid().ToString("N") + ext;
                string path = "~/Files/" + fileName;
                im.Name = "/Files/" + fileName;
                tm.Images.Add(im);
                tm.SaveChanges();
                file.SaveAs(Server.MapPath(path));
            }

            // After all files are handled, the user returns to the hotel sign-up form.
            return RedirectToAction("HRegister", "HotelRegistration");

        }
    }
}
