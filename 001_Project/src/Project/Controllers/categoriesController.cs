/*
 * Renders a category page of products nine at a time, keeping the current category and paging
 * offset in static fields shared by every request.
 */
using Project.Models;
using System.Linq;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class categoriesController : Controller
    {
        private static string categoryNAme;
        /// <summary>
        /// One-based position of the next page's first product; it moves forward by tempVar after
        /// each page is built.
        /// </summary>
        private static int i = 1;
        private static int tempVar = 9;

        private IProduct p1;
        private ICategories c1;

        public categoriesController(IProduct i, ICategories c)
        {
            p1 = i;
            c1 = c;
        }

        public ViewResult categories(string id)
        {
            Product[] hehe = getElements(id);
            Category[] cat = c1.getData();
            ViewBag.cate = cat;
            ViewBag.prod = hehe;
            return View();
        }

        public Product[] getElements(string id)
        {
            // Switching to a different category restarts paging at the first product. For example,
            // after two pages of X, i is 19; asking for Y resets it to 1.
            if (id != categoryNAme)
            {
                i = 1;
                tempVar = 9;
                categoryNAme = id;
            }
            Project.Models.Product[] data = p1.getData(categoryNAme);
            Project.Models.Product[] ret = new Project.Models.Product[9];
            int k = 0;
            foreach (Product p in data.Skip(i - 1))
            {
                if (p == null || k == 9)
                    break;
                ret[k] = p;
                k++;
            }
            i += tempVar;
            return ret;
        }

        public ActionResult next()
        {
            return Redirect("/categories/categories/" + categoryNAme);
        }
    }
}
