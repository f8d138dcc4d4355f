/*
 * Serves the public entry points: landing, sign-up, login and logout. Index and Register send a
 * visitor who already holds a role key in Session to that role's start page. Instructor creates a
 * User plus a Student or Instructor row and signs the visitor in. Login sets
 * Session["Instructor"], ["Student"] or ["Admin"] to the user's FirstN according to UserType, and
 * Logout clears all three keys.
 */
using project.Models;
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace project.Controllers
{
    public partial class HomeController : Controller
    {
        public ActionResult Index()
        {
            // The checks run Student, then Instructor, then Admin, so if several keys are set the
            // first one found decides the redirect.
            if(Session["Student"] != null)
            {
                return RedirectToAction("ViewAnnouncement", "Student");
            }
            if(Session["Instructor"] != null)
            {
                return RedirectToAction("ViewQuestions", "Instructor");
            }
            if (Session["Admin"] != null)
            {
                return RedirectToAction("Instructors", "Admin");
            }


            return View();
        }
        [HttpPost]
        public ActionResult Register()
        {
            // Only Student and Instructor sessions are redirected here. An admin session still
            // gets the Register view.
            if(Session["Student"] != null)
            {
                return RedirectToAction("ViewAnnouncement", "Student");
            }
            if(Session["Instructor"] != null)
            {
                return RedirectToAction("ViewQuestions", "Instructor");
            }

            return View();
        }
       
        [HttpPost]
        public ActionResult Instructor()
        {
            DataResource e = new DataResource();
            User u = new User();
            u.FirstN = Request["FirstN"];
            u.LastN = Request["LastN"];
            u.Email = Request["Email"];
            u.Password = Request["Password"];
            string cpass = Request["cpass"];
            u.Gender = Request["Gender"];
            u.UserType = Request["UserType"];
            // The password match is part of the loop condition, so no photo is stored when pass
            // and cpass differ.
            for(int i = 0; i < Request.Files.Count && string.Equals(u.Password, cpass); i++)
            {
                HttpPostedFileBase photo = Request.Files[i];
                // Empty or nameless upload slots are skipped rather than saved.
                if (photo == null || photo.ContentLength == 0 || string.IsNullOrEmpty(photo.FileName))
                    continue;
                string ext = Path.GetExtension(photo.FileName).ToLowerInvariant();
                // Only .jpg, .jpeg, .png and .gif are kept. The extension is lowercased first, so
                // "PHOTO.PNG" is accepted as ".png".
                if (!new[] { ".jpg", ".jpeg", ".png", ".gif" }.Contains(ext))
                    continue;
                // The stored name is a new GUID in "N" form (32 hex digits) plus the extension, so
                // uploads never overwrite each other by name.
                string fileName = Guid.NewGuid().ToString("N") + ext;
                photo.SaveAs(Server.MapPath("~/Content/dp/" + fileName));
                u.Image = fileName;
            }
            try
            {
                if (u.Password.Equals(cpass))
                {
                    e.addUser(u);
                    // Only the exact lowercase "student" makes a Student. Any other UserType value
                    // makes an Instructor.
                    if (u.UserType.Equals("student"))
                    {
                        Student s = new Student();
                        s.User_Id = u.Id;
                        e.addStudent(s);
                        Session["Student"] = u.FirstN;
                        return RedirectToAction("ViewAnnouncement", "Student");

                    }
                    else
                    {
                        Instructor s = new Instructor();
                        s.User_Id = u.Id;
                        e.addInstructor(s);
                        Session["Instructor"] = u.FirstN;
                        return RedirectToAction("ViewQuestions", "Instructor");
                    }
                }
            }catch(Exception e2)
            {
                // Errors are logged and swallowed, so a failed sign-up ends at the Register view
                // like a password mismatch.
                Console.WriteLine(e2.Message);
            }


            return View("Register");
        }
        [HttpPost]
        public ActionResult Login()
        {
            
            DatabaseEntities3 ed = new DatabaseEntities3();
            string email = Request["username"];
            string password = Request["pass"];
            // The user must match both email and password. If none does, u is null, and the member
            // access in the try throws into the catch.
            var u = ed.Users.FirstOrDefault(x => x.Email.Equals(email) && x.Password.Equals(password));
            try
            {
                // UserType is compared case-sensitively. A matched user whose type is none of the
                // three sets no session key and gets the Index view.
                if (u.Email.Equals(email) && u.UserType.Equals("instructor"))
                {

                    Session["Instructor"] = u.FirstN;
                    return RedirectToAction("ViewQuestions", "Instructor");


                }
                else if (u.Email.Equals(email) && u.UserType.Equals("student"))
                {
                    Session["Student"] = u.FirstN;
                    return RedirectToAction("ViewAnnouncement", "Student");

                }
                else if (u.Email.Equals(email) && u.UserType.Equals("admin"))
                {
                    Session["Admin"] = u.FirstN;
                    return RedirectToAction("Instructors", "Admin");
                }
            }catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
           

            return View("Index");
        }
        public ActionResult Logout()
        {
            Session["Instructor"] = null;
            Session["Student"] = null;
            Session["Admin"] = null;
            // Renders the Index view directly instead of redirecting to Home/Index.
            return View("Index");
        }
    }
}
