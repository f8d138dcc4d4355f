using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Web.Tests
{
    /// <summary>
    /// The web app served by the README's host command on a free port of 127.0.0.1.
    /// </summary>
    public sealed class WebHost : IDisposable
    {
        public static readonly string Root = findRoot();
        public readonly Uri Address;
        private readonly Process host;

        public WebHost()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = new Uri("http://127.0.0.1:" + port + "/");
            host = Process.Start(new ProcessStartInfo(Path.Combine(Root, "001_Project/hosting/serve.sh"), port.ToString()) { UseShellExecute = false });
            using (var client = new HttpClient())
                for (int i = 0; ; i++)
                {
                    try
                    {
                        if (client.GetAsync(new Uri(Address, "Home/Index")).Result.IsSuccessStatusCode)
                            break;
                    }
                    catch (AggregateException) when (i < 300)
                    {
                    }
                    Thread.Sleep(200);
                }
        }

        /// <summary>
        /// A browser of its own: its cookies carry its session.
        /// </summary>
        public HttpClient Browser()
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = Address };
        }

        private static string findRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Project.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + host.Id).WaitForExit();
            host.WaitForExit(10000);
        }
    }
}
