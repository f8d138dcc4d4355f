/*
 * Lists, searches by id and deletes rows of the Posts table, passing results through
 * ViewBag.listPost so all three views read the same key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using project.Models;

namespace project.Controllers
{
    public class examTipsController : Controller
    {
        private Database1Entities3 db = new Database1Entities3();
        // GET: examTips
        public ActionResult examTips()
        {
            var p = db.Posts.ToList<Post>();
            ViewBag.listPost = p;
            return View();
        }
        
      public ViewResult postSearch()
        {
            int search;
            var listPost = int.TryParse(Request["search"], out search)
                ? db.Posts.Where(f => f.Id == search).ToList<Post>()
                : new List<Post>();

            ViewBag.listPost = listPost;
            return View();
        }
        public ViewResult postDelete()
        {
            var search = int.Parse(Request["delete"]);
            Post post = db.Posts.Find(search);

            // Deletion needs both an existing post and Session["author"], which signIn sets;
            // otherwise the list is reloaded unchanged.
            if (post != null && Session["author"] != null)
            {
                db.Posts.Remove(post);
                db.SaveChanges();
            }
            var listPost = db.Posts.ToList<Post>();

            ViewBag.listPost = listPost;


            // Reuses the examTips view so the refreshed list appears in place.
            return View("../examTips/examTips");
        }
    }
}
