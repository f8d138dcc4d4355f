/*
 * Returns JSON from Itutorpage.Fsearch for the name request value; AllowGet lets MVC answer a GET
 * with JSON, and a missing name passes null.
 */
using Project.Models;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class SearchController : Controller
    {
        Itutorpage obj;
        public SearchController(Itutorpage i)
        {
            obj = i;
        }
        [HttpGet]
        public JsonResult search()
        {
            var name = Request["name"];
            return Json(obj.Fsearch(name), JsonRequestBehavior.AllowGet);
        }
    }
}
