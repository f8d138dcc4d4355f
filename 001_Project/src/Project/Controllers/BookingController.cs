/*
 * Serves two booking pages, Booking1 and Add, each rendering the view named after its action, with
 * no model.
 */
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class BookingController : Controller
    {
        // GET: /Booking/
        public ActionResult Booking1()
        {
            return View();
        }

        public ActionResult Add()
        {
            return View();
        }

    }
}
