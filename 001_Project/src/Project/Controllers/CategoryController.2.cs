/*
 * Manages categories with its own Entity Framework context: listing, adding, editing and deleting
 * them. EditCat loads the category by id so its form starts filled. Edit_Cat saves the posted copy
 * as Modified and renders the list directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using PROJECT.Models;

namespace PROJECT.Controllers
{
    public class CategoryController : Controller
    {
        // GET: Category
        myDatabaseEntities mdb = new myDatabaseEntities();

        public ActionResult ViewCategories()
        {
            return View(mdb.categories.ToList());
        }
        public ActionResult AddCategory()
        {
            return View();
        }
        [HttpPost]
        public ActionResult Add_Cat(category p)
        {
            mdb.categories.Add(p);
            mdb.SaveChanges();
            return RedirectToAction("ViewCategories");
        }

        public ActionResult EditCat(int id)
        {
            // First throws when no category has this id.
            var itestmethod = mdb.categories.First(it => it.Id == id);
            return View(itestmethod);
        }
        public ActionResult Edit_Cat(category p)
        {
            mdb.Entry(p).State = System.Data.EntityState.Modified;
            mdb.SaveChanges();
            return View("ViewCategories", mdb.categories.ToList());
        }
        public ActionResult DeleteCat(int id)
        {
            var itemtoremove = mdb.categories.First(it => it.Id == id);
            mdb.categories.Remove(itemtoremove);
            mdb.SaveChanges();
            // The list here is passed as route values, not as a model, and ViewCategories loads
            // the data again itself.
            return RedirectToAction("ViewCategories", mdb.categories.ToList());

        }
    }
}
