using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;

namespace Project.App_Start
{
    /// <summary>
    /// Finds views whatever the case of the controller and action names in the URL, as on Windows,
    /// on a file system that tells case apart ("/Home/index" finds Views/Home/Index.cshtml).
    /// </summary>
    public class CaseInsensitiveRazorViewEngine : RazorViewEngine
    {
        protected override bool FileExists(ControllerContext controllerContext, string virtualPath)
        {
            return resolve(controllerContext, virtualPath) != null;
        }

        protected override IView CreateView(ControllerContext controllerContext, string viewPath, string masterPath)
        {
            return base.CreateView(controllerContext, resolve(controllerContext, viewPath) ?? viewPath, string.IsNullOrEmpty(masterPath) ? masterPath : resolve(controllerContext, masterPath) ?? masterPath);
        }

        protected override IView CreatePartialView(ControllerContext controllerContext, string partialPath)
        {
            return base.CreatePartialView(controllerContext, resolve(controllerContext, partialPath) ?? partialPath);
        }

        /// <summary>
        /// The virtual path with each part spelt as on disk, or null when there is no such file.
        /// </summary>
        private static string resolve(ControllerContext controllerContext, string virtualPath)
        {
            string folder = controllerContext.HttpContext.Server.MapPath("~/");
            string resolved = "~";
            foreach (string part in virtualPath.TrimStart('~', '/').Split('/'))
            {
                if (part == "..")
                {
                    folder = Path.GetDirectoryName(folder.TrimEnd('/'));
                    resolved = resolved.Substring(0, resolved.LastIndexOf('/'));
                    continue;
                }
                if (!Directory.Exists(folder))
                    return null;
                string match = Directory.EnumerateFileSystemEntries(folder).Select(Path.GetFileName)
                    .FirstOrDefault(name => string.Equals(name, part, StringComparison.OrdinalIgnoreCase));
                if (match == null)
                    return null;
                folder = Path.Combine(folder, match);
                resolved += "/" + match;
            }
            return File.Exists(folder) ? resolved : null;
        }
    }
}
