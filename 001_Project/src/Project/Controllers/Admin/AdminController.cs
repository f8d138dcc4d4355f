/*
 * Admin side of the site: sign-up, sign-in and sign-out, the item list, adding, editing and
 * deleting items, and a visit table and chart. Signing in stores the user's first name in
 * Session["fn"], and several actions check that key and redirect to Index without it. Adding an
 * item takes two posts in order: fileupload saves the picture and leaves its web path in
 * Session["imagepath"], then saved reads and removes that path while inserting the record. Account
 * and list work goes through the admin service, and record writes go through the computer service.
 */
using Project.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers.Admin
{
    public class AdminController : Controller
    {
        public IAdminInterface ai;
        public IComputerInterface ci;

        private static string imagepath;
        public AdminController(IAdminInterface a, IComputerInterface c)
        {
            ai = a;
            ci = c;
        }
        // GET: Admin
        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult ViewItem()
        {
            List<Datum> x = ai.getallitem();
            ViewBag.x = x;

            if (Session["fn"] != null)
            {
                return View();
            }
            else return RedirectToAction("Index");
         }
        /// <summary>
        /// Adds the visits of the rows at positions 3 and 5 into d, and those at positions 4 and 6
        /// into h, in the order the table query returns them; fewer than seven rows makes the
        /// indexer throw. Example: visits of 10 and 4 give d = 14.
        /// </summary>
        public ActionResult chart()
        {
            List<page> x= ai.table();
            int r1=Convert.ToInt32(x[3].visits)+ Convert.ToInt32(x[5].visits);
            int r2 = Convert.ToInt32(x[4].visits) + Convert.ToInt32(x[6].visits);
            ViewBag.d = r1;
            ViewBag.h = r2;
            if (Session["fn"] != null)
            {
                return View();
            }
            else return RedirectToAction("Index");
        }

        [HttpPost]

        //Save user info in data base
        public ActionResult save(User u)
        {
           
            // insert returns false when the email is already registered, which sends the visitor
            // back to SignUp.
            bool x= ai.insert(u);

            if (x)  return RedirectToAction("AIndex");
            else return RedirectToAction("SignUp");


        }

        [HttpPost]

        public ActionResult fileupload()
        {
            if (Session["fn"] == null) return RedirectToAction("Index");
            // Only the first posted file is used; a file whose extension is outside the five
            // allowed ones is ignored and nothing is saved.
            if (Request.Files.Count > 0)
            {
                var f = Request.Files[0];
                var name = Path.GetFileName(f.FileName);
                var ext = Path.GetExtension(name).ToLowerInvariant();
                if (Array.IndexOf(new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }, ext) >= 0)
                {
                    // The stored name is a new 32-hex-digit GUID plus the lowercased extension, so
                    // uploads do not collide and the client's file name is dropped.
                    name = Guid.NewGuid().ToString("N") + ext;
                    f.SaveAs(Server.MapPath("~/images/" + name));
                    Session["imagepath"] = "/images/" + name;
                }

            }
            return View("AddItem");
        }

        //Save computer
        [HttpPost]
        public ActionResult saved(Datum d)
        {
            if (Session["fn"] != null)
            {
                // Null when no image was uploaded first; removing the key keeps the next item from
                // reusing this picture.
                d.Image_path = Session["imagepath"] as string;
                Session.Remove("imagepath");
                ci.insert(d);
                return RedirectToAction("AIndex");
            }
            else return RedirectToAction("Index");
            
        }
        public ActionResult Index()
        {
            return View();
        }
       
        public ActionResult AIndex()
        {
            return View();
        }

        public ActionResult AddItem()
        {
            return View();
        }

        public ActionResult table()
        {
            ViewBag.p = ai.table();
            if (Session["fn"] != null)
            {
                return View();
            }
            else return RedirectToAction("Index");
        }

        public ActionResult EditItem(int Id)
        {
            ViewBag.x =ai.getInfo(Id);
            return View();
            
        }

        [HttpPost]

        public ActionResult edit()
        {
            if (Session["fn"] != null)
            {
                Datum u = new Datum();
                // Convert.ToInt32 turns a missing Id field into 0. Image_path is left unset, but
                // edit copies only the other fields, so the stored picture stays.
                u.Id = Convert.ToInt32(Request["Id"]);
                u.Model = Request["Model"];
                u.Price = Request["Price"];
                u.Ram = Request["Ram"];
                u.HD = Request["HD"];
                u.Category = Request["Category"];
                u.Status = Request["Status"];
                ci.edit(u);
                return RedirectToAction("ViewItem");
            }
            else return RedirectToAction("Index");
           
        }

        public ActionResult DeleteItem(int Id)
        {
            if (Session["fn"] == null) return RedirectToAction("Index");
            ai.del(Id);
            return RedirectToAction("ViewItem");
        }

        [HttpPost]

        public ActionResult signIn(User d)
        {
            User u= ai.signin(d);
            // signin returns null when nothing matches, and then no session key is set.
            if(u == null) return RedirectToAction("Index");
            else
            {
                Session["fn"] = u.F_Name;
                return RedirectToAction("AIndex");
            }
                            
        }
        //Sign Out
        public ActionResult SignOut()
        {
            if (Session["fn"] != null)
                Session.Remove("fn");
                // Runs whether or not a session existed.
                return RedirectToAction("Index");
        }
    }
}
