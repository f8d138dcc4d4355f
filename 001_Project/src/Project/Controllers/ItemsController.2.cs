/*
 * Serves ad listings filtered by the category query-string value. Both actions pass that value to
 * the injected ad source, then either hand the resulting list to their view through ViewBag.data
 * or redirect when no list comes back.
 */
using Project.Models;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class ItemsController : Controller
    {
        /// <summary>
        /// Ad source supplied through the constructor and shared by both actions.
        /// </summary>
        IGetAdsImplemention obj;
        public ItemsController(IGetAdsImplemention i)
        {
            obj = i;
        }

        public ActionResult LoadItems()
        {

            string s = Request.QueryString["category"];

            List<Ad> ads = obj.RetrieveAds(s);


            if (ads != null)
            {
                ViewBag.data = ads;
                return View();
            }
            else return RedirectToAction("/");

        }

        public ActionResult LoadItems2()
        {

            string s = Request.QueryString["category"];

            List<Ad> ads = obj.RetrieveAds(s);


            if (ads != null)
            {
                ViewBag.data = ads;
                return View();
            }
            else return RedirectToAction("/");

        }

    }
}
