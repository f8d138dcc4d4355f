/*
 * Serves the student side of a class site: each action checks the "Student" session value and, if
 * it is missing, redirects to Home's Index (GetJsonData returns an empty JSON array instead). The
 * session value is matched against User.FirstN to find the User row, and through it the Student
 * row, whose StudentClass links decide which announcements, comments, questions and resources are
 * shown. Write actions add or edit rows through the shared entities context and call SaveChanges.
 * They then rebuild the same ViewBag keys as the matching read action, so one view serves both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using project.Models;

namespace project.Controllers
{
    /// <summary>
    /// Each action repeats the session guard at its start, so a new action needs the same check to
    /// stay behind the login.
    /// </summary>
    public class StudentController : Controller
    {
        //
        // GET: /Student/
        DatabaseEntities3 entities = new DatabaseEntities3();
        /// <summary>
        /// Landing page, shown only while a student is in session.
        /// </summary>
        public ActionResult Index()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        /// <summary>
        /// Collects the announcements of every class the student is enrolled in, plus all comments
        /// on them. The path is session name, then User by FirstN, then Student, then Class_Id
        /// list, then announcements per class, then comments per announcement. For example, a
        /// student in classes 3 and 5 gets the announcements of both, and the flat comments list
        /// holds the comments of each.
        /// </summary>
        public ActionResult ViewAnnouncement()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string id = Session["Student"].ToString();
            List<Announcement> announcements = new List<Announcement>();
            // FirstOrDefault takes the first user whose FirstN equals the session value when
            // several share it.
            User u1 = entities.Users.Where(x => x.FirstN.Equals(id)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            // cs is a deferred query that runs when the foreach below enumerates it, yielding one
            // Class_Id per StudentClass row, so a class linked twice would list its announcements
            // twice.
            IQueryable<int> cs = entities.StudentClasses.Where(x => x.Student_Id == s.Id).Select(x => x.Class_Id);

            List<Comment> comments = new List<Comment>();

            // The nesting issues one announcement query per class and one comment query per
            // announcement.
            foreach (int stdC in cs)
            {
                IQueryable<Announcement> ans = entities.Announcements.Where(x => x.Class_Id == stdC).Select(x => x);
                foreach (Announcement an in ans)
                {
                    announcements.Add(an);
                    IQueryable<Comment> comment = entities.Comments.Where(x => x.Announcement_Id == an.Id).Select(x=>x);
                    foreach (Comment cc in comment)
                    {
                        comments.Add(cc);
                    }
                    
                }
            }


            // These lists hold every user, class and instructor, not only those tied to this
            // student.
            List<User> users = entities.Users.ToList();
            ViewBag.clss = entities.SClasses.ToList();
            ViewBag.ins = entities.Instructors.ToList();
            ViewBag.usr = users;
            ViewBag.comment = comments;
            ViewBag.announcement = announcements;
            return View();
        }

        /// <summary>
        /// Marks the question whose id is in the form field "name" as liked by the current user. If
        /// Like rows already exist for this Ques_Id and User_Id pair, each gets Status 1; otherwise
        /// one new row with Status 1 is added. Repeated likes therefore reuse the existing row
        /// rather than adding more.
        /// </summary>
        public ActionResult Like()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            // int.Parse throws when the field is missing or not a whole number.
            int id = int.Parse(Request["name"]);
            string ins = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(ins)).FirstOrDefault();

            IQueryable<Like> like = entities.Likes.Where(x => x.Ques_Id == id && x.User_Id == u.Id).Select(x => x);

            List<Like> likes = like.ToList();
            if (likes.Count != 0)
            {
                foreach (Like lik in likes)
                {
                    lik.Status = 1;
                }
            }
            else
            {
                Like l = new Like();
                l.Status = 1;
                l.Ques_Id = id;
                l.User_Id = u.Id;
                entities.Likes.Add(l);
            }
            

            // Writes either the Status edits on the tracked rows or the new row.
            entities.SaveChanges();

            // The question id is handed to the shared Like view.
            ViewBag.id = id;
            return View("Like");
        }

        /// <summary>
        /// Reverses Like by setting Status 0 on the first matching row instead of deleting it, so a
        /// later Like finds that row and sets it back to 1.
        /// </summary>
        public ActionResult Unlike()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            int id = int.Parse(Request["name"]);
            string ins = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(ins)).FirstOrDefault();

            Like like = entities.Likes.Where(x => x.Ques_Id == id && x.User_Id == u.Id).FirstOrDefault();
            like.Status = 0;

            entities.SaveChanges();
            ViewBag.id = id;
            return View("Like");
        }

        /// <summary>
        /// Same toggle as Like but for answers: rows live in AnsLikes keyed by Ans_Id, and the id
        /// goes to ViewBag.idd for the AnsLike view.
        /// </summary>
        public ActionResult AnsLike()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            int id = int.Parse(Request["name"]);
            string ins = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(ins)).FirstOrDefault();

            IQueryable<AnsLike> like = entities.AnsLikes.Where(x => x.Ans_Id == id && x.User_Id == u.Id).Select(x => x);

            List<AnsLike> likes = like.ToList();
            if (likes.Count != 0)
            {
                foreach (AnsLike lik in likes)
                {
                    lik.Status = 1;
                }
            }
            else
            {
                AnsLike l = new AnsLike();
                l.Status = 1;
                l.Ans_Id = id;
                l.User_Id = u.Id;
                entities.AnsLikes.Add(l);
            }
            
            entities.SaveChanges();

            ViewBag.idd = id;
            return View("AnsLike");
        }

        /// <summary>
        /// Answer counterpart of Unlike: sets Status 0 on the first AnsLikes row for this answer
        /// and user, keeping the row for a later AnsLike.
        /// </summary>
        public ActionResult AnsUnlike()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            int id = int.Parse(Request["name"]);
            string ins = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(ins)).FirstOrDefault();

            AnsLike like = entities.AnsLikes.Where(x => x.Ans_Id == id && x.User_Id == u.Id).FirstOrDefault();
            like.Status = 0;

            entities.SaveChanges();
            ViewBag.idd = id;
            return View("AnsLike");
        }

        /// <summary>
        /// Returns as JSON the announcements of every class taught by the instructor whose
        /// User.FirstN equals ins. It still requires a student session, but answers with an empty
        /// array instead of a redirect, since the caller expects JSON. AllowGet is needed because
        /// MVC refuses to send JSON for GET requests otherwise.
        /// </summary>
        public JsonResult GetJsonData(string ins)
        {
            if (Session["Student"] == null)
            {
                return Json(new List<Announcement>(), JsonRequestBehavior.AllowGet);
            }
            User u = entities.Users.Where(x => x.FirstN.Equals(ins)).FirstOrDefault();
            Instructor s = entities.Instructors.Where(x => x.User_Id == u.Id).FirstOrDefault();
            // The instructor's classes are walked in turn, and each class's announcements are
            // appended to one list.
            IQueryable<SClass> classes = entities.SClasses.Where(x => x.Instructor_Id == s.Id).Select(x => x);
            List<Announcement> ans = new List<Announcement>();

            foreach (SClass scc in classes)
            {
                IQueryable<Announcement> temp = entities.Announcements.Where(x => x.Class_Id == scc.Id).Select(x => x);
                foreach(Announcement an in temp){
                    ans.Add(an);
                }
            }
            return Json(ans, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Adds a comment typed into a per-announcement field and re-renders the announcement page.
        /// The announcement id comes from "name" and the text from the field named "1+" followed by
        /// that id. For example, id 12 reads Request["1+12"], which lets one page carry a separate
        /// comment box for each announcement.
        /// </summary>
        [HttpPost]
        public ActionResult Announcement()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            int id = int.Parse(Request["name"]);
            string comment = Request["1+" + id];
            string ID = Session["Student"].ToString();
            List<Announcement> announcements = new List<Announcement>();
            User u1 = entities.Users.Where(x => x.FirstN.Equals(ID)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            // cs is built before the insert but only runs in the loop below, after SaveChanges.
            IQueryable<int> cs = entities.StudentClasses.Where(x => x.Student_Id == s.Id).Select(x => x.Class_Id);

            Comment c = new Comment();
            c.Comment1 = comment;
            c.Announcement_Id = id;
            c.User_Id = u1.Id;
            entities.Comments.Add(c);
            // Saving before the rebuild is what makes the new comment show up in the comments
            // query below.
            entities.SaveChanges();

            // From here the ViewBag build matches ViewAnnouncement, so the ViewAnnouncement view
            // can render it.
            List<Comment> comments = new List<Comment>();

            foreach (int stdC in cs)
            {
                IQueryable<Announcement> ans = entities.Announcements.Where(x => x.Class_Id == stdC).Select(x => x);
                foreach (Announcement an in ans)
                {
                    announcements.Add(an);
                    IQueryable<Comment> comt = entities.Comments.Where(x => x.Announcement_Id == an.Id).Select(x => x);
                    foreach (Comment ccc in comt)
                    {
                        comments.Add(ccc);
                    }

                }
            }

            List<User> users = entities.Users.ToList();
            ViewBag.clss = entities.SClasses.ToList();
            ViewBag.ins = entities.Instructors.ToList();
            ViewBag.usr = users;
            ViewBag.comment = comments;
            ViewBag.announcement = announcements;

            return View("ViewAnnouncement");
        }

        /// <summary>
        /// Same work as Announcement, but it reads the plain fields "announcement_id" and
        /// "comment". It has no HttpPost attribute, so it also answers GET requests.
        /// </summary>
        public ActionResult AddComments()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            int id = int.Parse(Request["announcement_id"]);
            string comment = Request["comment"];
            string ID = Session["Student"].ToString();
            List<Announcement> announcements = new List<Announcement>();
            User u1 = entities.Users.Where(x => x.FirstN.Equals(ID)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            IQueryable<int> cs = entities.StudentClasses.Where(x => x.Student_Id == s.Id).Select(x => x.Class_Id);

            Comment c = new Comment();
            c.Comment1 = comment;
            c.Announcement_Id = id;
            c.User_Id = u1.Id;
            entities.Comments.Add(c);
            entities.SaveChanges();

            List<Comment> comments = new List<Comment>();

            foreach (int stdC in cs)
            {
                IQueryable<Announcement> ans = entities.Announcements.Where(x => x.Class_Id == stdC).Select(x => x);
                foreach (Announcement an in ans)
                {
                    announcements.Add(an);
                    IQueryable<Comment> comt = entities.Comments.Where(x => x.Announcement_Id == an.Id).Select(x => x);
                    foreach (Comment ccc in comt)
                    {
                        comments.Add(ccc);
                    }

                }
            }

            List<User> users = entities.Users.ToList();
            ViewBag.clss = entities.SClasses.ToList();
            ViewBag.ins = entities.Instructors.ToList();
            ViewBag.usr = users;
            ViewBag.comment = comments;
            ViewBag.announcement = announcements;

            return View("ViewAnnouncement");
        }

        /// <summary>
        /// Form page only; ChangeP does the update and re-renders this view.
        /// </summary>
        public ActionResult ChangePassword()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        /// <summary>
        /// Form page only; ChangeU does the update and re-renders this view.
        /// </summary>
        public ActionResult ChangeUsername()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        /// <summary>
        /// Changes the password only when the stored Password equals the old one and the two new
        /// entries match. Otherwise nothing is saved and the same view returns with no message.
        /// String Equals here is ordinal and case-sensitive.
        /// </summary>
        public ActionResult ChangeP()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            string old_password = Request["password"];
            string new_pass = Request["new_password"];
            string con_pass = Request["confirm_password"];
            string user = Session["Student"].ToString();

            User u = entities.Users.Where(x => x.FirstN.Equals(user)).FirstOrDefault();
            // Both checks must pass; for example, a correct old password with new "abc" and
            // confirm "abd" leaves the password unchanged.
            if(u.Password.Equals(old_password) && new_pass.Equals(con_pass)){
                u.Password = new_pass;
                entities.SaveChanges();
            }
            return View("ChangePassword");
        }

        /// <summary>
        /// Same pattern for the username, which is stored in User.Email: it changes only when the
        /// old value equals Email exactly and both new entries agree. FirstN, which the session
        /// lookups use, is not touched, so later lookups by the session value still find this user.
        /// </summary>
        public ActionResult ChangeU()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            string old_username = Request["username"];
            string new_username = Request["new_username"];
            string con_username = Request["confirm_username"];
            string user = Session["Student"].ToString();

            User u = entities.Users.Where(x => x.FirstN.Equals(user)).FirstOrDefault();
            if (u.Email.Equals(old_username) && new_username.Equals(con_username))
            {
                u.Email = new_username;
                entities.SaveChanges();
            }
            return View("ChangeUsername");
        }

        /// <summary>
        /// Form page for the picture upload handled by ChangePro.
        /// </summary>
        public ActionResult ChangePic()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        /// <summary>
        /// Saves uploaded images under ~/Content/dp/ and stores the generated file name in
        /// User.Image. Posted files are checked in turn; with several valid files, each is saved
        /// and the last one becomes the image. If none passes, SaveChanges runs with nothing
        /// changed.
        /// </summary>
        public ActionResult ChangePro()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            string userS = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(userS)).FirstOrDefault();

            for (int i = 0; i < Request.Files.Count; i++)
            {
                HttpPostedFileBase file = Request.Files[i];
                string fileName = Path.GetFileName(file.FileName);
                // The extension is lowered before the check, so photo.PNG gives .png and passes,
                // while any other type is skipped.
                string ext = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
                if (string.IsNullOrEmpty(fileName) || !(ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif"))
                {
                    continue;
                }
                // The client's name is replaced by a 32-hex-digit GUID plus the checked extension,
                // so uploads never reuse the sender's name and are unlikely to collide.
                fileName = Guid.NewGuid().ToString("N") + ext;
                string baseDir = Path.GetFullPath(Server.MapPath("~/Content/dp/"));
                // The trailing separator keeps the StartsWith test below from accepting a sibling
                // folder that shares the prefix, such as dp2.
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
                // The resolved path must lie inside baseDir, or the file is skipped.
                if (string.IsNullOrEmpty(fileName) || !fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                file.SaveAs(fullPath);
                // Only the bare file name is stored, not the folder.
                u.Image = fileName;
            }
            entities.SaveChanges();
            return View("ChangePic");
        }

        /// <summary>
        /// Stores an answer to the question in "ques_id" from the current user. It then builds the
        /// same ViewBag as ViewAnswers and renders that view.
        /// </summary>
        public ActionResult AddAnsw() {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            int ques_id = int.Parse(Request["ques_id"]);
            string answer = Request["answer"];
            string user = Session["Student"].ToString();

            User u1 = entities.Users.Where(x => x.FirstN.Equals(user)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            IQueryable<StudentClass> stdCC = entities.StudentClasses.Where(x => x.Student_Id == s.Id);
            // ToList runs the enrollment query before the insert; the questions are queried per
            // class after saving.
            List<StudentClass> stdC = stdCC.Select(x => x).ToList();
            List<Question> q = new List<Question>();

            Answer an = new Answer();
            an.Ans = answer;
            an.Question_Id = ques_id;
            an.User_Id = u1.Id;
            entities.Answers.Add(an);

            entities.SaveChanges();

            foreach (StudentClass sc in stdC)
            {
                IQueryable<Question> ques = entities.Questions.Where(x => x.Class_Id == sc.Class_Id).Select(x => x);
                foreach (Question qss in ques)
                {
                    q.Add(qss);
                }
            }

            // Every answer in the table is passed, not only those for the listed questions.
            List<Answer> ans = entities.Answers.Select(x => x).ToList();
            ViewBag.clss = entities.SClasses.ToList();
            ViewBag.std = entities.Students.ToList();
            ViewBag.usr = entities.Users.Select(x => x).ToList();
            ViewBag.ans = ans;
            ViewBag.question = q;

            return View("ViewAnswers");
        }

        /// <summary>
        /// Lists resources of the classes the student is enrolled in. For each resource it loads
        /// the StudentClass rows of that resource's class and adds the resource once for every row
        /// that belongs to this student.
        /// </summary>
        public ActionResult ViewResources()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string userName = Session["Student"].ToString();
            User u = entities.Users.Where(x => x.FirstN.Equals(userName)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u.Id).FirstOrDefault();
            List<Resource> resource = new List<Resource>();

            IQueryable<Resource> queryR = entities.Resources.Select(x => x);

            foreach (Resource r1 in queryR)
            {
                IQueryable<StudentClass> queryS = entities.StudentClasses.Where(x => x.Class_Id == r1.Class_Id).Select(x => x);
                foreach (StudentClass sc in queryS)
                {
                    if (sc.Student_Id == s.Id)
                    {
                        resource.Add(r1);
                    }
                }
            }

            // classlist is passed without ToList, so its query runs when the view enumerates it.
            ViewBag.classlist = entities.SClasses.Select(x => x);
            ViewBag.resource = resource;
            return View();
        }

        /// <summary>
        /// Form page; AddQ stores the question and returns this view.
        /// </summary>
        public ActionResult AddQuestion()
        {
            if (Session["Student"] == null) { 
                return RedirectToAction("Index", "Home");
            }
            return View();
        }

        /// <summary>
        /// Creates a question for the class named in "class", matched on SClass.NameOfClass; when
        /// names repeat, FirstOrDefault picks the first. The question stores the student's Student
        /// id, unlike answers and comments, which store User_Id.
        /// </summary>
        public ActionResult AddQ()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string student = Session["Student"].ToString();
            string cname = Request["class"];
            string subject = Request["subject"];
            string question = Request["question"];

            User u = entities.Users.Where(x => x.FirstN.Equals(student)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u.Id).FirstOrDefault();
            SClass c = entities.SClasses.Where(x => x.NameOfClass.Equals(cname)).FirstOrDefault();

            Question q = new Question();
            q.Class_Id = c.Id;
            q.Ques = question;
            q.Subject = subject;
            q.Student_Id = s.Id;
            entities.Questions.Add(q);
            entities.SaveChanges();

            return View("AddQuestion");
        }

        /// <summary>
        /// Gathers the questions of every enrolled class, plus all answers, users, students and
        /// classes; AddAnsw fills the same keys.
        /// </summary>
        public ActionResult ViewAnswers()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string user = Session["Student"].ToString();

            User u1 = entities.Users.Where(x => x.FirstN.Equals(user)).FirstOrDefault();
            Student s = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            IQueryable<StudentClass> stdCC = entities.StudentClasses.Where(x => x.Student_Id == s.Id);
            List<StudentClass> stdC = stdCC.Select(x => x).ToList();
            List<Question> q = new List<Question>();

            foreach (StudentClass sc in stdC)
            {
                IQueryable<Question> ques = entities.Questions.Where(x => x.Class_Id == sc.Class_Id).Select(x => x);
                foreach (Question qss in ques)
                {
                    q.Add(qss);
                }
            }

            List<Answer> ans = entities.Answers.Select(x=>x).ToList();
            ViewBag.clss = entities.SClasses.ToList();
            ViewBag.std = entities.Students.ToList();
            ViewBag.usr = entities.Users.Select(x => x).ToList();
            ViewBag.ans = ans;
            ViewBag.question = q;
            return View();
            
        }

        /// <summary>
        /// Files a join request for the class named in "CName", with Accept starting at 0. It then
        /// renders ViewClasses with the same ViewBag keys ViewClasses sets, including this
        /// student's requests, the new one among them.
        /// </summary>
        public ActionResult AddRequest()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }

            string user = Session["Student"].ToString();
            string cName = Request["CName"];

            SClass s = entities.SClasses.Where(x => x.NameOfClass.Equals(cName)).FirstOrDefault();
            User u1 = entities.Users.Where(x => x.FirstN.Equals(user)).FirstOrDefault();
            Student s1 = entities.Students.Where(x => x.User_Id == u1.Id).FirstOrDefault();
            // In these type positions Request names the entity class; elsewhere in the controller
            // Request still means the HTTP request.
            Request r = new Request();

            r.C_Id = s.Id;
            r.Std_Id = s1.Id;
            r.Accept = 0;
            
            entities.Requests.Add(r);
            entities.SaveChanges();

            ViewBag.req = entities.Requests.Where(x => x.Std_Id == s1.Id).Select(x => x).ToList();
            ViewBag.classes = entities.SClasses.Select(x => x).ToList();
            ViewBag.ins = entities.Instructors.Select(x => x).ToList();
            ViewBag.usr = entities.Users.Select(x => x).ToList();
            return View("ViewClasses");
        }

        /// <summary>
        /// Shows every class with instructor and user lists, plus only the current student's
        /// requests.
        /// </summary>
        public ActionResult ViewClasses()
        {
            if (Session["Student"] == null)
            {
                return RedirectToAction("Index", "Home");
            }
            string name = Session["Student"].ToString();
            ViewBag.classes = entities.SClasses.Select(x => x).ToList();
            ViewBag.ins = entities.Instructors.Select(x => x).ToList();
            ViewBag.usr = entities.Users.Select(x => x).ToList();
            User stdName = entities.Users.Where(x => x.FirstN.Equals(name)).FirstOrDefault();
            Student stds = entities.Students.Where(x => x.User_Id == stdName.Id).FirstOrDefault();

            // Requests are filtered by the Student id, the same key AddRequest writes into Std_Id.
            ViewBag.req = entities.Requests.Where(x => x.Std_Id == stds.Id).Select(x => x).ToList();

            return View();
        }

    }
}
