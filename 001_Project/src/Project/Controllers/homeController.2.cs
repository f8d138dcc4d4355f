/*
 * Builds the home page by putting the repository's home-page products and the full category list
 * into ViewBag, where the view reads them as prod and cate.
 */
using Project.Models;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class homeController : Controller
    {
        private IProduct p1;
        private ICategories c1;

        public homeController(IProduct i, ICategories c)
        {
            p1 = i;
            c1 = c;
        }

        public ViewResult homepage()
        {
            Product[] hehe = p1.getDataForHomePage();
            ViewBag.prod = hehe;
            Category[] cat = c1.getData();
            ViewBag.cate = cat;
            return View();
        }   
    }
}
