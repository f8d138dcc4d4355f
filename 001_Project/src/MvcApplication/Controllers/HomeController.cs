/*
 * Serves the store's MVC pages and AJAX endpoints by passing every product lookup to the injected
 * IHome repository. Index and the static pages return full views. The partial views render product
 * fragments by id, type, manufacturer or latest status. The JSON actions answer search requests
 * with the matching products, false, or a count. The only state kept is the repository reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using project.Models;

namespace MvcApplication.Controllers
{
    public class HomeController : Controller
    {
        IHome repo;
        /// <summary>
        /// The constructor takes the repository, so the dependency resolver must supply an IHome
        /// implementation.
        /// </summary>
        public HomeController(IHome h)
        {
            repo = h;
        }

        public ViewResult Upload()
        {
            return View();
        }
        public ActionResult Details(int id)
        {
            // With HomeRepository, p is null when no product has this id, and the partial view
            // then gets a null model.
            Product p = repo.getDetail(id);
            return PartialView(p);
        }

        public ActionResult Quantity(int id)
        {
            Product p = repo.getQuantity(id);
            return PartialView(p);
        }
        public JsonResult GetQuantity(int quantity, int id)
        {
            // Only quantity goes into the response; id is accepted but not read.
            return Json(quantity, JsonRequestBehavior.AllowGet);
        }

        public ViewResult Index()
        {
            return View(repo.getAllProducts());
        }
        public ActionResult Partial(string id)
        {
            return PartialView(repo.getAllProductsByType(id));
        }

        public ActionResult Specials_menu()
        {
            return PartialView(repo.getAllLatestProducts());
        }

        public ViewResult About_us()
        {
            return View();
        }


        public ViewResult Cart()
        {
            return View();
        }

        public ActionResult Search()
        {
            return View();
        }
        public JsonResult CheckSearch(string searchText )
        {
            List<Product> res = repo.SearchProducts(searchText);
            // An empty result is sent as the JSON literal false instead of an empty array, so the
            // response is either an array of products or false.
            if (res.ToList().Count() > 0)
            {
                return Json(res, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        public JsonResult CheckSearchCount(string searchText)
        {
            int res = repo.SearchProductsCount(searchText);
            return Json(res, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Manufacturer(string id)
        {
            return PartialView(repo.getAllProductsByManufacturer(id));
        }

    }
}
