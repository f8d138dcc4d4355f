using System;
using System.Web.Mvc;
using Project.Models;

namespace project.Controllers
{
    /// <summary>
    /// The tutor finder's page of the signed-in tutor, where UpdateController sends them.
    /// </summary>
    public partial class HomeController
    {
        private readonly Itutorpage tutor;

        public HomeController(Itutorpage t)
        {
            tutor = t;
        }

        public ActionResult tutorPage()
        {
            int get = Convert.ToInt32(Session["news"]);
            return View(tutor.Ftutorpage(get));
        }
    }
}
