/*
 * Serves post and file-upload pages over one Entity Framework context per controller instance.
 * save commits a submitted Post. fileUploadReply checks the first posted file's extension against
 * a blocked set, writes the file under Files, and records its path and detail as a File row.
 * CheckUserName returns as JSON whether any user has the given author name.
 */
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
        /// <summary>
        /// Extensions that the upload action rejects with status 400. The lookup uses the
        /// lowercased extension.
        /// </summary>
        private static readonly HashSet<string> BlockedExtensions = new HashSet<string>
        {
            ".aspx", ".asp", ".ashx", ".asmx", ".asax", ".ascx", ".axd", ".asa", ".cdx", ".cer",
            ".cshtml", ".vbhtml", ".config", ".cs", ".vb", ".dll", ".exe", ".bat", ".cmd",
            ".shtml", ".shtm", ".stm", ".soap", ".rem", ".svc", ".xamlx", ".php", ".pl", ".cgi", ".jsp"
        };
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
            // Trailing dots and spaces are trimmed first, so "a.aspx. " becomes "a.aspx" and its
            // extension ".aspx" is caught.
            string fileName = System.IO.Path.GetFileName(file.FileName).TrimEnd('.', ' ');
            // Lowercasing lets ".ASPX" match the lowercase entries in the set.
            string extension = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
            if (BlockedExtensions.Contains(extension))
            {
                return new HttpStatusCodeResult(400, "File type not allowed");
            }
            file.SaveAs(Server.MapPath("../Files/" + fileName));
            // The same relative string is shown through ViewBag.x and stored in FilePath.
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
            // Any matching row, however many, makes the result true.
            List<user> list = db.users.Where(m => m.author.Equals(userName)).ToList();
            if(list.Count > 0)
            {isExists = true;}
            else
            {isExists = false;}


            return Json(isExists, JsonRequestBehavior.AllowGet);
        }
       
     


    }
}
