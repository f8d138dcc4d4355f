// Stand-in for Ninject.Web.Common (Ninject's ASP.NET glue; no registry serves it here): the
// bootstrapper keeps every kernel it is given for the whole process and makes MVC build its
// controllers (and anything else MVC asks for) through them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static readonly List<IKernel> Kernels = new List<IKernel>();
        private IKernel kernel;

        // This bootstrapper's kernel; for one that was not initialized, the first kernel still
        // running in the process (null when there is none).
        public IKernel Kernel
        {
            get
            {
                if (kernel != null)
                {
                    return kernel;
                }
                lock (Kernels)
                {
                    return Kernels.FirstOrDefault();
                }
            }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            if (createKernelCallback == null)
            {
                throw new ArgumentNullException("createKernelCallback");
            }
            if (kernel != null)
            {
                throw new InvalidOperationException("This bootstrapper is already initialized.");
            }
            IKernel created = createKernelCallback();
            if (created == null)
            {
                throw new InvalidOperationException("The kernel callback returned null.");
            }
            lock (Kernels)
            {
                Kernels.Add(created);
            }
            kernel = created;
            DependencyResolver.SetResolver(new KernelsDependencyResolver());
        }

        public void ShutDown()
        {
            IKernel stopping = kernel;
            if (stopping == null)
            {
                return;
            }
            kernel = null;
            lock (Kernels)
            {
                Kernels.Remove(stopping);
            }
            stopping.Dispose();
        }

        internal static IKernel[] RunningKernels()
        {
            lock (Kernels)
            {
                return Kernels.ToArray();
            }
        }
    }

    // Asks each running kernel in the order they were initialized; the first that can resolve the
    // type wins. Null (or nothing) tells MVC to use its own default.
    internal class KernelsDependencyResolver : IDependencyResolver
    {
        public object GetService(Type serviceType)
        {
            foreach (IKernel running in Bootstrapper.RunningKernels())
            {
                object instance = running.TryGet(serviceType);
                if (instance != null)
                {
                    return instance;
                }
            }
            return null;
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return Bootstrapper.RunningKernels().SelectMany(running => running.GetAll(serviceType)).ToList();
        }
    }
}
