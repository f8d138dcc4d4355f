/*
 * Renders the findtutor view; the controller has no state or dependencies.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class FindController : Controller
    {
        public ActionResult findtutor()
        {
            return View();
        }
    }
}
