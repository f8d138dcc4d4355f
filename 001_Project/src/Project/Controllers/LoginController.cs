/*
 * Returns the login view with no model; each controller instance creates its own database context
 * field.
 */
using Project.Models;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class LoginController : Controller
    {
        Database1Entities3 db = new Database1Entities3();
        
     public ActionResult login()
        {
            return View();
        }
        //
        // GET: /Login/
    }
}
