/*
 * Deletes the record whose id is stored in Session["news"], then renders the delete view.
 */
using Project.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class DeleteController : Controller
    {
        Itutorpage obj;
        public DeleteController(Itutorpage i)
        {
            obj = i;
        }
        public ActionResult delete()
        {
            // A missing session entry converts to 0.
            int get = Convert.ToInt32(Session["news"]);
            obj.Fdelete(get);
            return View();
        }
    }
}
