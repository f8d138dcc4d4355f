/*
 * On start, creates the databases under App_Data, routes "{controller}/{action}/{id}" with
 * Home/Index as the default, and makes the case-insensitive Razor engine the only view engine.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Project.App_Start;

namespace MvcApplication
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Project.MvcApplication.createDatabases(Server.MapPath("~/App_Data"));
            RouteTable.Routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                namespaces: new[] { "MvcApplication.Controllers" }
            );
            // Clearing first leaves just one engine to look up views.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new CaseInsensitiveRazorViewEngine());
        }
    }
}
