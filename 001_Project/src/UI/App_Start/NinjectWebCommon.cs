/*
 * WebActivator runs Start before the application starts and Stop at shutdown. Start hands
 * CreateKernel to the bootstrapper. The kernel maps IAdmin to EmployerRepository and IHome to
 * HomeRepository. With no scope given, Ninject builds a new instance on each resolution, so every
 * EmployerRepository gets its own context.
 */
using Ninject;
using Ninject.Web.Common;
using Project.Models;

[assembly: WebActivatorEx.PreApplicationStartMethod(typeof(UI.App_Start.NinjectWebCommon), "Start")]
[assembly: WebActivatorEx.ApplicationShutdownMethodAttribute(typeof(UI.App_Start.NinjectWebCommon), "Stop")]

namespace UI.App_Start
{
    /// <summary>
    /// The jobs portal's kernel: what its controllers take, bound to the project's own classes.
    /// </summary>
    public static class NinjectWebCommon
    {
        private static readonly Bootstrapper bootstrapper = new Bootstrapper();

        public static void Start()
        {
            bootstrapper.Initialize(CreateKernel);
        }

        public static void Stop()
        {
            bootstrapper.ShutDown();
        }

        private static IKernel CreateKernel()
        {
            var kernel = new StandardKernel();
            kernel.Bind<IAdmin>().To<EmployerRepository>();
            kernel.Bind<IHome>().To<HomeRepository>();
            return kernel;
        }
    }
}
