/*
 * Handles the employer side: posting, showing and deleting job offers, and registering employer
 * accounts, with all storage going through the injected IAdmin. PostJob loads the categories for
 * the form. ConfirmPosting builds a JobInfo from the submitted fields and the employer id held in
 * session. Registered sends a site admin back to the admin panel and anyone else to Welcome.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace UI.Controllers
{
    public class AdminController : Controller
    {
        Project.Models.IAdmin adminIn;
        public AdminController(Project.Models.IAdmin adminIn)
        {
            this.adminIn = adminIn;
        }


        public JsonResult CheckUserName()
        {
            string name = Request["email"];
            return Json(true, JsonRequestBehavior.AllowGet);
        }

        public ActionResult PostJob()
        {
            var x = adminIn.getAllCat();
            ViewBag.categories = x;
            return View();
        }
        public ActionResult updateJob(int id)
        {
            JobInfo j = adminIn.getJob(id);
            return View(j);
        }
        public ActionResult deleteJob(int id)
        {
            JobInfo j = adminIn.getJob(id);
            // Deletion is allowed for a site admin, or for the employer who posted the job,
            // meaning a session with login 2 whose id equals the job's Eid. If the job is not
            // found, only an admin gets through.
            bool isSiteAdmin = Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 1;
            bool isOwner = j != null && Session["login"] != null && (int)Session["login"] == 2 && j.Eid == (int)Session["id"];
            if (!isSiteAdmin && !isOwner)
            {
                return RedirectToAction("Login", "Home");
            }
            adminIn.deleteJob(id);
            return View("Welcome");
        }
        [HttpPost]
        public ActionResult ConfirmPosting()
        {
            
            JobInfo j = new JobInfo();
            // The posting employer is taken from Session id, not from the form. int.Parse and
            // DateTime.Parse throw on a missing or malformed field, so every numeric and date
            // field must be present.
            j.Eid = (int)Session["id"];
            j.CID =int.Parse(Request["CID"]);
            j.description = Request["description"];
            j.jobTitle = Request["jobTitle"];
            j.location = Request["location"];
            j.date =DateTime.Parse( Request["date"]);
            j.IsAdmin =  Request["IsAdmin"];
            j.company = Request["company"];
            j.quanlification = Request["quanlification"];
            j.deadLine = DateTime.Parse(Request["deadLine"]);
            j.salaryOffered = int.Parse(Request["salaryOffered"]);


            adminIn.postJob(j);
            return View("Welcome");
        }

        public ActionResult Register()
        {

            return View();
        }
        public ActionResult Registered(Project.Models.employerInfo e)
        {
                  
            adminIn.registerEmployer(e);
            if (Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 1)
            {
                return RedirectToAction("admin", "webAdminn");
            }
            return RedirectToAction("Welcome");
        }
        public ActionResult Welcome()
        {
            return View();
        }


    }
}
