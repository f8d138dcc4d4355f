using Project.Models;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    /// <summary>
    /// Lists every product through the same interface used for the name and category searches.
    /// </summary>
    public class ProductsController : Controller
    {
        ProductInterface prod;
        public ProductsController(ProductInterface p)  //constructor
        {
            prod = p;
        }

        // GET: /Products/
        public ActionResult product()
        {

         List<Item> lst = prod.SearchProduct("first",""); //a mode other than a name or category search returns all items
        
            return View(lst);
        }

    }
}
