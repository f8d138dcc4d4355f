/*
 * Handles administrator sign-in: the GET action shows the form with an empty loginClass, and the
 * POST action checks the submitted one through ISignIn.
 */
using Project.Models;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class signInController : Controller
    {
        private ISignIn InterfaceObj;
        static bool flag = true;

        private loginClass c = new loginClass();

        public signInController(ISignIn i)
        {
            InterfaceObj = i;
        }

        // GET: SignIn
        public ViewResult signIn()
        {
            return View(c);
        }

        [HttpPost]
        public ActionResult ValidateData(loginClass c)
        {
            // The admin panel needs both the data-annotation checks on loginClass and a credential
            // match; otherwise the browser goes back to the sign-in form.
            if (ModelState.IsValid && InterfaceObj.validateData(c))
            {
                flag = false;
                return RedirectToAction("adminPanel", "admin");
            }
            flag = false;
            return Redirect("/signIn/signIn");
        }
    }
}
