using project.Models;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Entity;
using System.Collections.Generic;


namespace project.Controllers
{
    public class PostController : Controller
    {
        private Database1Entities3 db = new Database1Entities3();
        // GET: Post
        public ViewResult post()
        {
            return View();
        }
        public ViewResult postResult()
        {
            return View();
        }
        [HttpPost]

        public ViewResult save(Post p)
        {

            db.Posts.Add(p);
            db.SaveChanges();
            return View("postReply");
        }

        [HttpPost]
        public ActionResult fileUploadReply()
        {
            var file = Request.Files[0];
            string fileName = System.IO.Path.GetFileName(file.FileName);
            file.SaveAs(Server.MapPath("../Files/" + fileName));
            string sPath = "../Files/" + fileName;
            ViewBag.x = sPath;
            project.Models.File f = new project.Models.File();
            f.FilePath = sPath;
            f.FileDetail = Request["detail"];
            db.Files.Add(f);
            db.SaveChanges();

            return View("fileUploadReply");
        }

        public JsonResult CheckUserName(string userName)
        {
            string author = Request["author"];
            bool isExists = false;
            List<user> list = db.users.Where(m => m.author.Equals(userName)).ToList();
            if(list.Count > 0)
            {isExists = true;}
            else
            {isExists = false;}


            return Json(isExists, JsonRequestBehavior.AllowGet);
        }
       
     


    }
}
