// Stand-in for Ninject (a dependency injection library; this build has no registry to fetch it
// from): a kernel that maps a service type to an implementation type or a factory method and
// builds objects by constructor injection. Every resolution makes a new object (no scopes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        IBindingToSyntax<T> Bind<T>();

        // Returns null when the type, or something its constructor needs, has no binding and
        // cannot be built.
        object TryGet(Type service);

        // One object per binding of the type, in the order bound; empty when it has none.
        IEnumerable<object> GetAll(Type service);
    }

    // What a ToMethod factory is given.
    public interface IContext
    {
    }

    public interface IBindingToSyntax<T>
    {
        void To<TImplementation>() where TImplementation : T;

        void ToMethod(Func<IContext, T> method);
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, List<Func<object>>> bindings = new Dictionary<Type, List<Func<object>>>();

        public IBindingToSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(this);
        }

        // A bound type gives its (last) binding's object; an unbound concrete class is built from
        // its constructor; anything else is null.
        public object TryGet(Type service)
        {
            List<Func<object>> found = FindBindings(service);
            if (found.Count > 0)
            {
                return found[found.Count - 1]();
            }
            return IsSelfBindable(service) ? Build(service) : null;
        }

        public IEnumerable<object> GetAll(Type service)
        {
            return FindBindings(service).Select(binding => binding()).ToList();
        }

        public void Dispose()
        {
            lock (bindings)
            {
                bindings.Clear();
            }
        }

        private void AddBinding(Type service, Func<object> binding)
        {
            lock (bindings)
            {
                List<Func<object>> list;
                if (!bindings.TryGetValue(service, out list))
                {
                    list = new List<Func<object>>();
                    bindings.Add(service, list);
                }
                list.Add(binding);
            }
        }

        private List<Func<object>> FindBindings(Type service)
        {
            lock (bindings)
            {
                List<Func<object>> list;
                return bindings.TryGetValue(service, out list) ? list.ToList() : new List<Func<object>>();
            }
        }

        // The constructor with the most parameters, each resolved in turn; null when one can't be.
        private object Build(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors()
                .OrderByDescending(candidate => candidate.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                return null;
            }
            ParameterInfo[] parameters = constructor.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                arguments[i] = TryGet(parameters[i].ParameterType);
                if (arguments[i] == null)
                {
                    return null;
                }
            }
            return constructor.Invoke(arguments);
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsArray && !type.ContainsGenericParameters
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private class BindingSyntax<T> : IBindingToSyntax<T>
        {
            private readonly StandardKernel kernel;

            public BindingSyntax(StandardKernel kernel)
            {
                this.kernel = kernel;
            }

            public void To<TImplementation>() where TImplementation : T
            {
                kernel.AddBinding(typeof(T), () => kernel.Build(typeof(TImplementation)));
            }

            public void ToMethod(Func<IContext, T> method)
            {
                kernel.AddBinding(typeof(T), () => method(kernel));
            }
        }
    }
}
