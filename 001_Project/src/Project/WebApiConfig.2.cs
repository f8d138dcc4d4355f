/*
 * Routes Web API requests of the form api/{controller}/{id} to controllers, with the id optional,
 * so both api/values and api/values/5 match.
 */
using System.Web.Http;

namespace PROJECT
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
