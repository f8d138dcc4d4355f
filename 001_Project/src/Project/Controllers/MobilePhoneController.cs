/*
 * Serves the mobile phone section, including a news page and informational pages, with actions
 * that each render the view named after the action and pass no model.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class MobilePhoneController : Controller
    {
        public ActionResult news()
        {
            return View();
        }
        public ActionResult mobAll()
        {
            return View();
        }

        /// <summary>
        /// mob1 to mob3 take no id, so each URL maps to exactly one fixed view.
        /// </summary>
        public ActionResult mob1()
        {
            return View();
        }
        public ActionResult mob2()
        {
            return View();
        }
        public ActionResult mob3()
        {
            return View();
        }
        /// <summary>
        /// Reached as /MobilePhone/isndex and renders a view named isndex, which is separate from
        /// the index action below; both are distinct routes.
        /// </summary>
        public ActionResult isndex()
        {
            return View();
        }
        public ActionResult index()
        {
            return View();
        }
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
