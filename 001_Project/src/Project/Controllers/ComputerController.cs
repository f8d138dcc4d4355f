/*
 * Serves the public Dell and HP listing and detail pages. Each action first records a visit
 * through the computer service, which bumps that page's counter row, and then loads the matching
 * records for the view.
 */
using Project.Models;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class ComputerController : Controller
    {
        IComputerInterface o;

        DBEntities9 c = new DBEntities9();

        public ComputerController(IComputerInterface i)
        {

            o = i;
        }
        // GET: Computer
        public ActionResult Dell()
        {
            o.dell();
            List<Datum> d =o.get("Dell");
            return View(d);
        }
        public ActionResult HP()
        {
            o.hp();
            List<Datum> h = o.get("HP");
            return View(h);
        }
        public ActionResult DInfo(int Id)
        {
            o.dinfo();
            Datum d = o.getinfo(Id);
            return View(d);
        }
        public ActionResult HInfo(int Id)
        {
            o.hinfo();
            Datum h = o.getinfo(Id);
            return View(h);
        }


    }
}
