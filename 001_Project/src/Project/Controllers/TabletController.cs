/*
 * Serves the tablet section; only tab1 passes a model, which is a query over products whose
 * Description equals "new".
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;
namespace Project.Controllers
{
    public class TabletController : Controller
    {
        // GET: Tablet
        Database1Entities3 cx = new Database1Entities3();
        public ActionResult tabAll()
        {
            return View();
        }

        public ActionResult tab1()
        {
            // The query is deferred and runs against cx only when the view enumerates it, so cx
            // must stay alive through rendering.
            var m = from x in cx.Products
                    where x.Description == "new"
                    select x;
            return View(m);

        }
       
        public ActionResult tab2()
        {
            return View();
        }
        public ActionResult tab3()
        {
            return View();
        }
        public ActionResult details()
        {
            return View();
        }
        public ActionResult contact()
        {
            return View();
        }
    }
}
