/*
 * Answers the menu pages from one shared context: all menus, the submenus whose mId equals the id,
 * and the first recipe of a submenu.
 */
using project.Models;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace project.Controllers
{
    public class MenuController : Controller
    {
        Database1Entities de = new Database1Entities();
        public ActionResult Menu()
        {
            return View(de.Menus.ToList());
        }

        public ActionResult SMenu(int id)
        {
            return View(de.SubMenus.Where(m => m.mId == id));
        }

        public ActionResult Recipe(int id)
        {

            // First throws if the submenu has no recipe.
            return View(de.Recipes.First(r => r.SubMenuId == id));
        }
    }
}
