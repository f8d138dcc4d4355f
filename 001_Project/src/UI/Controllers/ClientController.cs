/*
 * Handles applicant accounts: registering with an uploaded CV, editing the profile, applying for
 * jobs and listing notifications, with storage through the injected ClientRepository. Registered
 * and updateConfirm both take the first uploaded file and refuse it with HTTP 400 when its
 * extension is in the blocked list. Otherwise they save it under ~/CV/ by its bare file name and
 * store the matching /CV/ path on the applicant. The session values set by
 * HomeController.ValidateLogin decide who may apply and whose notifications are shown.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace UI.Controllers
{
    public class ClientController : Controller
    {
        ClientRepository clientIn;
        // server-executable or configuration files are not stored
        static readonly string[] blocked = { ".aspx", ".ascx", ".ashx", ".asmx", ".asax", ".asp", ".axd", ".cshtml", ".vbhtml", ".config", ".svc", ".soap", ".rem", ".cer", ".shtml", ".stm", ".dll", ".exe" };
        public ClientController(Project.Models.ClientRepository clientIn)
        {
            this.clientIn = clientIn;
        }
        public JsonResult CheckUserName()
        {
            string name = Request["email"];
            return Json(true, JsonRequestBehavior.AllowGet);
        }
        public ActionResult registerProfile()
        {

            
            var cat = clientIn.getCatgory();
            ViewBag.categories = cat;
            

            return View();
        }
        public ActionResult getAllNotification()
        {
            ViewBag.jobs = clientIn.getAllJobs();
            ViewBag.emplyer = clientIn.getAllEmployer();
            // Notifications are read for the logged-in user's id. The view also gets all jobs, all
            // employers and that applicant's interest category to display them.
            ViewBag.category = clientIn.getClient((int)Session["id"]).InterestCat;
            return View(clientIn.getAllNotify((int)Session["id"]));
        }
        public ActionResult ApplyFor(int id)
        {
            // An applicant has login 1 and loginAdmin 0, but an admin also has login 1, so
            // loginAdmin must be checked too. The cast on loginAdmin relies on ValidateLogin
            // setting it whenever it sets login.
            if (Session["login"] != null && (int)Session["loginAdmin"] != 1 && (int)Session["login"] == 1)
            {
                JobApplicant j = new JobApplicant();
                j.Aid = (int)Session["id"];
                j.Jid = id;

                clientIn.applyForJob(j);
                return RedirectToAction("allJobList", "Home");
            }
            else
            {
                return RedirectToAction("Login", "Home");
            }




           
        }
        public ActionResult updateConfirm()
        {
            applicantInfo x = clientIn.getClient(int.Parse(Request["Id"]));
            var cv = Request.Files[0];
            // GetFileName drops any directory part sent by the client. Trimming trailing dots and
            // spaces first makes a name such as cv.aspx. or cv.aspx followed by a space yield
            // .aspx, which is then blocked.
            string cvName = Path.GetFileName(cv.FileName);
            if (Array.IndexOf(blocked, Path.GetExtension(cvName.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
            {
                return new HttpStatusCodeResult(400, "File type not allowed");
            }
            cv.SaveAs(Path.Combine(Server.MapPath("~/CV/"), cvName));
            x.CV = "/CV/" + cvName;
            x.fname = Request["fname"];
            x.lname = Request["lname"];
            x.DisplayName = Request["DisplayName"];
            x.email = Request["email"];
            x.address = Request["address"];
            x.qualfication = Request["qualfication"];

            // x is changed in place, and updateClient takes no argument. int.Parse throws if
            // InterestCat is missing or not a number.
            x.InterestCat = int.Parse(Request["InterestCat"]);

            clientIn.updateClient();
            return View("registerProfile");

        }
        public ActionResult changeProfile()
        {


            var cat = clientIn.getCatgory();
            ViewBag.categories = cat;
            var x = clientIn.getClient((int)Session["id"]);

            return View(x);
        }
        public ActionResult Registered(applicantInfo Info)
        {
            var Cv = Request.Files[0];
            string cvName = Path.GetFileName(Cv.FileName);
            if (Array.IndexOf(blocked, Path.GetExtension(cvName.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
            {
                return new HttpStatusCodeResult(400, "File type not allowed");
            }
            Cv.SaveAs(Path.Combine(Server.MapPath("~/CV/"), cvName));
            applicantInfo applicantinfo = new applicantInfo();
            applicantinfo.CV = "/CV/" + cvName;
            applicantinfo.Password = Request["Password"];
            applicantinfo.fname = Request["fname"];
            applicantinfo.lname = Request["lname"];
            applicantinfo.DisplayName = Request["DisplayName"];
            applicantinfo.email = Request["email"];
            applicantinfo.address = Request["address"];
            applicantinfo.qualfication = Request["qualfication"];

            applicantinfo.InterestCat = int.Parse(Request["InterestCat"]);
            clientIn.saveClient(applicantinfo);

            if (Session["loginAdmin"] != null && (int)Session["loginAdmin"] ==1)
            {
                return RedirectToAction("admin", "webAdminn");
            }
            return View("Index");
        }

        public ActionResult Index()
        {
            return View();
        }
    }
}
