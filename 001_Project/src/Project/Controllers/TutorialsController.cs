/*
 * Serves the tutorials pages: each action returns its default view with no model, so the view
 * names follow the action names.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class TutorialsController : Controller
    {
        //
        // GET: /Tutorials/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult DownloadBooks()
        {
            return View();
        }
        public ActionResult ReadBooksOnline()
        {
            return View();
        }


    }
}
