/*
 * Runs the public pages and sign-in: login, logout, password change, contact comments and the job
 * list with its filters, reading data through the injected IHome. ValidateLogin sets the session
 * keys login, id, name, dName and loginAdmin that the other controllers read. It uses login 1 with
 * loginAdmin 0 for an applicant, login 2 for an employer, and login 1 with loginAdmin 1 for a site
 * admin. confirmChange and the job-list filter branch on these same values, and LogOff clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace UI.Controllers
{

    public class HomeController : Controller
    {
        IHome homeIn;
        public HomeController(Project.Models.IHome homeIn)
        {
            this.homeIn = homeIn;
        }
        public ActionResult getComment()
        {
            
            return View(homeIn.getComment());
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }

        public ActionResult searchJob()
        {
            var c = homeIn.getAllCategory();
            ViewBag.categories = c;
            return View();
        }
        public ActionResult changePassword()
        {
            return View();
        }
        public ActionResult forgetPassword()
        {
            return View();
        }
        public ActionResult allJobList()
        {
            var c = homeIn.getAllCategory();
            ViewBag.categories = c;
            return View(homeIn.allJobList());
        }
        [HttpPost]
        public ActionResult ValidateLogin()
        {
            string email = Request["email"];
            string Password = Request["Password"];
            // Applicants are checked first, then employers, then admins. The first account whose
            // stored email and password both equal the submitted ones wins, and with no match the
            // login view is shown again.
            List<applicantInfo> applicants = homeIn.getApplicantInfoes();
            foreach (var applicant in applicants)
            {
                if ((applicant.email == email) && (applicant.Password == Password))
                {
                    Session["login"] = 1;
                    Session["id"] = applicant.Id;
                    Session["name"] = applicant.email;
                    Session["dName"] = applicant.DisplayName;
                    Session["loginAdmin"] = 0;

                    return RedirectToAction("Index", "Client");
                }
            }
            List<employerInfo> emplo = new List<employerInfo>();
            emplo = homeIn.getEmployeesInfo();
            foreach (var employee in emplo)
            {
                if ((employee.email == email) && (employee.Password == Password))
                {
                    Session["login"] = 2;
                    Session["id"] = employee.Id;
                    Session["name"] = employee.email;
                    Session["dName"] = employee.displayName;
                    Session["loginAdmin"] = 0;
                    return RedirectToAction("Welcome", "Admin");
                }
            }

            List<Admin> admins = new List<Admin>();
            admins = homeIn.getAdminInfoes();
            foreach (var ad in admins)
            {
                // Admins are matched on their name field against the submitted email value.
                if ((ad.name == email) && (ad.Password == Password))
                {
                    Session["login"] = 1;
                    Session["id"] = ad.AId;
                    Session["name"] = ad.name;
                    Session["dName"] = ad.DisplayName;
                    // An admin gets login 1 just like an applicant, so any code telling the two
                    // apart must also look at loginAdmin.
                    Session["loginAdmin"] = 1;
                    
                    return RedirectToAction("admin","webAdminn");
                }
            }


            return View("Login");




        }
        public ActionResult LogOff()
        {
            Session["login"] = null;
            Session["id"] = null;
            Session["name"] = null;
            Session["dname"] = null;
            Session["loginAdmin"] = null;
            return RedirectToAction("Index");
         }
        public ActionResult AboutUs()
        {
            return View();
        }
        public ActionResult sendContact(Coment com)
        {
            homeIn.saveComment(com);
            return View("Index");
        }
        [HttpPost]
        public ActionResult jobList()
        {
            List<JobInfo> allJobs = new List<JobInfo>();
            allJobs = homeIn.allJobList();
            List<JobInfo> jobs = new List<JobInfo>();
            // A job is kept when its category equals CID (or CID is 0) and its location equals
            // location (or location is 0). Its salary must also lie strictly between from and to,
            // with either bound skipped when empty. For from 1000 and to 5000, a job paying 1000
            // is left out and one paying 3000 is kept.
            foreach (var data in allJobs)
            {
                
                if ((Request["CID"] == "0") || (data.CID == Convert.ToInt32(Request["CID"])) )    
                {
                   if((Request["location"] == "0") || (data.location == Request["location"]))
                    {
                        if((Request["from"] == "") ||  (data.salaryOffered >  Convert.ToInt32(Request["from"])))
                        {
                            if ((Request["to"] == "") || (data.salaryOffered < Convert.ToInt32(Request["to"])))
                            {
                                // For a logged-in user who is not an employer, a matching job is
                                // added here and continue skips the second block, so the job is
                                // not added twice. The second block applies the same filters for
                                // every other visitor.
                                if ((Session["login"] != null) && ((int)(Session["login"]) != 2))
                                {
                                    jobs.Add(data);
                                    continue;
                                }
                            } 
                        }
                    }
                }
                if ((Equals(Request["CID"], "0")) || (data.CID == Convert.ToInt32(Request["CID"])))
                {
                    if ((Request["location"] == "0") || Equals(data.location, Request["location"]))
                    {
                        if ((Request["from"] == "") || (data.salaryOffered > Convert.ToInt32(Request["from"])))
                        {
                            if ((Request["to"] == "") || (data.salaryOffered < Convert.ToInt32(Request["to"])))
                            {

                                jobs.Add(data);

                            }
                        }
                    }
                }
            }
            var c = homeIn.getAllCategory();
            ViewBag.categories = c;
            return View(jobs);
            
        }
        public ActionResult Contact()
        {
            return View();
        }
        /// <summary>
        /// The password is replaced only when oldpassword equals the stored one, and update is then
        /// called to save it. A wrong old password leaves it unchanged with no message, and the
        /// redirect below still follows the role.
        /// </summary>
        public ActionResult confirmChange()
        {
            if (Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 1)
            {
                Admin x = homeIn.getAdminInfoes((int)Session["id"]);
                if (x.Password == Request["oldpassword"])
                {
                    x.Password = Request["newpassword"];
                    homeIn.update();
                }
            }

            else if (Session["login"] != null && Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 0 && ((int)Session["login"]) == 1)
            {
                applicantInfo x = homeIn.getApplicantInfoes((int)Session["id"]);
                if (x.Password == Request["oldpassword"])
                {
                    x.Password = Request["newpassword"];
                    homeIn.update();
                }
            }

            else if (Session["login"] != null && Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 0 && ((int)Session["login"]) == 2)
            {
                employerInfo x = homeIn.getEmployeesInfo((int)Session["id"]);
                if (x.Password == Request["oldpassword"])
                {
                    x.Password = Request["newpassword"];
                    homeIn.update();
                }
            }



            // After the change each role returns to its own start page: admins to the admin panel,
            // employers to Admin Welcome, applicants to Client Index, and a visitor with no
            // session to Index.
            if (Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 1)
            {
                return RedirectToAction("admin", "webAdminn");
            }
            if (Session["loginAdmin"] != null && (int)Session["loginAdmin"] == 1)
            {
                return RedirectToAction("admin", "webAdminn");
            }

            else if((Session["login"] != null) && (int)(Session["login"]) == 2)
            {
                return RedirectToAction("Welcome", "Admin");
            }
            else if ((Session["login"] != null) && (int)(Session["login"]) == 1)
            {
                return RedirectToAction("Index", "Client");
            }

            



            return View("Index");

        }
        public ActionResult jobListHeader()
        {
            List<JobInfo> allJobs = new List<JobInfo>();
            allJobs = homeIn.allJobList();
            List<JobInfo> jobs = new List<JobInfo>();
            foreach (var data in allJobs)
            {
                // Only an exact, case-sensitive match of the job title against the jobId value is
                // kept, and the result reuses the jobList view.
                if (data.jobTitle == Request["jobId"])
                {
                    jobs.Add(data);
                }

            }
            var c = homeIn.getAllCategory();
            ViewBag.categories = c;
            return View("jobList", jobs);

        }
    }
}
