// Stand-in for WebActivatorEx (no registry serves it here): lets an application name any number
// of start and shutdown methods with assembly attributes. ASP.NET runs Run() before the
// application starts (System.Web's PreApplicationStartMethod on this assembly); it calls every
// named start method and arranges for the shutdown methods to run when the app domain goes away.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }

        public string MethodName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : Attribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }

        public string MethodName { get; private set; }
    }

    public static class ActivationManager
    {
        private static readonly object Sync = new object();
        private static bool started;
        private static List<MethodInfo> shutdownMethods = new List<MethodInfo>();

        // Calls the start methods in the order the assemblies and attributes are found; runs once.
        public static void Run()
        {
            lock (Sync)
            {
                if (started)
                {
                    return;
                }
                started = true;
                List<Assembly> assemblies = ApplicationAssemblies();
                shutdownMethods = assemblies
                    .SelectMany(assembly => assembly.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                    .Cast<ApplicationShutdownMethodAttribute>()
                    .Select(attribute => FindMethod(attribute.Type, attribute.MethodName))
                    .ToList();
                AppDomain.CurrentDomain.DomainUnload += OnUnload;
                AppDomain.CurrentDomain.ProcessExit += OnUnload;
                IEnumerable<PreApplicationStartMethodAttribute> starts = assemblies
                    .SelectMany(assembly => assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                    .Cast<PreApplicationStartMethodAttribute>();
                foreach (PreApplicationStartMethodAttribute attribute in starts)
                {
                    Call(FindMethod(attribute.Type, attribute.MethodName));
                }
            }
        }

        // Calls the shutdown methods once; one that throws does not stop the others.
        private static void RunShutdownMethods()
        {
            List<MethodInfo> methods;
            lock (Sync)
            {
                methods = shutdownMethods;
                shutdownMethods = new List<MethodInfo>();
            }
            foreach (MethodInfo method in methods)
            {
                try
                {
                    Call(method);
                }
                catch (Exception e)
                {
                    Trace.TraceError("WebActivatorEx: shutdown method " + method.DeclaringType.FullName + "."
                        + method.Name + " failed: " + e);
                }
            }
        }

        private static void OnUnload(object sender, EventArgs e)
        {
            RunShutdownMethods();
        }

        // The application's assemblies that use these attributes (so reference this one), as
        // ASP.NET sees them; outside ASP.NET (where that list is empty or unavailable), those
        // loaded.
        private static List<Assembly> ApplicationAssemblies()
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
            string self = typeof(ActivationManager).Assembly.GetName().Name;
            return assemblies
                .Where(assembly => assembly != null && !assembly.IsDynamic
                    && assembly.GetReferencedAssemblies().Any(name => name.Name == self))
                .Distinct()
                .ToList();
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            MethodInfo method = type == null ? null
                : type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (method == null)
            {
                throw new InvalidOperationException("WebActivatorEx: no public static method " + methodName
                    + "() on " + (type == null ? "(null type)" : type.FullName) + ".");
            }
            return method;
        }

        // Invokes the method and lets its own exception through, not the reflection wrapper.
        private static void Call(MethodInfo method)
        {
            try
            {
                method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
