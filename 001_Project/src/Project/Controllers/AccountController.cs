/*
 * Handles account sign-up, login and the admin screens for recipes, with the login state kept in
 * the session. Check matches the posted email and password against the Users table and fills the
 * session keys Id, Name, Image and Category. Save, SaveProfile, Update and Delete read those keys
 * before they change any data. Uploads pass through IsPicture and go into ~/Files/ under their own
 * file names, and the database rows hold only those names.
 */
using project.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace project.Controllers
{
    public class AccountController : Controller
    {
        /// <summary>
        /// The injected repository is used only by Add to store new accounts, while every other
        /// action works through the context below.
        /// </summary>
        IUserRepository ur;

        /// <summary>
        /// One context belongs to each controller instance, and all reads and writes outside Add go
        /// through it.
        /// </summary>
        Database1Entities de = new Database1Entities();
        public AccountController(IUserRepository u)

        {
            ur = u;
        }
        // GET: Account
        public ActionResult Login()
        {
            return View();
        }

        public ActionResult Success()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Add(User u)
        {
            // When validation fails, nothing is saved and the user is redirected to Login.
            if(ModelState.IsValid)
            {
                ur.SaveAccount(u);
                return View("Success");
            }
            else
            {
                return RedirectToAction("Login");
            }
           
        }

        public ActionResult AdminSelection()
        {
            return View();
        }

        public ActionResult Check()
        {
            string e = Request["email"];
            string p = Request["pass"];

            // The email is stored in the session whether or not a matching user is found.
            Session["Email"] = Request["email"];
            bool found = false;
            ActionResult action;
            // Every user is scanned and the strings are compared exactly. A non-admin match does
            // not stop the loop, so if several rows match, the session keeps the values of the
            // last one.
            foreach (var a in de.Users)
            {
                
                if(a.Email.ToString() == e && a.Password.ToString() == p)
                    {
                        found = true;
                        Session["Id"] = a.Id.ToString();
                        Session["Name"] = a.Name.ToString();
                        Session["Image"] = a.Profile.ToString();
                        Session["Category"] = a.Category.ToString();
                    // The comparison is case-sensitive, so only a category of exactly "Admin"
                    // leads to the admin screen.
                    if (a.Category.ToString() == "Admin")
                    {


                        action = RedirectToAction("AdminSelection");
                        return action;
                    }

                   }

            }
            if (found == true)
            {
                return RedirectToAction("AddRecipe");
            }
           else
            {
                return RedirectToAction("Login");
            }
        }

        //ADMIN FUNCTIONS

        public ActionResult AddRecipe()
        {
            return View(de.Menus.ToList());
        }

        /// <summary>
        /// First throws InvalidOperationException when no menu has this MId.
        /// </summary>
        public ActionResult EnterRecipe(int id)
        {
            return View(de.Menus.First(m => m.MId == id));
        }

        public ActionResult Save()
        {
            // Any logged-in user passes this check, whatever their category.
            if (Session["Id"] == null)
                return RedirectToAction("Login");
            //SAVE PICTURE
            string filename = "";
            // Files that are not pictures are skipped. A picture with the same name as an existing
            // file overwrites it, and filename keeps the name of the last picture saved.
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase files = Request.Files[i];
                if (!IsPicture(files))
                    continue;
                filename = Path.GetFileName(files.FileName);
                files.SaveAs(Server.MapPath("~/Files/" + filename));
            }
            string id = Request["mid"];
            string title = Request["title"];
            string ingred = Request["ingred"];
            string descrip = Request["descrip"];
            

            // The submenu and the recipe are created only when a picture was saved and all three
            // text fields are non-empty.
            if(filename.Length != 0 && title.Length != 0 && ingred.Length != 0 && descrip.Length != 0)
            {
                SubMenu sm = new SubMenu();
                sm.SmTitle = title;
                sm.mId = Int32.Parse(id);
                de.SubMenus.Add(sm);
                // The submenu is saved first so that it has an SmId that the recipe can point to.
                de.SaveChanges();
                Recipe r = new Recipe();
                r.RTitle = title;
                r.Image = filename;
                r.Ingredients = ingred;
                r.Description = descrip;
                // The new submenu is found again by its title. If several submenus share that
                // title, the recipe links to whichever one is enumerated last.
                foreach (var x in de.SubMenus)
                {
                    if (x.SmTitle.ToString() == title)
                    {
                        r.SubMenuId = x.SmId;
                    }
                }
                de.Recipes.Add(r);
                de.SaveChanges();

            }
            return RedirectToAction("AddRecipe");
        }

        public ActionResult DeleteMenu()
        {
            return View(de.Menus.ToList());
        }

        public ActionResult DeleteSm(int id)
        {
            return View(de.SubMenus.Where(m => m.mId == id));
        }

        public ActionResult Delete(int id)
        {
            // Only a session with the category Admin may delete.
            if (!"Admin".Equals(Session["Category"]))
                return RedirectToAction("Login");
            Recipe re = new Recipe();
            // The recipe that points at the submenu is removed and saved before the submenu
            // itself. Each First call throws if no row matches the id.
            re = de.Recipes.First(r => r.SubMenuId == id);
            de.Recipes.Remove(re);
            de.SaveChanges();
            SubMenu sme = new SubMenu();
            sme = de.SubMenus.First(x => x.SmId == id);
            de.SubMenus.Remove(sme);
            de.SaveChanges();
            return RedirectToAction("AdminSelection");
        }

        public ActionResult UpdateMenu()
        {
            return View(de.Menus.ToList());
        }

        public ActionResult UpdateSm(int id)
        {
            return View(de.SubMenus.Where(m => m.mId == id));
        }

        public ActionResult UpdateRecipe(int id)
        {
            return View(de.Recipes.First(m => m.SubMenuId == id));
        }

        public ActionResult SaveProfile()
        {
            // A user changes only their own picture.
            if (Session["Id"] == null || Request["pro"] != Session["Id"].ToString())
                return RedirectToAction("Login");
            //SAVE PICTURE
            string filename = "";
            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase files = Request.Files[i];
                if (!IsPicture(files))
                    continue;
                filename = Path.GetFileName(files.FileName);
                files.SaveAs(Server.MapPath("~/Files/" + filename));
            }
            // The check above has already confirmed that "pro" equals the session Id. If no
            // picture was uploaded, filename stays empty and Profile is set to "".
            int id = Int32.Parse(Request["pro"]);
            User us = de.Users.First(x => x.Id == id);
            us.Profile = filename;
            de.SaveChanges();
            return RedirectToAction("AddRecipe");
        }

        public ActionResult Update()
        {
            // Only a session with the category Admin may edit a recipe.
            if (!"Admin".Equals(Session["Category"]))
                return RedirectToAction("Login");
            Recipe r = new Recipe();
            int id = Int32.Parse(Request["Rid"]);
            r = de.Recipes.First(n => n.Id == id);
            // The ingredients and description are always overwritten from the form, but the image
            // changes only when a picture is uploaded.
            r.Ingredients = Request["ingred"];
            r.Description = Request["descrip"];

            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase files = Request.Files[i];
                if (!IsPicture(files))
                    continue;
                r.Image = Path.GetFileName(files.FileName);
                files.SaveAs(Server.MapPath("~/Files/" + r.Image));
            }
            de.SaveChanges();
            return RedirectToAction("AdminSelection");
        }

        // Only pictures are stored in Files/.
        private static bool IsPicture(HttpPostedFileBase file)
        {
            // The extension is lowercased before the lookup, so "Photo.JPG" is accepted as ".jpg",
            // while a name with no extension gives "" and is rejected.
            return new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(Path.GetExtension(file.FileName).ToLowerInvariant());
        }
    }
}
