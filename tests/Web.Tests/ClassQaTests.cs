/*
 * Tests the class Q&A site over HTTP. It covers registering and signing in as a student or an
 * instructor, and a student's announcements, comments, questions, answers, likes, resources and
 * join requests. It also covers account changes and the JSON of an instructor's announcements.
 * Each test works in its own browser client from the shared WebHost and uses names from
 * Pages.Unique for the rows it creates. It then reads the Users, Questions, Answers, Likes and
 * AnsLikes tables directly with SQL to find ids or to check what a request stored. Seeded data
 * supplies the signed-in student's class with its announcement and resource.
 */
using System.IO;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The class Q&A (Home, Student, Instructor). The seeded student Sam (sam@example.org, learn1)
    /// is in Irene's class Algebra, which has an announcement and a resource.
    /// </summary>
    [Collection("Web")]
    public class ClassQaTests
    {
        private readonly WebHost web;

        public ClassQaTests(WebHost web)
        {
            this.web = web;
        }

        private System.Net.Http.HttpClient register(string firstName, string type)
        {
            var browser = web.Browser();
            // The register page is fetched with a POST, and its form posts to Home/Instructor for
            // both roles.
            Assert.Contains("action=\"/Home/Instructor\"", Pages.Post(browser, "Home/Register").Content.ReadAsStringAsync().Result);
            // The first name plus .png is passed as the uploaded picture's file name.
            var response = Pages.Upload(browser, "Home/Instructor", firstName + ".png", "FirstN", firstName, "LastN", "Lee",
                "Email", firstName + "@example.org", "Password", "pw1", "cpass", "pw1", "Gender", "female", "UserType", type);
            // The "student" type lands on the announcements and the "instructor" type on the
            // questions.
            Assert.Equal(type == "student" ? "/Student/ViewAnnouncement" : "/Instructor/ViewQuestions", Pages.Location(response));
            return browser;
        }

        private System.Net.Http.HttpClient samLoggedIn()
        {
            var browser = web.Browser();
            Assert.Equal("/Student/ViewAnnouncement", Pages.Location(Pages.Post(browser, "Home/Login", "username", "sam@example.org", "pass", "learn1")));
            return browser;
        }

        private static string picture(string firstName)
        {
            // Users.Image holds the stored picture's file name, which the tests look for under
            // Content/dp.
            return (string)Pages.Scalar("DatabaseEntities3", "SELECT Image FROM Users WHERE FirstN = @p0", firstName);
        }

        [Fact]
        public void RegisterLogInByRoleAndLogOut()
        {
            string student = Pages.Unique("Stu"), instructor = Pages.Unique("Ins");
            var browser = register(student, "student");
            Assert.True(File.Exists(Pages.SiteFile("Content/dp/" + picture(student))));
            // A signed-in student opening the home page is sent on to the announcements.
            Assert.Equal("/Student/ViewAnnouncement", Pages.Location(browser.GetAsync("Home/Index").Result));
            register(instructor, "instructor");

            // Logout shows the login form and ends the session, so the student page then redirects
            // to /Home.
            Assert.Contains("action=\"/Home/Login\"", Pages.Get(browser, "Home/Logout"));
            Assert.Equal("/Home", Pages.Location(browser.GetAsync("Student/ViewAnnouncement").Result));
            // A wrong password renders the login form again instead of redirecting.
            Assert.Contains("action=\"/Home/Login\"", Pages.Post(browser, "Home/Login", "username", student + "@example.org", "pass", "wrong").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Instructor/ViewQuestions", Pages.Location(Pages.Post(web.Browser(), "Home/Login", "username", instructor + "@example.org", "pass", "pw1")));
            Assert.Equal("/Student/ViewAnnouncement", Pages.Location(Pages.Post(browser, "Home/Login", "username", student + "@example.org", "pass", "pw1")));
        }

        [Fact]
        public void AStudentSeesTheAnnouncementsOfTheirClassesAndComments()
        {
            var browser = samLoggedIn();
            string page = Pages.Get(browser, "Student/ViewAnnouncement");
            Assert.Contains("The first quiz is on Monday.", page);
            Assert.Contains("Algebra, Irene Ingram", page);

            string first = Pages.Unique("first"), second = Pages.Unique("second");
            // The reply page shows the commenter's first name, a colon and the comment; both
            // comment actions are checked the same way.
            Assert.Contains("Sam: " + first, Pages.Post(browser, "Student/Announcement", "name", "1", "1+1", first).Content.ReadAsStringAsync().Result);
            Assert.Contains("Sam: " + second, Pages.Post(browser, "Student/AddComments", "announcement_id", "1", "comment", second).Content.ReadAsStringAsync().Result);
            // A newly registered student is in no class, so the seeded announcement's subject does
            // not appear.
            Assert.DoesNotContain("Quiz", Pages.Get(register(Pages.Unique("New"), "student"), "Student/ViewAnnouncement"));
        }

        [Fact]
        public void AskAnswerAndLikeAQuestionThatTheInstructorSees()
        {
            var browser = samLoggedIn();
            string question = Pages.Unique("What is a limit? ");
            Pages.Post(browser, "Student/AddQ", "class", "Algebra", "subject", "Limits", "question", question);
            string page = Pages.Get(browser, "Student/ViewAnswers");
            Assert.Contains(question, page);
            // The question's id is found by its unique text and used in the like URLs below.
            long id = (long)Pages.Scalar("DatabaseEntities3", "SELECT Id FROM Questions WHERE Ques = @p0", question);

            string answer = Pages.Unique("A value approached ");
            Assert.Contains("Sam: " + answer, Pages.Post(browser, "Student/AddAnsw", "ques_id", id.ToString(), "answer", answer).Content.ReadAsStringAsync().Result);
            long answerId = (long)Pages.Scalar("DatabaseEntities3", "SELECT Id FROM Answers WHERE Ans = @p0", answer);

            // The template is filled with a like table and its key column; the user id is fixed in
            // the text, and the question or answer id goes in as @p0.
            const string status = "SELECT Status FROM {0} WHERE {1} = @p0 AND User_Id = 2";
            Pages.Get(browser, "Student/Like?name=" + id);
            // Like stores status 1 and Unlike sets it back to 0; the answer likes follow the same
            // pattern.
            Assert.Equal(1L, Pages.Scalar("DatabaseEntities3", string.Format(status, "Likes", "Ques_Id"), id));
            Pages.Get(browser, "Student/Unlike?name=" + id);
            Assert.Equal(0L, Pages.Scalar("DatabaseEntities3", string.Format(status, "Likes", "Ques_Id"), id));
            Pages.Get(browser, "Student/AnsLike?name=" + answerId);
            Assert.Equal(1L, Pages.Scalar("DatabaseEntities3", string.Format(status, "AnsLikes", "Ans_Id"), answerId));
            Pages.Get(browser, "Student/AnsUnlike?name=" + answerId);
            Assert.Equal(0L, Pages.Scalar("DatabaseEntities3", string.Format(status, "AnsLikes", "Ans_Id"), answerId));

            var irene = web.Browser();
            Pages.Post(irene, "Home/Login", "username", "irene@example.org", "pass", "teach1");
            Assert.Contains(question, Pages.Get(irene, "Instructor/ViewQuestions"));
            // An instructor of no class does not see the question, while the class's instructor
            // above does.
            Assert.DoesNotContain(question, Pages.Get(register(Pages.Unique("Other"), "instructor"), "Instructor/ViewQuestions"));
        }

        [Fact]
        public void ResourcesAndClassesWithARequestToJoin()
        {
            var browser = samLoggedIn();
            Assert.Contains("<td>Algebra</td><td>Notes</td><td>Chapter 1: linear equations</td>", Pages.Get(browser, "Student/ViewResources"));

            var newcomer = register(Pages.Unique("Joiner"), "student");
            Assert.DoesNotContain("Chapter 1", Pages.Get(newcomer, "Student/ViewResources"));
            Assert.DoesNotContain("asked", Pages.Get(newcomer, "Student/ViewClasses"));
            // Before the request, the class page shows no request; AddRequest answers with the
            // class list, where the row now reads asked.
            Assert.Contains("<td>asked</td>", Pages.Post(newcomer, "Student/AddRequest", "CName", "Algebra").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ChangePasswordEmailAndPicture()
        {
            string name = Pages.Unique("Changer");
            var browser = register(name, "student");
            // This first change has a mismatched confirmation; the login below shows only that the
            // password ends as pw2 and the e-mail ends with the new domain.
            Pages.Post(browser, "Student/ChangeP", "password", "pw1", "new_password", "pw2", "confirm_password", "other");
            Pages.Post(browser, "Student/ChangeP", "password", "pw1", "new_password", "pw2", "confirm_password", "pw2");
            Pages.Post(browser, "Student/ChangeU", "username", name + "@example.org", "new_username", name + "@example.com", "confirm_username", name + "@example.com");
            Assert.Equal("/Student/ViewAnnouncement", Pages.Location(Pages.Post(web.Browser(), "Home/Login", "username", name + "@example.com", "pass", "pw2")));

            string before = picture(name);
            Assert.Contains("Change picture", Pages.Upload(browser, "Student/ChangePro", name + ".png").Content.ReadAsStringAsync().Result);
            // Uploading a new picture changes the stored file name, and the new file exists.
            Assert.NotEqual(before, picture(name));
            Assert.True(File.Exists(Pages.SiteFile("Content/dp/" + picture(name))));
        }

        [Fact]
        public void AnInstructorsAnnouncementsAsJson()
        {
            // Without a signed-in session, the JSON is an empty array.
            Assert.Equal("[]", Pages.Get(web.Browser(), "Student/GetJsonData?ins=Irene"));
            string json = Pages.Get(samLoggedIn(), "Student/GetJsonData?ins=Irene");
            Assert.StartsWith("[{", json);
            // Property names follow the stored fields, such as Announcement1 and Class_Id.
            Assert.Contains("\"Subject\":\"Quiz\",\"Announcement1\":\"The first quiz is on Monday.\",\"Class_Id\":1", json);
        }
    }
}
