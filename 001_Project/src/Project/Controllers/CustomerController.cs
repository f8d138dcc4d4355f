/*
 * Lists every customer row from a fresh Entity Framework context as the model of the ViewCust
 * view.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using PROJECT.Models;

namespace PROJECT.Controllers
{
    public class CustomerController : Controller
    {
        // GET: Customer
        myDatabaseEntities mdb = new myDatabaseEntities();

        public ActionResult ViewCust()
        {
            return View(mdb.customers.ToList());
        }
    }
}
