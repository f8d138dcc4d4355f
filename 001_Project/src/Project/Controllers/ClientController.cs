/*
 * Serves the logged-in user's phone catalogue pages. Every action except IsMobileExist first reads
 * the session user id and sends callers whose id is 0 to Main's LogIn action. List actions fetch
 * Mobile records through the injected IClient, put the user's favourite mobile ids in
 * ViewBag.likedIds, and render the shared ShowMobileList view. Favourite actions add or remove a
 * pairing of the session user and a mobile id. The id comes from MainController.LogInConfirm,
 * which stores it in Session["UserId"], and Logout here sets it back to 0.
 */
using Project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;


namespace Project.Controllers
{
    public class ClientController : Controller
    {
        /// <summary>
        /// Static, but still per request, because it goes through HttpContext.Current's session. A
        /// missing session entry reads as 0, which is the "not logged in" value every guard checks.
        /// </summary>
        private static int userId
        {
            get
            {
                object value = System.Web.HttpContext.Current.Session["UserId"];
                // Convert.ToInt32 turns the boxed int that LogInConfirm stored back into a number,
                // so a stored 7 reads as 7.
                return value == null ? 0 : Convert.ToInt32(value);
            }
            set
            {
                System.Web.HttpContext.Current.Session["UserId"] = value;
            }
        }
        /// <summary>
        /// Filled only by the constructor, so the controller depends on whatever resolver builds it
        /// supplying an IClient.
        /// </summary>
        private IClient client = null;

        public ClientController(IClient c)
        {
            client = c;
        }
        // GET: Client
        public ActionResult Index(int id = 0)
        {
            // The id route value is not used for access. LogInConfirm passes user.Id here, but
            // only the session id decides whether the page is shown.
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            return View();
        }

        public ActionResult SearchMobile()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            // Request["name"] searches the query string, form and other request collections. It is
            // null when no such value was sent.
            string name = Request["name"];
            // The view gets the user's favourite ids alongside the list so it can mark which shown
            // mobiles are already liked.
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            List<Mobile> l = client.getMobileListByName(name);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowMobile(string name)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getMobileListByName(name);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowMobileListByBrand(string brand)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getMobileListByBrand(brand);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowMobileListByPrice(int minPrice, int maxPrice)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            // The bounds are passed straight through with no check that minPrice is not greater
            // than maxPrice.
            List<Mobile> l = client.getMobileListByPrice(minPrice, maxPrice);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }
        public ActionResult ShowMobileListByOS(string os  )
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getMobileListByOS(os);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowMobileListByCamera(int camera)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getMobileListByCamera(camera);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowMobileListByScreen(float minScr, float maxScr)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getMobileListByScreen(minScr, maxScr);
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ShowAllMobiles ()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            List<Mobile> l = client.getAllMobiles();
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult AddFavourite(int mobileId)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            client.AddFavourite(userId, mobileId);
            // The second argument names the layout, so this confirmation renders with _NoLayout
            // instead of the site layout.
            return View("AddFavourite", "_NoLayout");
        }

        public ActionResult DeleteFavourite(int mobileId)
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            client.DeleteFavourite(userId, mobileId);
            return View("DeleteFavourite", "_NoLayout");
        }

        public ActionResult ShowFavouriteMobiles()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            ViewBag.likedIds = client.getAllFavouriteMobileIds(userId);
            // This is the same view as the search results, so likedIds is loaded first for the
            // favourites list too.
            List<Mobile> l = client.getFavouriteMobiles(userId);
            return View("ShowMobileList", l);
        }

        public ActionResult ContactUs()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            return View("ContactUs", "_NoLayout");
        }

        public ActionResult AboutUs()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            return View("AboutUs", "_NoLayout");
        }

        /// <summary>
        /// No login check here, so anonymous callers can use it. It answers true when the name
        /// lookup returns at least one mobile and false for an empty list. AllowGet is required
        /// because MVC refuses JsonResult on GET requests otherwise.
        /// </summary>
        public JsonResult IsMobileExist(string name)
        {
            List<Mobile> l = client.getMobileListByName(name);
            if(l.Count() == 0)
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
            return Json(true, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Logout()
        {
            if (userId == 0)
            {
                return RedirectToAction("LogIn", "Main");
            }
            // Zeroing the id first means any later request fails the guard, even before Main's
            // Logout removes the entry and abandons the session.
            userId = 0;
            return RedirectToAction("Logout", "Main");
        }

    }
}
