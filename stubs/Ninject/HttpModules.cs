// Stand-in for Ninject.Web.Common's HTTP modules (no registry serves the package here). The app
// registers them and binds one in its kernels, so they exist, but they do nothing beyond Init and
// Dispose: this kernel has no per-request scope to end and injects nothing into HttpApplication.
using System.Web;

namespace Ninject.Web.Common
{
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}
