/*
 * Serves the teacher pages of an MVC site. A login post or an existing session leads to the list
 * of the teacher's TeacherCourse rows, and from there to the attendance and grade pages.
 * Attendance, Grades, Edit and Save first read Session["userName"] and look that user up in
 * users1. They go on only when its type is "teacher" and otherwise redirect to Home's index. Reads
 * and attendance updates go through the injected ITeacherRepository, while the type check, grade
 * editing and the name lookup use the controller's own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using project.Models;

namespace project.Controllers
{
    public class TeacherController : Controller
    {
        // GET: Teacher
        ITeacherRepository repo;

        /// <summary>
        /// Context created with the controller and used for the user-type checks, the grade read
        /// and write in Edit, and CheckUserName; TeacherRepository opens contexts of its own.
        /// </summary>
        EVROTRAEntities8 cx = new EVROTRAEntities8();
        /// <summary>
        /// There is no parameterless constructor, so whatever builds controllers must supply an
        /// ITeacherRepository.
        /// </summary>
        public TeacherController(ITeacherRepository u)
        {

            repo = u;
        }

        public ActionResult logout()
        {
            // Abandoning the session drops userName, so every guarded action redirects home
            // afterwards.
            Session.Abandon();
            return RedirectToAction("index", "home");
        }
        public ActionResult TeacherHome()
        {

            // With no session user the request is treated as a login: teachername and teacherpass
            // come from the request, and validate gives 1 on a match and 0 otherwise.
            if (Session["userName"] == null)
            {
                var n = Request["teachername"];
                var p = Request["teacherpass"];
                int result = repo.validate(n, p);
                if (result == 1)
                {
                    // Later actions read this stored name to recognise the teacher.
                    Session["userName"] = n;
                    List<TeacherCourse> userscs = repo.returnCourses(n);
                    return View(userscs);
                }
                else return RedirectToAction("index", "Home");
            }
            else
            {
                // With a session already set, the stored name is looked up by key, and its type
                // must equal "teacher" to see the course list.
                if (cx.users1.Find(Session["userName"]).type.Equals("teacher"))
                {
                    var n = Session["userName"].ToString();
                    List<TeacherCourse> userscs1 = repo.returnCourses(n);
                    return View(userscs1);
                }
                else
                {
                    return RedirectToAction("index", "Home");
                }
            }



        }
        public ActionResult Attendance(string n, string c)
        {
            // Type is read only when a session user exists; the combined test then redirects both
            // anonymous users and non-teachers.
            var i = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] == null || !i.Equals("teacher")) return RedirectToAction("index", "Home");
            // TeacherRepository keeps the attendance rows whose tName equals n and whose courseId
            // equals c.
            List<attendance> al = repo.getAttendanceView(n, c);
            return View(al);
        }

        [HttpPost]
        public ActionResult Attendance(string[] marked)
        {
            string i = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] != null && i.Equals("teacher"))
            {
                // For a field posted several times, such as two checked boxes "s1" and "s3",
                // Request returns "s1,s3"; markAttendance splits on those commas.
                var roll = Request["marked"];
                var t = Request["tname"];
                var c = Request["course"];
                repo.markAttendance(roll, t, c);
                List<TeacherCourse> userscs1 = repo.returnCourses(Session["userName"].ToString());
                // Renders TeacherHome with freshly queried courses instead of redirecting.
                return View("TeacherHome", userscs1);

            }
            else return RedirectToAction("index", "Home");

        }

        public ActionResult View1()
        {
            return View();
        }
        public ActionResult Grades(string n, string c)
        {
            var i = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] == null || !i.Equals("teacher")) return RedirectToAction("index", "Home");
            // TeacherRepository keeps the enrollment rows whose tName equals n and whose
            // courseName equals c.
            List<enrolledStudent> l = repo.getStudentsGrades(n, c);
            return View(l);
        }

        public ActionResult Edit(string n, string c, string t)
        {
            var i = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] != null && i.Equals("teacher"))
            {
                enrolledStudent stu = new enrolledStudent();
                // Loads every enrollment row into memory and takes the first one matching course,
                // user and teacher name; with no match the view gets a null model.
                var stu1 = cx.enrolledStudents.ToList();
                stu = stu1.Find(x => x.courseName.Equals(c) && x.userName.Equals(n) && x.tName.Equals(t));

                return View(stu);

            }
            else return RedirectToAction("index", "Home");
        }
        
        [HttpPost]
        public ActionResult Edit(enrolledStudent student)
        {
            var i = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] == null || !i.Equals("teacher")) return RedirectToAction("index", "Home");
            // The key parts and tName come from the c, r and t form values rather than from the
            // bound model.
            student.courseName = Request["c"];
            student.userName = Request["r"];
            student.tName = Request["t"];


            // Marking the entity Modified makes SaveChanges overwrite every mapped column of that
            // row with the posted values, including the marks.
            cx.Entry(student).State = System.Data.Entity.EntityState.Modified;
            cx.SaveChanges();
            List<TeacherCourse> userscs1 = repo.returnCourses(Session["userName"].ToString());

            return View("TeacherHome", userscs1);

        }

        public JsonResult CheckUserName()
        {
            var uname = @Request["teachername"];
            // Answers JSON true when any users1 row already has the requested teachername, and
            // false otherwise; GET is allowed.
            var p = cx.users1.Where(x => x.userName.Equals(uname));
            if (p.Count() > 0)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        public ActionResult Save()
        {
            var type = Session["userName"] != null ? cx.users1.Find(Session["userName"]).type : null;
            if (Session["userName"] == null || !type.Equals("teacher")) return RedirectToAction("index", "Home");
            for (int i = 0; i < Request.Files.Count; i++)
            {
                var file = Request.Files[i]; //Uploaded file

                //To save file, use SaveAs method
                file.SaveAs(Server.MapPath("~/Files/" + System.IO.Path.GetFileName(file.FileName) + ".csv"));
            }
            // Redirecting runs TeacherHome again through its session branch.
            return RedirectToAction("TeacherHome");
        }
    }


}
