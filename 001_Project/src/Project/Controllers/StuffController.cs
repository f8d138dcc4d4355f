/*
 * Lists, searches by id and deletes rows of the Files table, each action handing its result to a
 * view through ViewBag. The delete action removes a row only when a session author is set, then
 * reloads the full list and renders the list view.
 */
using project.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace project.Controllers
{
    public class StuffController : Controller
    {
        Database1Entities3 db = new Database1Entities3();
        // GET: Stuff
        public ViewResult thetaStuff()
        {
            var fileList = db.Files.ToList<project.Models.File>();

            ViewBag.listFile = fileList;

            return View();
        }
       
        public ViewResult stuffSearch()
        {

            int search;
            // A non-numeric search yields an empty list without querying, so "abc" shows no rows.
            var singleFile = int.TryParse(Request["search"], out search)
                ? db.Files.Where(f => f.id == search).ToList<project.Models.File>()
                : new List<project.Models.File>();

            ViewBag.singleFile = singleFile;

            return View();
        }
        public ViewResult stuffDelete()
        {


            var search = int.Parse(Request["delete"]);
            project.Models.File file = db.Files.Find(search);

            if (file != null && Session["author"] != null)
            {
                db.Files.Remove(file);
                db.SaveChanges();
            }
            var fileList = db.Files.ToList<project.Models.File>();

            ViewBag.listFile = fileList;


            return View("../Stuff/thetaStuff");
        }

    }
}
