/*
 * Serves the admin area: a login form, a session-based sign-in, listing pages, and add, edit and
 * delete actions for products, categories and orders. Every action works through one Entity
 * Framework context held by the controller instance. Approve stores the user name in
 * Session["name"] when an admin row matches. Index and ViewCust send visitors without that entry
 * back to Login. The edit actions attach the posted entity as Modified so that SaveChanges writes
 * it. They then render the refreshed list directly instead of redirecting.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using  PROJECT.Models;

namespace PROJECT.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// MVC creates a controller per request, so this context and the entities it tracks last
        /// only for one request.
        /// </summary>
        myDatabaseEntities mdb = new myDatabaseEntities();

        // GET: Admin
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult Index()
        {
            if (Session["name"] == null)
            {
                return RedirectToAction("Login");
            }
            return View();
        }
        public ActionResult ViewCustomers()
        {
            return View();
        }
        public ActionResult ViewCust()
        {
            if (Session["name"] == null)
            {
                return RedirectToAction("Login");
            }
            return View(mdb.customers.ToList());
        }
      
        public ActionResult ViewOrders()
        {
            return View(mdb.orders.ToList());
        }
       
        public ActionResult  ViewCategories()
        {
            return View(mdb.categories.ToList());
        }
   
        public ActionResult ViewProducts()
        {
            return View(mdb.products.ToList());
        }
       
        public ActionResult AddProducts()
        {
            return View();
        }
       
        public ActionResult AddCategory()
        {
            return View();
        }
       
        [HttpPost]
        public ActionResult Approve()
        {
            try
            {
                var u = Request["user"];
                var p = Request["pass"];
                // First throws InvalidOperationException when no admin has this user name and
                // password, and the catch below turns that into a redirect to Login.
                var ad = mdb.admins.First(x => x.username == u && x.password == p);
                if (ad != null)
                {
                    // Index and ViewCust read this key to decide whether the visitor is signed in.
                    Session["name"] = u;
                    return RedirectToAction("Index");
                }
                else
                {
                    return RedirectToAction("Login");
                }

            }
            catch (Exception)
            {
                return RedirectToAction("Login");
            }
        }
        public ActionResult Add_Prod(product p)
        {
            // The model binder fills the product from the posted form fields. After the save, the
            // user returns to the empty add form.
            mdb.products.Add(p);
            mdb.SaveChanges();
            return RedirectToAction("AddProducts");
        }
        public ActionResult Add_Cat(category p)
        {
            mdb.categories.Add(p);
            mdb.SaveChanges();
            return RedirectToAction("ViewCategories");
        }
        public ActionResult Editprod()
        {
            return View();
        }
        public ActionResult Edit_Product(product p)
        {
            // Marking the detached entity Modified makes SaveChanges update every mapped column of
            // the row with the same key. Any field missing from the post is written with its
            // default value.
            mdb.Entry(p).State = System.Data.Entity.EntityState.Modified;
            mdb.SaveChanges();
            return View("ViewProducts", mdb.products.ToList());
        }
        public ActionResult Deleteprod(int id)
        {
            // First throws when no product has this id, so nothing is removed or saved in that
            // case.
            mdb.products.Remove(mdb.products.First(it => it.Id == id));
            mdb.SaveChanges();
            return RedirectToAction("ViewProducts");
        }
        public ActionResult EditOrder()
        {
            return View();
        }
        public ActionResult Edit_Order(order p)
        {
            mdb.Entry(p).State = System.Data.Entity.EntityState.Modified;
            mdb.SaveChanges();
            return View("ViewOrders", mdb.orders.ToList());
        }
       public ActionResult EditCat()
        {
            return View();
        }
       public ActionResult Edit_Cat(category p)
        {
            mdb.Entry(p).State = System.Data.Entity.EntityState.Modified;
            mdb.SaveChanges();
            return View("ViewCategories", mdb.categories.ToList());
        }
        public ActionResult DeleteCat(int id)
        {
            // As with products, a missing id makes First throw before any change is made.
            mdb.categories.Remove(mdb.categories.First(it => it.Id == id));
            mdb.SaveChanges();
            return RedirectToAction("ViewCategories");
        }
    }
}
