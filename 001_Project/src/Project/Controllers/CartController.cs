/*
 * An ASP.NET MVC controller that lists, edits and deletes Register records through its own entity
 * context. Only the edit-save and delete actions check the "adminid" session value first, and each
 * saves at once and then redirects.
 */
using System.Linq;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class CartController : Controller
    {
        private IAdminRepository repo;

        public ActionResult Index()
        {
            return View();
        }
        
        /// <summary>
        /// A new context is made with each controller instance, so records found here are tracked
        /// and SaveChanges writes their changes.
        /// </summary>
        Database1Entities8 db = new Database1Entities8();

        public CartController(IAdminRepository admin)
        {
            repo = admin;
        }
        public ActionResult Admin()
        {
            return View(db.Registers.ToList());

        }
        public ActionResult Add()
        {
            return View(db.Registers.ToList());
        }
        public ActionResult Update(int id)
        {
            
            Register r = db.Registers.Find(id);
            return View(r);
        }
        [HttpPost]
        public ActionResult UpdateConfirm(int id)
        {
            // Without "adminid" in the session, the user is sent to User/Login before any lookup.
            if (Session["adminid"] == null)
                return RedirectToAction("Login", "User");
            Register r = db.Registers.Find(id);
           

            // Only FirstName is changed, taken from the request's "fn" value.
            string fn = Request["fn"];
            r.FirstName = fn;
            db.SaveChanges();
            // Returns to the edit page for the same record; for example, id 5 goes to Update/5.
            return RedirectToAction("Update", new { id });
        }
        public ActionResult Delete(int id)
        {
            if (Session["adminid"] == null)
                return RedirectToAction("Login", "User");
            Register r = db.Registers.Find(id);
            // Remove only marks the record deleted; the row is removed when SaveChanges runs.
            db.Registers.Remove(r);
            db.SaveChanges();
            return RedirectToAction("Admin");
        }


        [HttpPost]
        public ActionResult Admin(Ring r)
        {
            return View();

        }
    }


}
