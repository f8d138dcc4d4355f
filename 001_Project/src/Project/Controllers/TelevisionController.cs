/*
 * Serves the television section and its informational pages; each action renders the view named
 * after it under the Television folder and passes no model, so for example /Television/tv3 renders
 * tv3.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class TelevisionController : Controller
    {
        // GET: Television
        public ActionResult index()
        {
            return View();
        }
        public ActionResult tvAll()
        {
            return View();
        }
        public ActionResult tv1()
        {
            return View();
        }
        public ActionResult tv2()
        {
            return View();
        }
        public ActionResult tv3()
        {
            return View();
        }
        /// <summary>
        /// These pages share names with other sections' actions but resolve only within this
        /// controller's views.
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
