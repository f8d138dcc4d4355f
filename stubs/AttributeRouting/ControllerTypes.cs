// Stand-in for AttributeRouting (routes declared by attributes on MVC actions; no registry serves
// it here). This part finds the application's controller classes for the route mapping in
// AttributeRouting.Web.Mvc.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using System.Web.Mvc;

namespace AttributeRouting
{
    internal static class ControllerTypes
    {
        // Public, concrete MVC controllers (named ...Controller, as MVC requires) in the
        // application's assemblies as ASP.NET sees them; outside ASP.NET (where that list is
        // empty or unavailable), in those loaded.
        public static List<Type> Find()
        {
            List<Assembly> assemblies;
            try
            {
                assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            }
            catch (Exception)
            {
                assemblies = new List<Assembly>();
            }
            if (assemblies.Count == 0)
            {
                assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            }
            return assemblies
                .Where(assembly => assembly != null && !assembly.IsDynamic && ReferencesMvc(assembly))
                .Distinct()
                .SelectMany(LoadableTypes)
                .Where(IsController)
                .ToList();
        }

        // Only an assembly built against System.Web.Mvc can hold controllers.
        private static bool ReferencesMvc(Assembly assembly)
        {
            string mvc = typeof(Controller).Assembly.GetName().Name;
            return assembly.GetReferencedAssemblies().Any(name => name.Name == mvc);
        }

        // A type whose base classes cannot be loaded (a missing dependency) is not one.
        private static bool IsController(Type type)
        {
            try
            {
                return type.IsPublic && type.IsClass && !type.IsAbstract
                    && typeof(Controller).IsAssignableFrom(type)
                    && type.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        // An assembly whose dependencies are missing still gives the types that did load.
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }
    }
}
