/*
 * Handles account sign-up and sign-in. CheckUserName answers a JSON true or false for whether an
 * author name already exists. signIn matches author and password against the users table and
 * stores the author in the session. save writes a valid user through the injected repository.
 */
using project.Models;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace project.Controllers
{
    public class signupController : Controller
    {
        IUserRepository repo;

        public signupController(IUserRepository u)
        {
            repo = u;
        }
       Database1Entities3 db = new Database1Entities3();

        public ActionResult signup()
        {
            return View();
        }

        public JsonResult CheckUserName(string userName)
        {
            string author = Request["author"];
            bool isExists = false; 
            // Equals is an exact string match, and a count above zero means the name is taken.
            var list = db.users.Where(c => c.author.Equals(userName)).ToList();
            if (list.Count > 0)
            { isExists = true; }
            else
            { isExists = false; }

            return Json(isExists, JsonRequestBehavior.AllowGet);
        }
        public ViewResult signIn(user s1)
        {
            var r1 = db.users.FirstOrDefault(u => u.author.Equals(s1.author) && u.password.Equals(s1.password));

            if (r1 == null)
            {

                return View("signup");

            }
            // The delete actions in the other controllers check this session value.
            Session["author"] = r1.author;
            
            return View("signInReply");
           
        }

        public ViewResult save(user s1)
        {
            if (ModelState.IsValid)
            {
                repo.save(s1);
                return View("signupReply");
            }
                
            return View("signup");
        }
    }
}
