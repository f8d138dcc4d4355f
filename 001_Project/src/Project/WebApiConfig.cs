/*
 * Maps Web API requests of the form api/{controller}/{id}, with id optional, so both api/x and
 * api/x/5 route to controller x.
 */
using System.Web.Http;
using System.Net.Http;

namespace project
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
