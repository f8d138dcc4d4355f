/*
 * Serves the camera section: each action renders the view that shares its name through MVC's
 * default lookup, passing no model.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class CameraController : Controller
    {
        // GET: Camera
        public ActionResult index()
        {
            return View();
        }
        /// <summary>
        /// No action takes parameters or reads request data.
        /// </summary>
        public ActionResult camAll()
        {
            return View();
        }
        public ActionResult cam1()
        {
            return View();
        }
        public ActionResult cam2()
        {
            return View();
        }
        public ActionResult cam3()
        {
            return View();
        }

   
    }
}
