/*
 * Serves the about-us page by returning its default view with no model data.
 */
using Project.Models;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class AboutusController : Controller
    {
        //
        // GET: /Aboutus/

        public ActionResult aboutus()
        {
            return View();
        }

    }
}
