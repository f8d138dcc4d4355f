// Stand-in for AttributeRouting (routes declared by attributes on MVC actions; no registry serves
// it here): the attribute that gives an action its URL.
using System;

namespace AttributeRouting.Web.Mvc
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RouteAttribute : Attribute
    {
        public RouteAttribute(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}
