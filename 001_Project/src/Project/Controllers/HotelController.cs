/*
 * Renders static hotel pages: an introduction and one action per hotel, each returning its default
 * view with no model or data access.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class HotelController : Controller
    {
        // GET: /Hotel/
        public ActionResult Introduction()
        {
            return View();
        }

        /// <summary>
        /// MVC finds each view by its action name, so renaming an action means renaming its view.
        /// </summary>
        public ActionResult Merriott()
        {
            return View();
        }

        public ActionResult Avari()
        {
            return View();
        }

        public ActionResult Royal()
        {
            return View();
        }

        public ActionResult Pearl()
        {
            return View();
        }
    }
}
