/*
 * Shows one product's detail page: the product is looked up by its numeric Id and stored in
 * ViewBag.x, with every category in ViewBag.cate for the view.
 */
using Project.Models;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class productDescriptionController : Controller
    {
        private IProduct p1;
        private ICategories c1;

        Database1Entities1 db = new Database1Entities1();

        public productDescriptionController(IProduct i, ICategories c)
        {
            p1 = i;
            c1 = c;
        }

        // GET: productDescription
        public ViewResult productDescription(int id)
        {
            Product hehe = p1.getProductInformation(id);
            ViewBag.x = hehe;

            Category[] cat = c1.getData();
            ViewBag.cate = cat;

            return View();
        }
    }
}
