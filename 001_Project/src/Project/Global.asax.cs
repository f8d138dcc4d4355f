/*
 * At startup it first builds any missing SQLite database from the SQL scripts in App_Data. It then
 * registers areas, Web API, filters and routes, and replaces the view engines with a single
 * case-insensitive Razor engine.
 */
using System.Data.Common;
using System.IO;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Project.App_Start;

namespace Project
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            createDatabases(Server.MapPath("~/App_Data"));
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(project.WebApiConfig.Register);
            project.FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            // Clearing first leaves the case-insensitive engine as the only one that resolves
            // views.
            ViewEngines.Engines.Clear();
            ViewEngines.Engines.Add(new CaseInsensitiveRazorViewEngine());
        }

        /// <summary>
        /// Makes each database's SQLite file from its SQL script, where the file is not there yet.
        /// </summary>
        public static void createDatabases(string folder)
        {
            DbProviderFactory sqlite = DbProviderFactories.GetFactory("System.Data.SQLite");
            foreach (string script in Directory.GetFiles(folder, "*.sql"))
            {
                // Each script names its own database: App_Data/shop.sql becomes
                // App_Data/shop.sqlite.
                string database = Path.ChangeExtension(script, ".sqlite");
                // An existing file is kept as it is, so a script runs only until its database
                // exists. A changed script takes effect only after its .sqlite file is deleted.
                if (File.Exists(database))
                    continue;
                using (DbConnection connection = sqlite.CreateConnection())
                {
                    connection.ConnectionString = "Data Source=" + database;
                    connection.Open();
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = File.ReadAllText(script);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
