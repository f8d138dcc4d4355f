// Stand-in for AttributeRouting (routes declared by attributes on MVC actions; no registry serves
// it here): the attribute that gives an action its URL, mapped by MVC's own attribute routing
// (routes.MapMvcAttributeRoutes()), whose templates carry no leading '/'.
using System;
using System.Web.Mvc.Routing;

namespace AttributeRouting.Web.Mvc
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute, IDirectRouteFactory
    {
        public RouteAttribute(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        RouteEntry IDirectRouteFactory.CreateRoute(DirectRouteFactoryContext context)
        {
            return context.CreateBuilder(Url.TrimStart('/')).Build();
        }
    }
}
