/*
 * Lists the questions of the signed-in instructor's classes. The session's name finds the user by
 * first name, then that user's instructor row, then their classes, then every question whose
 * Class_Id is one of those classes. Classes and questions reach the view through ViewBag. Without
 * a session the request goes to Home/Index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using project.Models;

namespace project.Controllers
{
    /// <summary>
    /// Where an instructor lands after login or registration: the questions of their classes.
    /// </summary>
    public class InstructorController : Controller
    {
        DatabaseEntities3 entities = new DatabaseEntities3();

        public ActionResult ViewQuestions()
        {
            if (Session["Instructor"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string name = Session["Instructor"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(name)).FirstOrDefault();
            Instructor i = entities.Instructors.Where(x => x.User_Id == u.Id).FirstOrDefault();
            List<SClass> classes = entities.SClasses.Where(x => x.Instructor_Id == i.Id).ToList();
            List<int> ids = classes.Select(x => x.Id).ToList();
            ViewBag.clss = classes;
            ViewBag.question = entities.Questions.Where(x => ids.Contains(x.Class_Id)).ToList();
            return View();
        }
    }
}
