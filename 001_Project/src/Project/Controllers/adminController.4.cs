/*
 * Admin pages for a product catalogue: AdminPanel renders the category list, two JSON endpoints
 * give the page the product names in a category and a product's description, and two POST actions
 * build a productData from form fields plus an optional uploaded picture and pass it to the admin
 * service to add or update. Both POST actions then redirect back to AdminPanel.
 */
using Project.Models;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class adminController : Controller
    {
        private IAdminPanel interfaceObject;
        private ICategories interfaceObject2;
        private IProduct interfaceObject3;

        /// <summary>
        /// The admin service handles add and update, the categories service fills the panel, and
        /// the product service answers both JSON lookups.
        /// </summary>
        public adminController(IAdminPanel i, ICategories c, IProduct p)
        {
            interfaceObject = i;
            interfaceObject2 = c;
            interfaceObject3 = p;
        }

        // GET: admin
        public ViewResult AdminPanel()
        {
            // ViewBag.list carries the category data to the view.
            ViewBag.list = interfaceObject2.getData();
            return View();
        }

        public JsonResult getProducts(string id)
        {
            // The category is read from the request's "category" value; the id parameter is not
            // used.
            string category = Request["category"].ToString();
            Product[] hehe = interfaceObject3.getData(category);
            int cnt = hehe.Count();
            // Names are copied in enumeration order into an array sized by Count, so three
            // products give a JSON array of three strings.
            string[] ret = new string[cnt];
            int k = 0;
            foreach (Product p in hehe)
            {
                ret[k] = p.name;
                k++;
            }
            return Json(ret, JsonRequestBehavior.AllowGet);
        }

        public JsonResult getDescription(string id)
        {
            string category = Request["desc"].ToString();
            Product hehe = interfaceObject3.getProductInfo(category);
            string str1 = hehe.description;
            string str2 = "anc";
            // The anonymous object serializes with members named str1 (the description) and str2.
            return Json(new { str1, str2 }, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public ActionResult AddElement()
        {
            string category = Request["categoryData"];
            string name = Request["nameData"];
            string description = Request["text"];
            HttpPostedFileBase file = null;
            // Each pass looks at the first posted file; a non-picture clears file, and a picture
            // is saved under ~/Files using only its bare file name.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                file = Request.Files[0];
                if (!IsPicture(file))
                {
                    file = null;
                    continue;
                }
                file.SaveAs(Server.MapPath("~\\Files\\" + Path.GetFileName(file.FileName)));
            }
            // This site-relative URL becomes the stored image, or null when no picture was kept.
            string path = file == null ? null : ("/Files/" + Path.GetFileName(file.FileName));

            productData p = new productData()
            {
                name = name,
                category = category,
                description = description,
                image = path
            };

            interfaceObject.AddElement(p);

            return RedirectToAction("AdminPanel", "admin");
        }

        [HttpPost]
        public ActionResult UpdateElement()
        {
            // Same flow as AddElement, reading the Update-prefixed form fields.
            string category = Request["UpdatecategoryData"];
            string name = Request["UpdatenameData"];
            string description = Request["Updatetext"];
            HttpPostedFileBase file = null;
            for (int i = 0; i < Request.Files.Count; i++)
            {
                file = Request.Files[0];
                if (!IsPicture(file))
                {
                    file = null;
                    continue;
                }
                file.SaveAs(Server.MapPath("~\\Files\\" + Path.GetFileName(file.FileName)));
            }
            string path = file == null ? null : ("/Files/" + Path.GetFileName(file.FileName));

            productData p = new productData()
            {
                name = name,
                category = category,
                description = description,
                image = path
            };

            // productData carries only name, category, description and image, with no separate
            // key.
            interfaceObject.UpdateElement(p);

            return RedirectToAction("AdminPanel", "admin");
        }

        // Only pictures are stored in Files/.
        private static bool IsPicture(HttpPostedFileBase file)
        {
            // The extension is lowercased first, so photo.JPG passes while photo.txt does not.
            return new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(Path.GetExtension(file.FileName).ToLowerInvariant());
        }
    }
}
