/*
 * Serves the laptop section and its informational pages; every action returns View() with no
 * model, so each URL such as /Laptop/lap2 renders the view named after the action under the Laptop
 * view folder.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class LaptopController : Controller
    {
        // GET: Laptop
        public ActionResult index()
        {
            return View();
        }
        public ActionResult lapAll()
        {
            return View();
        }
        public ActionResult lap1()
        {
            return View();
        }
        public ActionResult lap2()
        {
            return View();
        }
        public ActionResult lap3()
        {
            return View();
        }
        /// <summary>
        /// These page actions share names with actions in other section controllers, but each
        /// resolves only to this controller's own view folder.
        /// </summary>
        public ActionResult about_us()
        {
            return View();
        }
        public ActionResult contact_us()
        {
            return View();
        }
        public ActionResult privacy()
        {
            return View();
        }
        public ActionResult projects()
        {
            return View();
        }
        public ActionResult services()
        {
            return View();
        }
        public ActionResult support()
        {
            return View();
        }

       
    }
}
