/*
 * Serves the site-admin panel. It renders the admin page, creates admins and categories, and lists
 * employers, applicants, admins and categories. It also looks up one of each by a request value
 * called name. All of this goes through the injected webAdminRepository. The admin and category
 * create actions first check the session flag that HomeController.ValidateLogin sets for a site
 * admin. The add-employer and add-employee actions hand off to the registration forms of
 * AdminController and ClientController.
 */
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class webAdminnController : Controller
    {
        public webAdminRepository webAdmInn;
        public webAdminnController(webAdminRepository webAdmInn)
        {
            this.webAdmInn = webAdmInn;
        }
        public ActionResult admin()
        {
            return View();
        }
        public ActionResult RegisterAdmin(Admin l)
        {
            // Only a session with loginAdmin 1 may save a new admin, and ValidateLogin sets that
            // value only for an admin account. The null test runs first so the int cast never
            // meets a missing key. Anyone else is sent to the login page.
            if (Session["loginAdmin"] == null || (int)Session["loginAdmin"] != 1)
            {
                return RedirectToAction("Login", "Home");
            }
            webAdmInn.savelgoin(l);
            return View("admin");
        }
        public ActionResult RegisterCategory(Category c)
        {
            if (Session["loginAdmin"] == null || (int)Session["loginAdmin"] != 1)
            {
                return RedirectToAction("Login", "Home");
            }
            webAdmInn.addCat(c);
            return View("admin");
        }


        public ActionResult AddEmployer()
        {
            return RedirectToAction("Register", "Admin");
        }
        public ActionResult ShowEmployer()
        {
            return View(webAdmInn.getEmployerInfo());
        }
        public ActionResult SearchEmployer()
        {

            return View();
        }
        public ActionResult ConformEmpSearching()
        {

            // The name value is read from the query string or form and passed on unchanged, and
            // the view receives whatever the repository returns for it.
            employerInfo res = webAdmInn.getEmployer(Request["name"]);
            return View(res);
        }
        public ActionResult ConformAppSearching()
        {

            applicantInfo res = webAdmInn.getApp(Request["name"]);
            return View(res);
        }
        public ActionResult ConformCatSearching()
        {
            Category res = webAdmInn.getCat(Request["name"]);
            return View(res);
        }
        public ActionResult ConformAdmSearching()
        {
            Admin res = webAdmInn.getAdmins(Request["name"]);
            return View(res);
        }



        public ActionResult AddEmployee()
        {
            return RedirectToAction("registerProfile", "Client");

        }
        public ActionResult ShowEmployees()
        {

            return View(webAdmInn.getApp());
        }
        public ActionResult SearchEmployee()
        {
            return View();

        }


       


        public ActionResult AddAdmin()
        {
            
            return View();

        }
        public ActionResult ShowAdmin()
        {
            return View(webAdmInn.getlogin());

        }
        public ActionResult SearchAdmin()
        {
            return View();

        }


        public ActionResult AddCategory()
        {
            
            return View();

        }
        public ActionResult ShowCategory()
        {
            return View(webAdmInn.getCat());
        }
        public ActionResult SearchCategory()
        {
            return View();

        }
    }
}
