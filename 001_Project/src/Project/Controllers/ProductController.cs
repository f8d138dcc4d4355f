/*
 * Handles creating, showing, editing and deleting rows in the Products table, plus ordering and
 * upload pages. Most actions use the controller's own context directly, while addItem goes through
 * the injected repository. Edits and uploads read raw request fields, save, then redirect to
 * Display so the listing reloads from the database.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{
    public class ProductController : Controller
    {
        IHomeRepository obj;
        Database1Entities3 dx = new Database1Entities3();
        /// <summary>
        /// With no parameterless constructor, the configured dependency resolver must supply the
        /// repository.
        /// </summary>
        public ProductController(IHomeRepository b)
        {
            obj = b;
        }
        public ViewResult Detail(int Id)
        {
            var d = dx.Products.Find(Id);
            return View(d);
        }

        /// <summary>
        /// Id must name an existing product, since Find returns null when no row matches;
        /// SaveChanges commits the removal before the redirect.
        /// </summary>
        public ActionResult Delete(int Id)
        {
            var d = dx.Products.Find(Id);
            dx.Products.Remove(d);
            dx.SaveChanges();
            return RedirectToAction("Display");
        }

        public ViewResult update(int Id)
        {
            var d = dx.Products.Find(Id);
            return View(d);
        }

        /// <summary>
        /// Copies Name, Price and Description from the request onto the tracked entity; Price must
        /// parse as an int, e.g. "250", or int.Parse throws.
        /// </summary>
        public ActionResult updated(int Id)
        {
            var d = dx.Products.Find(Id);
            d.Name = Request["Name"];
            d.Price = int.Parse(Request["Price"]);
            d.Description = Request["Description"];
            dx.SaveChanges();
            return RedirectToAction("Display");
        }


        public ActionResult addItem(Product p)
        {
            obj.itemsave(p);
            return RedirectToAction("itemAdded");
        }

        public ActionResult itemAdded()
        {
            return View();
        }
        public ActionResult order()
        {
            return View();
        }

        public ActionResult PlaceOrder()
        {
            return View();
        }
        public ActionResult shopping()
        {
            return View();
        }

        public ActionResult Display()
        {
            return View(dx.Products.ToList());
        }

        public ActionResult upload()
        {
            return View();
        }

        [HttpPost]
        public ActionResult FileUpload(HttpPostedFileBase file)
        {
            // The new product is added and saved through this local context rather than the field.
            Database1Entities3 dx = new Database1Entities3();
            // Only files whose extension maps to an image MIME type are stored; otherwise nothing
            // is saved and the redirect still happens.
            if (file != null && IsImageFile(file.FileName))
            {

                var filename = System.IO.Path.GetFileName(file.FileName);
                var path = Server.MapPath("~/images/" + filename);
                file.SaveAs(path);


                Product p = new Product();
                p.Category = Request.Form["Category"];
                p.Name = Request.Form["n1"];
                p.Price = int.Parse(Request.Form["p1"]);
                p.Description = Request.Form["d1"];
                p.Image = filename;
                dx.Products.Add(p);
                dx.SaveChanges();
            }
            return RedirectToAction("Display", "Product");
        }

        /// <summary>
        /// Judges by extension only: "a.PNG" maps to image/png and passes, while "a.txt" maps to
        /// text/plain and fails.
        /// </summary>
        private static bool IsImageFile(string fileName)
        {
            var name = System.IO.Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            var mime = MimeMapping.GetMimeMapping(name);
            return mime != null && mime.StartsWith("image/", System.StringComparison.OrdinalIgnoreCase);
        }

    }
}
