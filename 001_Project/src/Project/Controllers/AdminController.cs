/*
 * Runs the admin area: every action returns to Home/Index unless Session["Admin"] is set, and
 * HomeController.Login sets it to the admin's FirstN. The plain actions only render views. delIns
 * and delStu remove one user's likes, answer likes, comments and answers, then the role row, then
 * the User row, saving after each step. AddStu and AddIns build a User from form fields, store
 * uploaded photos under ~/Content/dp and add the user and role row through DataResource. ChangeP,
 * ChangeU and ChangePro find the signed-in admin by matching FirstN to the session value and edit
 * that row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using project.Models;

namespace project.Controllers
{
    /// <summary>
    /// The ed field is one context per controller instance, shared by the delete and change actions
    /// so their lookups and saves track the same entities.
    /// </summary>
    public class AdminController : Controller
    {
        // GET: Admin
        DatabaseEntities3 ed = new DatabaseEntities3();
        public ActionResult Index()
        {
            if(Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult Instructors()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult Students()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        [HttpPost]
        public ActionResult delIns()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // A missing or non-numeric InsId makes int.Parse throw before anything is removed.
            int id = int.Parse(Request["InsId"]);
            // The Likes, AnsLikes, Comments and Answers rows tied to the user are removed before
            // the Instructor and User rows, each batch saved on its own.
            var r = ed.Likes.Where(x => x.User_Id == id).Select(x => x);
            foreach (var i in r)
            {
                ed.Likes.Remove(i);
            }
            ed.SaveChanges();
            var r1 = ed.AnsLikes.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r1)
            {
                ed.AnsLikes.Remove(t);
            }
            ed.SaveChanges();
            var r3 = ed.Comments.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r3)
            {
                ed.Comments.Remove(t);
            }
            ed.SaveChanges();
            var r4 = ed.Answers.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r4)
            {
                ed.Answers.Remove(t);
            }
            ed.SaveChanges();
            // The Instructor row goes only after all dependent rows are saved, and the User row
            // goes last.
            var r2 = ed.Instructors.FirstOrDefault(x => x.User_Id == id);
            ed.Instructors.Remove(r2);
            ed.SaveChanges();
            var r5 = ed.Users.FirstOrDefault(x => x.Id == id);
            ed.Users.Remove(r5);
            ed.SaveChanges();
            // Renders the Instructors view directly rather than redirecting, so the browser stays
            // on the delIns URL.
            return View("Instructors");
        }
        /// <summary>
        /// Follows the same removal order as delIns, but removes the Student row instead of the
        /// Instructor row and reads the id from StuId.
        /// </summary>
        public ActionResult delStu()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            int id = int.Parse(Request["StuId"]);
            var r = ed.Likes.Where(x => x.User_Id == id).Select(x => x);
            foreach (var i in r)
            {
                ed.Likes.Remove(i);
            }
            ed.SaveChanges();
            var r1 = ed.AnsLikes.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r1)
            {
                ed.AnsLikes.Remove(t);
            }
            ed.SaveChanges();
            var r3 = ed.Comments.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r3)
            {
                ed.Comments.Remove(t);
            }
            ed.SaveChanges();
            var r4 = ed.Answers.Where(x => x.User_Id == id).Select(x => x);
            foreach (var t in r4)
            {
                ed.Answers.Remove(t);
            }
            ed.SaveChanges();
            var r2 = ed.Students.FirstOrDefault(x => x.User_Id == id);
            ed.Students.Remove(r2);
            ed.SaveChanges();
            var r5 = ed.Users.FirstOrDefault(x => x.Id == id);
            ed.Users.Remove(r5);
            ed.SaveChanges();
            return View("Students");
        }
        public ActionResult AddStu()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            DataResource e = new DataResource();
            User u = new User();
            u.FirstN = Request["fname"];
            u.LastN = Request["lname"];
            u.Email = Request["email"];
            u.Password = Request["pass"];
            string cpass = Request["cpass"];
            u.Gender = Request["gender"];
            u.UserType = Request["user"];
            // Path.GetFileName drops any client directory part, so each file keeps its own name in
            // ~/Content/dp. With several uploads, u.Image ends as the last one: a.png then b.png
            // leaves "b.png".
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase photo = Request.Files[i];
                string fileName = Path.GetFileName(photo.FileName);
                photo.SaveAs(Server.MapPath("~/Content/dp/" + fileName));
                u.Image = fileName;
            }
            try
            {
                // Nothing is added unless pass and cpass match exactly; otherwise the Students
                // view renders with no new user.
                if (u.Password.Equals(cpass))
                {
                    e.addUser(u);
                    Student s = new Student();
                    // The Student row takes u.Id as it stands after addUser returns, so the user
                    // must be added first.
                    s.User_Id = u.Id;
                    e.addStudent(s);
                }
            }catch(Exception e2)
            {
                // The message is logged and then rethrown, so the error still reaches the global
                // HandleErrorAttribute registered in FilterConfig.
                Console.WriteLine(e2.Message);
                throw;
            }
            
            return View("Students");
        }
        /// <summary>
        /// Mirrors AddStu step for step, but adds an Instructor row and renders the Instructors
        /// view.
        /// </summary>
        public ActionResult AddIns()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            DataResource e = new DataResource();
            User u = new User();
            u.FirstN = Request["fname"];
            u.LastN = Request["lname"];
            u.Email = Request["email"];
            u.Password = Request["pass"];
            string cpass = Request["cpass"];
            u.Gender = Request["gender"];
            u.UserType = Request["user"];
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase photo = Request.Files[i];
                string fileName = Path.GetFileName(photo.FileName);
                photo.SaveAs(Server.MapPath("~/Content/dp/" + fileName));
                u.Image = fileName;
            }
            try
            {
                if (u.Password.Equals(cpass))
                {
                    e.addUser(u);
                    Instructor s = new Instructor();
                    s.User_Id = u.Id;
                    e.addInstructor(s);
                }
            }
            catch (Exception e2)
            {
                Console.WriteLine(e2.Message);
                throw;
            }
            
            return View("Instructors");
        }
        public ActionResult ChangePassword()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult ChangeUsername()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult ChangeP()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            String p = Request["password"];
            String np = Request["new_password"];
            String cp = Request["confirm_password"];
            String user = Session["Admin"].ToString();
            // The admin is found by FirstN, since Login stores u.FirstN in the session. If names
            // repeat, the first match is used.
            var u = ed.Users.FirstOrDefault(x => x.FirstN.Equals(user));
            // The stored password must equal the one entered, and the new password must equal its
            // confirmation. Otherwise the view re-renders with nothing saved.
            if (u.Password.Equals(p) && np.Equals(cp))
            {
                u.Password = np;
                ed.SaveChanges();
            }
            return View("ChangePassword");
        }
        public ActionResult ChangeU()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            // Here the username is the Email column, which Login matches against.
            String u = Request["username"];
            String n = Request["new_username"];
            String c = Request["confirm_username"];
            String user = Session["Admin"].ToString();
            var us = ed.Users.FirstOrDefault(x => x.FirstN.Equals(user));
            // The current email must match, and the new value must equal its confirmation, before
            // Email is replaced.
            if (us.Email.Equals(u) && n.Equals(c))
            {
                us.Email = n;
                ed.SaveChanges();
            }
            return View("ChangeUsername");
        }
        public ActionResult ChangePic()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }
        public ActionResult ChangePro()
        {
            if (Session["Admin"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            String user = Session["Admin"].ToString();
            var u = ed.Users.FirstOrDefault(x => x.FirstN.Equals(user));
            // As in AddStu, the last uploaded file's name becomes u.Image. With no files,
            // SaveChanges runs with no changes.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase photo = Request.Files[i];
                string fileName = Path.GetFileName(photo.FileName);
                photo.SaveAs(Server.MapPath("~/Content/dp/" + fileName));
                u.Image = fileName;
            }
            ed.SaveChanges();
            return View("ChangePic");
        }
    }
}
