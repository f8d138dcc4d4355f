/*
 * Serves two static pages; each action returns the view named after itself, with no model or data.
 */
using System.Web.Mvc;

namespace Project.Controllers
{
    public class aboutUSController : Controller
    {
        // GET: aboutUS
        public ViewResult aboutUS()
        {
            return View();
        }

        // GET: productDescription
        public ViewResult productDescription()
        {
            return View();
        }
    }
}
