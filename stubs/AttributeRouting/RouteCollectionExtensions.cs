// Stand-in for AttributeRouting (routes declared by attributes on MVC actions; no registry serves
// it here): MapAttributeRoutes adds one route per RouteAttribute found on the application's
// controller actions.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Routing;

namespace AttributeRouting.Web.Mvc
{
    public static class RouteCollectionExtensions
    {
        public static void MapAttributeRoutes(this RouteCollection routes)
        {
            if (routes == null)
            {
                throw new ArgumentNullException("routes");
            }
            foreach (Type controller in ControllerTypes.Find())
            {
                foreach (MethodInfo action in controller.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    foreach (RouteAttribute attribute in action.GetCustomAttributes(typeof(RouteAttribute), true))
                    {
                        routes.Add(MakeRoute(controller, action, attribute.Url));
                    }
                }
            }
        }

        // The URL without its leading '/', going to this controller and action; a controller in
        // an area (namespace "....Areas.<Name>....") is found in its own namespace only.
        private static Route MakeRoute(Type controller, MethodInfo action, string url)
        {
            ActionNameAttribute actionName = (ActionNameAttribute)action
                .GetCustomAttributes(typeof(ActionNameAttribute), true)
                .FirstOrDefault();
            RouteValueDictionary defaults = new RouteValueDictionary();
            defaults["controller"] = controller.Name.Substring(0, controller.Name.Length - "Controller".Length);
            defaults["action"] = actionName != null ? actionName.Name : action.Name;
            Route route = new Route((url ?? "").TrimStart('/'), defaults, new RouteValueDictionary(),
                new RouteValueDictionary(), new MvcRouteHandler());
            string area = AreaOf(controller.Namespace);
            if (area != null)
            {
                route.DataTokens["area"] = area;
                route.DataTokens["Namespaces"] = new[] { controller.Namespace };
                route.DataTokens["UseNamespaceFallback"] = false;
            }
            return route;
        }

        private static string AreaOf(string ns)
        {
            const string marker = ".Areas.";
            string padded = "." + (ns ?? "") + ".";
            int start = padded.IndexOf(marker, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            start += marker.Length;
            int end = padded.IndexOf('.', start);
            return end > start ? padded.Substring(start, end - start) : null;
        }
    }
}
