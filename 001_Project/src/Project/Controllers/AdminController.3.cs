using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using  PROJECT.Models;

namespace PROJECT.Controllers
{
    public class AdminController : Controller
    {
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
            return View(mdb.customers.ToList());
        }
      
        public ActionResult ViewOrders()
        {
            return View();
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
                var ad = mdb.admins.First(x => x.username == u && x.password == p);
                if (ad != null)
                {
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
        public ActionResult Add_Prod()
        {
            return RedirectToAction("AddProducts");
        }
        public ActionResult Add_Cat()
        {
            return View();
        }
        public ActionResult Editprod()
        {
            return View();
        }
        public ActionResult Edit_Product()
        {
            return View("ViewProuct");
        }
        public ActionResult Deleteprod(int id)
        {
            return RedirectToAction("ViewProducts", mdb.products.ToList());
        }
        public ActionResult EditOrder()
        {
            return View();
        }
        public ActionResult Edit_Order(order p)
        {
            return View("ViewOrders", mdb.orders.ToList());
        }
       public ActionResult EditCat()
        {
            return View();
        }
       public ActionResult Edit_Cat(category p)
        {
            return View("ViewCategories", mdb.categories.ToList());
        }
        public ActionResult DeleteCat(int id)
        {
            return RedirectToAction("ViewCategories", mdb.categories.ToList());
        }
    }
}
