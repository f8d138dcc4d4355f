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

        // Throws ActivationException when the type cannot be resolved.
        object Get(Type service);

        // Returns null when the type, or something its constructor needs, has no binding and
        // cannot be built.
        object TryGet(Type service);

        // One object per binding of the type, in the order bound; empty when it has none.
        IEnumerable<object> GetAll(Type service);
    }

    // What a ToMethod factory is given.
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IBindingToSyntax<T>
    {
        void To<TImplementation>() where TImplementation : T;

        void ToMethod(Func<IContext, T> method);
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message)
            : base(message)
        {
        }
    }

    public static class KernelExtensions
    {
        public static T Get<T>(this IKernel kernel)
        {
            return (T)kernel.Get(typeof(T));
        }

        public static T TryGet<T>(this IKernel kernel)
        {
            object instance = kernel.TryGet(typeof(T));
            return instance == null ? default(T) : (T)instance;
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, List<Func<List<Type>, object>>> bindings =
            new Dictionary<Type, List<Func<List<Type>, object>>>();
        private bool disposed;

        IKernel IContext.Kernel
        {
            get { return this; }
        }

        public IBindingToSyntax<T> Bind<T>()
        {
            CheckNotDisposed();
            return new BindingSyntax<T>(this);
        }

        public object Get(Type service)
        {
            return Resolve(service, new List<Type>(), true);
        }

        public object TryGet(Type service)
        {
            return Resolve(service, new List<Type>(), false);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            return FindBindings(service).Select(binding => binding(new List<Type>())).ToList();
        }

        public void Dispose()
        {
            lock (bindings)
            {
                bindings.Clear();
                disposed = true;
            }
        }

        // A binding makes its object given the chain of types being built, to find cycles.
        private void AddBinding(Type service, Func<List<Type>, object> binding)
        {
            lock (bindings)
            {
                CheckNotDisposed();
                List<Func<List<Type>, object>> list;
                if (!bindings.TryGetValue(service, out list))
                {
                    list = new List<Func<List<Type>, object>>();
                    bindings.Add(service, list);
                }
                list.Add(binding);
            }
        }

        private List<Func<List<Type>, object>> FindBindings(Type service)
        {
            lock (bindings)
            {
                CheckNotDisposed();
                List<Func<List<Type>, object>> list;
                return bindings.TryGetValue(service, out list) ? list.ToList() : new List<Func<List<Type>, object>>();
            }
        }

        // A bound type gives its (last) binding's object; an unbound concrete class is built from
        // its constructor; anything else cannot be resolved: throw if required, else null.
        private object Resolve(Type service, List<Type> chain, bool required)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }
            List<Func<List<Type>, object>> found = FindBindings(service);
            if (found.Count > 0)
            {
                return found[found.Count - 1](chain);
            }
            if (!IsSelfBindable(service))
            {
                if (required)
                {
                    throw new ActivationException("No binding for " + service.FullName + Describe(chain)
                        + ", and it is not a concrete class that can be built.");
                }
                return null;
            }
            return Build(service, chain, required);
        }

        private object Build(Type type, List<Type> chain, bool required)
        {
            if (chain.Contains(type))
            {
                throw new ActivationException("Cyclic dependency building " + type.FullName + Describe(chain) + ".");
            }
            ConstructorInfo constructor = type.GetConstructors()
                .OrderByDescending(candidate => candidate.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                if (required)
                {
                    throw new ActivationException(type.FullName + " has no public constructor" + Describe(chain) + ".");
                }
                return null;
            }
            chain.Add(type);
            try
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                object[] arguments = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    arguments[i] = Resolve(parameters[i].ParameterType, chain, required);
                    if (arguments[i] == null && !required)
                    {
                        return null;
                    }
                }
                return constructor.Invoke(arguments);
            }
            finally
            {
                chain.RemoveAt(chain.Count - 1);
            }
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsArray && !type.ContainsGenericParameters
                && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static string Describe(List<Type> chain)
        {
            if (chain.Count == 0)
            {
                return "";
            }
            return " (needed by " + string.Join(" <- ", chain.AsEnumerable().Reverse().Select(type => type.FullName)) + ")";
        }

        private void CheckNotDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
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
                Type implementation = typeof(TImplementation);
                if (!IsSelfBindable(implementation))
                {
                    throw new ArgumentException(implementation.FullName + " is not a concrete class.");
                }
                kernel.AddBinding(typeof(T), chain => kernel.Build(implementation, chain, true));
            }

            public void ToMethod(Func<IContext, T> method)
            {
                if (method == null)
                {
                    throw new ArgumentNullException("method");
                }
                kernel.AddBinding(typeof(T), chain => method(kernel));
            }
        }
    }
}
