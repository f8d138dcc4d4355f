using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// One web app for every test class: they run one after another on its shared databases.
    /// </summary>
    [CollectionDefinition("Web")]
    public class WebCollection : ICollectionFixture<WebHost>
    {
    }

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

    /// <summary>
    /// What the tests do with a browser, and a look into a site's database.
    /// </summary>
    public static class Pages
    {
        public static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string Get(HttpClient browser, string path)
        {
            var response = browser.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        public static HttpResponseMessage Post(HttpClient browser, string path, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return browser.PostAsync(path, new FormUrlEncodedContent(pairs)).Result;
        }

        /// <summary>
        /// A multipart form with the fields and, unless fileName is null, a small file in "file".
        /// </summary>
        public static HttpResponseMessage Upload(HttpClient browser, string path, string fileName, params string[] fields)
        {
            var form = new MultipartFormDataContent();
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new StringContent(fields[i + 1]), fields[i]);
            if (fileName != null)
                form.Add(new ByteArrayContent(new byte[] { 137, 80, 78, 71 }), "file", fileName);
            return browser.PostAsync(path, form).Result;
        }

        public static string Location(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            return response.Headers.Location.OriginalString;
        }

        public static string SiteFile(string path)
        {
            return Path.Combine(WebHost.Root, "001_Project/src/Project", path);
        }

        /// <summary>
        /// The first column of the first row (a whole number as a long), with the values as @p0, @p1...
        /// </summary>
        public static object Scalar(string database, string sql, params object[] values)
        {
            using (var db = new SqliteConnection("Data Source=" + SiteFile("App_Data/" + database + ".sqlite")))
            {
                db.Open();
                var command = new SqliteCommand(sql, db);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                object value = command.ExecuteScalar();
                return value is int ? (long)(int)value : value;
            }
        }
    }
}
