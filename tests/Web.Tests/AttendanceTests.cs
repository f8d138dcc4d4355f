/*
 * Tests the teacher attendance site over HTTP against the shared WebHost. Each test signs in as
 * the seeded teacher and checks both the rendered pages and the attendances table, which it reads
 * directly with SQL. Counter checks read the values first and compare deltas, so they hold however
 * often the shared database was used before.
 */
using System.IO;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The attendance site (Teacher). Seeded: the teacher tahir (teach1) with the course OOP and
    /// its students s101 and s102.
    /// </summary>
    [Collection("Web")]
    public class AttendanceTests
    {
        /// <summary>
        /// Supplied by xUnit through the constructor; classes in the "Web" collection share it and
        /// do not run in parallel with each other.
        /// </summary>
        private readonly WebHost web;

        public AttendanceTests(WebHost web)
        {
            this.web = web;
        }

        private System.Net.Http.HttpClient teacher()
        {
            var browser = web.Browser();
            // The teacher home must link to the course's attendance page, with & written as &amp;
            // in the HTML; the returned client is then used for the signed-in pages.
            Assert.Contains("/Teacher/Attendance?n=tahir&amp;c=OOP", Pages.Post(browser, "Teacher/TeacherHome", "teachername", "tahir", "teacherpass", "teach1").Content.ReadAsStringAsync().Result);
            return browser;
        }

        private static long count(string column, string student)
        {
            // The column name is placed into the SQL text while the student id goes in as @p0; the
            // scalar is cast to long.
            return (long)Pages.Scalar("EVROTRAEntities8", "SELECT " + column + " FROM attendances WHERE studentId = @p0 AND courseId = 'OOP'", student);
        }

        [Fact]
        public void LogInToTheCoursesAndLogOut()
        {
            Assert.Contains("teachername", Pages.Get(web.Browser(), "Home/Index"));
            Assert.Equal("/Home", Pages.Location(Pages.Post(web.Browser(), "Teacher/TeacherHome", "teachername", "tahir", "teacherpass", "wrong")));
            var browser = teacher();
            Assert.Contains("<td>OOP</td><td>Fall</td><td>theory</td>", Pages.Get(browser, "Teacher/TeacherHome"));
            Assert.Contains("<h1>View1</h1>", Pages.Get(browser, "Teacher/View1"));
            // Logout redirects to a lowercase /home, and afterwards the teacher home redirects to
            // /Home as it does for a visitor.
            Assert.Equal("/home", Pages.Location(browser.GetAsync("Teacher/logout").Result));
            Assert.Equal("/Home", Pages.Location(browser.GetAsync("Teacher/TeacherHome").Result));
        }

        [Fact]
        public void MarkingAttendanceCountsPresentsAndAbsents()
        {
            var browser = teacher();
            Assert.Contains("name=\"marked\" value=\"s102\"", Pages.Get(browser, "Teacher/Attendance?n=tahir&c=OOP"));
            long present = count("presents", "s101"), absent = count("absents", "s102"), absentBoth = count("absents", "s101");
            // Only s101 is marked, so s101 gains a present and the unmarked s102 gains an absent.
            Pages.Post(browser, "Teacher/Attendance", "marked", "s101", "tname", "tahir", "course", "OOP");
            Assert.Equal(present + 1, count("presents", "s101"));
            Assert.Equal(absent + 1, count("absents", "s102"));
            // With nobody marked, both students gain an absent, which puts s102 two above the
            // value read before the first post.
            Pages.Post(browser, "Teacher/Attendance", "tname", "tahir", "course", "OOP");
            Assert.Equal(absentBoth + 1, count("absents", "s101"));
            Assert.Equal(absent + 2, count("absents", "s102"));
        }

        [Fact]
        public void GradesAndEditingOne()
        {
            var browser = teacher();
            Assert.Contains("/Teacher/Edit?n=s102&amp;c=OOP&amp;t=tahir", Pages.Get(browser, "Teacher/Grades?n=tahir&c=OOP"));
            Assert.Contains("name=\"r\" value=\"s102\"", Pages.Get(browser, "Teacher/Edit?n=s102&c=OOP&t=tahir"));
            // A mark from 0 to 49 taken from the clock, so a repeated run usually writes a value
            // different from the last one.
            string mid = (System.DateTime.Now.Millisecond % 50).ToString();
            Pages.Post(browser, "Teacher/Edit", "c", "OOP", "r", "s102", "t", "tahir", "mid", mid, "final", "33", "sessional", "11");
            Assert.Contains("<td>s102</td><td>" + mid + "</td><td>33</td><td>11</td>", Pages.Get(browser, "Teacher/Grades?n=tahir&c=OOP"));
        }

        [Fact]
        public void CsvUploadAndTheNameCheck()
        {
            var browser = teacher();
            string name = Pages.Unique("marks");
            // Save redirects to the teacher home and stores the upload as Files/<name>.csv under
            // the site.
            Assert.Equal("/Teacher/TeacherHome", Pages.Location(Pages.Upload(browser, "Teacher/Save", name)));
            Assert.True(File.Exists(Pages.SiteFile("Files/" + name + ".csv")));
            // CheckUserName answers with the bare text true or false.
            Assert.Equal("true", Pages.Get(browser, "Teacher/CheckUserName?teachername=tahir"));
            Assert.Equal("false", Pages.Get(browser, "Teacher/CheckUserName?teachername=nobody"));
        }
    }

    /// <summary>
    /// The e-library's pages (Tutorials).
    /// </summary>
    [Collection("Web")]
    public class ELibraryTests
    {
        private readonly WebHost web;

        public ELibraryTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void ItsThreePages()
        {
            var browser = web.Browser();
            Assert.Contains("<h1>Tutorials</h1>", Pages.Get(browser, "Tutorials/Index"));
            Assert.Contains("<h1>Download Books</h1>", Pages.Get(browser, "Tutorials/DownloadBooks"));
            Assert.Contains("<h1>Read Books Online</h1>", Pages.Get(browser, "Tutorials/ReadBooksOnline"));
        }
    }
}
