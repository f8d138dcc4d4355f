/*
 * Serves product listings, product details, a cart held in session and an AJAX product search.
 * Each request gets a new controller whose constructor takes the injected IStore and fills ViewBag
 * with every category, subcategory and brand before any action runs. The listing actions fetch an
 * entity through IStore and pass its products to the ShowSubCategory view. The cart is two session
 * lists, "products" of PurchaseProduct and "pro" of Product. Every cart action adds to or removes
 * from both together, so the same index names the same cart line in each. Removeitmecart and
 * updateprice depend on that alignment.
 */
using project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace project.Controllers
{
    public class ItemsController : Controller
    {
        IStore store;
        /// <summary>
        /// Each controller instance owns its own context, which setViewbag, product_detail,
        /// category and DoSearch query directly.
        /// </summary>
        StroreEntities2 se = new project.Models.StroreEntities2();
        public ItemsController(IStore s)
        {
            // setViewbag runs here so the lookup lists are already in ViewBag for whichever action
            // follows.
            store = s; setViewbag();
        }
        //
        // GET: /Items/

        public ActionResult Index()
        {
            
            return View();
        }
        public ActionResult ShowSubCategory(int id)
        {
            Subcategory subcategory = store.ShowSubCategory(id);
            ViewBag.pagetitle = subcategory.name;
            List<Product> p = store.ShowproductsSubCategory(subcategory);
            return View(p);
        }
        public ActionResult ShowCategory(int id)
        {
            Category category = store.ShowCategory(id);
            ViewBag.pagetitle = category.name;
            List<Product> p = store.ShowproductsCategory(category);
            // The category and brand listings reuse the ShowSubCategory view, so all three actions
            // set pagetitle and pass it a List<Product>.
            return View("ShowSubCategory", p);
        }
        public ActionResult ShowBrand(int id)
        {
            Brand brand = store.ShowBrand(id);
            ViewBag.pagetitle = brand.name;
            List<Product> p = store.ShowproductsBrand(brand);
            return View("ShowSubCategory", p);
        }
        public ActionResult my_cart()
        {
            // The list is null until the first EnterInCart, and ViewBag.Total is then left unset.
            // Otherwise the subtotals are summed: lines of 20 and 15 give a Total of 35.
            List<PurchaseProduct> PPs = (List<PurchaseProduct>)Session["products"];
            if(PPs!=null)
            {
                double total = 0;
            foreach (PurchaseProduct one in PPs)
            {
                total += one.subtotal;
            }
            ViewBag.Total = total;
            }
            return View();
        }
        public ActionResult product_detail(int id)
        {
            // related receives every product in the table, with no filtering by id.
            ViewBag.related = se.Products.ToList();
            // First throws InvalidOperationException when no product has this id.
            return View( se.Products.Where(x => x.Id == id).First());
        }
        [HttpPost]
        public ActionResult EnterInCart(PurchaseProduct pp)
        {
            Product p = store.Editproduct(pp.productId);
            // price.Value throws if the product has no price. With a price of 12.5 and a quantity
            // of 2, the subtotal is 25.
            double total = p.price.Value;
            pp.subtotal = total * pp.quantity;
            // Both lists are created together on the first add and appended together afterwards,
            // which keeps index i of "products" and "pro" on the same item. Adding the same
            // product twice makes two separate lines.
            if (Session["products"] != null && Session["pro"] != null)
            {
                List<Product> p1 = (List<Product>)Session["pro"];
                List<PurchaseProduct> temp = (List<PurchaseProduct>)Session["products"];
                temp.Add(pp);
                p1.Add(p);
                Session["products"] = temp;
                Session["pro"] = p1;
            }
            else
            {
                List<PurchaseProduct> products = new List<PurchaseProduct>();
                List<Product> p1 = new List<Product>();
                products.Add(pp);
                p1.Add(p);
                Session["products"] = products;
                Session["pro"] = p1;
            }
            return RedirectToAction("my_cart");
        }
        public void setViewbag()
        {
            ViewBag.cat = se.Categories.ToList();
            ViewBag.subcat = se.Subcategories.ToList();
            ViewBag.brand = se.Brands.ToList();

        }
        public ActionResult Removeitmecart(int id)
        {
            List<Product> p1 = (List<Product>)Session["pro"];
            List<PurchaseProduct> temp = (List<PurchaseProduct>)Session["products"];
            // id is a zero-based cart position. If it is out of range, the first RemoveAt throws
            // before the second list is touched.
            p1.RemoveAt(id);
            temp.RemoveAt(id);
            return RedirectToAction("my_cart");
        }
        public ActionResult updateprice(int id, int quan)
        {
            List<Product> p1 = (List<Product>)Session["pro"];
            List<PurchaseProduct> temp = (List<PurchaseProduct>)Session["products"];
            // The first loop walks to position id for the unit price, and the second updates the
            // line at that same position. An id outside the cart matches neither loop, so nothing
            // changes. For example, id 1, quan 3 and a price of 4.0 give a quantity of 3 and a
            // subtotal of 12.
            int count = 0;
            double price=0;
            foreach (Product p in p1)
            {
                if (count == id)
                {
                    price = p.price.Value;
                    break;
                }
                count++;
            }
            count = 0;
            foreach (PurchaseProduct pp in temp)
            {
                if (count == id)
                {
                    pp.quantity = quan;
                    pp.subtotal = quan * price;
                }
                count++;
            }
            return RedirectToAction("my_cart");
        }
        public ActionResult category()
        {
            string id = Request["cat"];
            // Request["cat"] is read from the query string or the form. int.Parse throws if the
            // value is missing or not numeric.
            int mycatid = int.Parse(id);
            List<Subcategory> subcategories = se.Subcategories.Where(x => x.categoryId == mycatid).Select(x => x).ToList<Subcategory>();
            return View("subsate", subcategories);
        }

        /// <summary>
        /// A filter left at "0" applies no filter, and a non-numeric value makes int.Parse throw.
        /// mydata is matched as a substring of the product name.
        /// </summary>
        public JsonResult DoSearch(string brand = "0", string cat = "0", string sub = "0", string mydata = "")
        {
            int brandid = int.Parse(brand);
            int catid = int.Parse(cat);
            int subid = int.Parse(sub);
            string mydata1=mydata;
            List<Product> p = null; ;
            // When no category is set, the subcategory is ignored. With neither a category nor a
            // brand, the search goes through store.Search. Every other branch queries the context
            // directly and requires status "available". Together the six conditions cover every
            // combination, so p is assigned on each path.
            if (catid == 0 && brandid == 0)
            {
               p= store.Search(mydata1);
            }
            else if (catid == 0 && brandid != 0)
            {

                p = se.Products.Where(x => x.brandID == brandid && x.status.Equals("available") && x.name.Contains(mydata)).Select(x => x).ToList<Product>();


            }
            else if (catid != 0 && subid != 0 && brandid == 0)
            {
               
                p = se.Products.Where(x => x.categoryId == catid && x.status.Equals("available") && x.subcategoryId == subid && x.name.Contains(mydata)).Select(x => x).ToList();
            }
            else if (catid != 0 && subid != 0 && brandid != 0)
            {
               
                p = se.Products.Where(x => x.categoryId == catid && x.status.Equals("available") && x.brandID == brandid && x.subcategoryId == subid && x.name.Contains(mydata)).Select(x => x).ToList();
               

            }
            else if (catid != 0 && subid == 0 && brandid != 0)
            {

                p = se.Products.Where(x => x.categoryId == catid && x.status.Equals("available") && x.brandID == brandid && x.name.Contains(mydata)).Select(x => x).ToList();
                

            }
            else if (catid != 0 && subid == 0 && brandid == 0)
            {
               
                p = se.Products.Where(x => x.categoryId == catid && x.status.Equals("available") && x.name.Contains(mydata)).Select(x => x).ToList();
                
            }
            string ss ="";
            if (p.Count() != 0)
            {
                ss += "<ul class=\"thumbnails listing-products\">";
               
                    int num = 0;
               
                // num increases once per product and is used as rel, so each product's four image
                // links form one group. Image 0 is shown, and images 1 to 3 sit in a hidden div. A
                // product with Id 7 uses ~/Files/70.jpg through ~/Files/73.jpg.
                foreach (var item in p)
                {
                    // The name and brand are HTML-encoded because they go into both markup and the
                    // title attribute. The price is inserted unencoded.
                    string itemName = HttpUtility.HtmlEncode(item.name);
                    string brandName = HttpUtility.HtmlEncode(item.Brand.name);
                    ss += "<li class=\"span3\"><div class=\"product-box\"><span class=\"sale_tag\"></span>";
                    string url = "~/Files/" + item.Id + "0.jpg";
                    ss += "<a class=\"fancybox-thumb\" rel=" + num + " href="+ Url.Content(url) + " title=\"name:" + itemName + "Brand:" + brandName + "price:" + item.price + "\">";
                    ss += "<img src="+ Url.Content(url) + "  />";
                    ss += " </a><div class=\"hidden\">";
                     url = "~/Files/" + item.Id + "1.jpg";
                    ss += "<a class=\"fancybox-thumb\" rel=" + num + "  href="+Url.Content(url)+" title=\"name:" + itemName +"Brand:"+brandName +"price:"+item.price+ "\">";
                    ss += "<img src="+Url.Content(url)+"  /></a>";
                    url = "~/Files/" + item.Id + "2.jpg";
                    ss += "<a class=\"fancybox-thumb\" rel=" + num + "  href="+Url.Content(url)+" title=\"name:" + itemName + "Brand:" + brandName + "price:" + item.price + "\">";
                    ss += "<img src=" + Url.Content(url) +" /></a>";
                     url = "~/Files/" + item.Id + "3.jpg";
                    ss += "<a class=\"fancybox-thumb\" rel=" + num + "  href="+Url.Content(url) +" title=\"name:" + itemName + "Brand:" + brandName + "price:" + item.price + "\">";
                    ss += "<img src="+Url.Content(url)+"  /></a></div>";
                    ss += "<br />";
                    ss += "<a  class=\"title\">" + itemName + "</a><br />";
                    ss += "<a class=\"category\">" + brandName + "</a><br />";
                    // The link to product_detail appears only while Session["user"] is set.
                    if (Session["user"] != null)
                    {
                        url = "~/Items/product_detail/" + item.Id;  
                        ss += "<a href=\"" + Url.Content(url) + "\" >Add toCart</a>";
                    }
                  
                    ss += "<p class=\"price\">" + item.price + "</p> </div></li> ";
                    num++;

                }
                ss += "</ul>";
            }
            else
            {
                ss += " <h4>No product available! </h4> </div>";
            }
            // Json is called without JsonRequestBehavior.AllowGet, so MVC returns this result only
            // to non-GET requests. The markup reaches the client as a JSON string.
            return Json(ss);
        }  
    }
}
