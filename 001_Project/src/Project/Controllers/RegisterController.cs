/*
 * Registers a tutor: registerOn saves an optional uploaded picture under ~/images/Tpic, copies the
 * numbered option form fields into a Subject, passes the tutor and subjects to
 * Itutorpage.Fregister, then stores obj.Id in Session["news"], the key the update and delete
 * controllers read. CheckUserName answers a GET with JSON from Itutorpage.CheckUserName.
 */
using Project.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class RegisterController : Controller
    {
        Itutorpage registeri;
        public RegisterController(Itutorpage i){
            registeri = i;
        }
        public ActionResult registration()
        {
            return View();
        }
        [HttpPost]
        public ActionResult registerOn(Tutor obj, HttpPostedFileBase file)
        {
            string[] forbiddenChar = new string[] { ".jpg", ".JPG", ".PNG", ".png", ".gif", ".GIF" };
            string ext = file != null ? System.IO.Path.GetExtension(file.FileName) : null;
            // ext is null when no file was posted and so matches no entry; matching is exact, so
            // ".Jpg" also falls to the else branch.
            if (forbiddenChar.Contains(ext))
            {
                string filename = System.IO.Path.GetFileName(file.FileName);
                string path = Server.MapPath("~/images/Tpic/" + filename);
                file.SaveAs(path);
                obj.imagename = filename;

            }
            else
            {
                ViewBag.message = "Please Enter An Image";
            }
            Subject s = new Subject();
            s.math = Request["option1"];
            s.english = Request["option2"];
            s.science = Request["option3"];
            s.physics = Request["option4"];
            s.chemistry = Request["option5"];
            s.biology = Request["option6"];
            s.computer = Request["option7"];
            s.accounting = Request["option8"];
            s.history = Request["option9"];
            s.android = Request["option11"];
            s.cplus = Request["option12"];
            s.java = Request["option13"];
            s.python = Request["option14"];
            s.mysql = Request["option15"];
            s.csharp = Request["option16"];
            s.oop = Request["option17"];
            s.dsa = Request["option18"];
            s.networking = Request["option19"];
            registeri.Fregister(obj,s);
            // This is read after Fregister, so it holds whatever Id the tutor object carries once
            // Fregister returns.
            Session["news"] = obj.Id;
            return Redirect("/Home/index");
        }
        [HttpGet]
        public JsonResult CheckUserName()
        {
            // AllowGet is required for MVC to send JSON in reply to a GET.
            var name = Request["name"];
            return Json(registeri.CheckUserName(name), JsonRequestBehavior.AllowGet);
           
        }
    }
}
