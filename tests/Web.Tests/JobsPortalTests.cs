/*
 * Tests drive the jobs portal over HTTP and check its pages, redirects and database rows. Each
 * client from WebHost.Browser keeps its own cookies and does not follow redirects, so a client
 * stands for one logged-in session and the Location of each 302 can be checked. The helpers
 * register an employer or applicant, log them in, and post jobs, reading new ids back from the
 * portal's SQLite file through Pages.Scalar. Names come from Pages.Unique, so tests that share the
 * same databases across runs never collide on emails, titles or categories.
 */
using System.IO;
using System.Net.Http;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The jobs portal, the web app of src/UI at /ui/ (Home, Admin for employers, Client for
    /// applicants, webAdminn for the site admin). Seeded: the site admin admin@jobs.example.org
    /// (admin1) and the categories IT (1) and Marketing (2).
    /// </summary>
    [Collection("Web")]
    public class JobsPortalTests
    {
        // The portal's database, beside the Project app's.
        private const string database = "../../UI/App_Data/Database1Entities4";

        /// <summary>
        /// Shared fixture of the "Web" collection, injected by xUnit, so every test here talks to
        /// the same running host.
        /// </summary>
        private readonly WebHost web;

        public JobsPortalTests(WebHost web)
        {
            this.web = web;
        }

        /// <summary>
        /// Uses a fresh client, so the login's session cookie belongs only to the returned client.
        /// </summary>
        private HttpClient logIn(string email, string password, string landing)
        {
            var browser = web.Browser();
            // Pages.Location also asserts a 302, so a failed login, which answers with the form
            // itself, fails here.
            Assert.Equal(landing, Pages.Location(Pages.Post(browser, "ui/Home/ValidateLogin", "email", email, "Password", password)));
            return browser;
        }

        private HttpClient employer(string name)
        {
            Assert.Equal("/ui/Admin/Welcome", Pages.Location(Pages.Post(web.Browser(), "ui/Admin/Registered", "company", name, "displayName", name + " HR",
                "Name", name, "email", name + "@example.org", "counrty", "PK", "city", "Lahore", "Password", "emp1")));
            return logIn(name + "@example.org", "emp1", "/ui/Admin/Welcome");
        }

        private HttpClient applicant(string name, string category)
        {
            var browser = web.Browser();
            // Registration answers with the welcome page rather than a redirect. InterestCat
            // chooses which category's postings reach this applicant's notifications.
            Assert.Contains("<h1>Welcome </h1>", Pages.Upload(browser, "ui/Client/Registered", name + ".pdf", "fname", "Peter", "lname", "Parker", "DisplayName", name,
                "email", name + "@example.org", "Password", "app1", "address", "Queens", "qualfication", "BSc", "InterestCat", category).Content.ReadAsStringAsync().Result);
            // The uploaded CV is stored under src/UI/CV with the file name as sent.
            Assert.True(File.Exists(Path.Combine(WebHost.Root, "001_Project/src/UI/CV", name + ".pdf")));
            return logIn(name + "@example.org", "app1", "/ui/Client");
        }

        /// <summary>
        /// Static because it needs only the employer's client; the job's other fields are fixed.
        /// </summary>
        private static string post(HttpClient employer, string title, string category, string location, string salary)
        {
            Assert.Contains("<h1>Welcome", Pages.Post(employer, "ui/Admin/ConfirmPosting", "CID", category, "description", "Work", "jobTitle", title, "location", location,
                "date", "2026-12-14", "IsAdmin", "0", "company", "Acme", "quanlification", "BSc", "deadLine", "2027-01-14", "salaryOffered", salary).Content.ReadAsStringAsync().Result);
            // Titles are unique, so exactly one row matches. Scalar resolves the path against
            // src/Project/App_Data, so "../../UI/App_Data/Database1Entities4" reaches
            // src/UI/App_Data/Database1Entities4.sqlite. The id comes back as a string for use in
            // query strings.
            return Pages.Scalar(database, "SELECT Id FROM JobInfoes WHERE jobTitle = @p0", title).ToString();
        }

        [Fact]
        public void LandingLoginPerRoleAndLogOff()
        {
            var browser = web.Browser();
            Assert.Contains("<h1>Jobs portal</h1>", Pages.Get(browser, "ui/Home/Index"));
            Assert.Contains("action=\"/ui/Home/ValidateLogin\"", Pages.Get(browser, "ui/Home/Login"));
            // A failed login answers 200 with the login form again, not a redirect.
            Assert.Contains("action=\"/ui/Home/ValidateLogin\"", Pages.Post(browser, "ui/Home/ValidateLogin", "email", "nobody@example.org", "Password", "x").Content.ReadAsStringAsync().Result);
            var admin = logIn("admin@jobs.example.org", "admin1", "/ui/webAdminn/admin");
            Assert.Contains("Site admin", Pages.Get(admin, "ui/Home/Index"));
            // The same client that saw "Site admin" loses it after LogOff, so the role really
            // lives in the session.
            Assert.Equal("/ui/", Pages.Location(admin.GetAsync("ui/Home/LogOff").Result));
            Assert.DoesNotContain("Site admin", Pages.Get(admin, "ui/Home/Index"));
            string company = Pages.Unique("acme");
            Assert.Contains("<h1>Welcome " + company + " HR</h1>", Pages.Get(employer(company), "ui/Admin/Welcome"));
        }

        [Fact]
        public void SearchAllJobsFilteredAndByTitle()
        {
            var acme = employer(Pages.Unique("acme"));
            string it = Pages.Unique("Developer"), marketing = Pages.Unique("Marketer");
            post(acme, it, "1", "Lahore", "900");
            post(acme, marketing, "2", "Karachi", "500");
            var browser = web.Browser();
            // Category 2 is seeded, so the search form lists it without any setup.
            Assert.Contains("<option value=\"2\">Marketing</option>", Pages.Get(browser, "ui/Home/searchJob"));
            string all = Pages.Get(browser, "ui/Home/allJobList");
            Assert.Contains(it, all);
            Assert.Contains(marketing, all);
            // Category 2, location Karachi, salary from 400 with no upper bound: the 500 job in
            // Karachi matches. The IT job is category 1, so it must be absent.
            string filtered = Pages.Post(browser, "ui/Home/jobList", "CID", "2", "location", "Karachi", "from", "400", "to", "").Content.ReadAsStringAsync().Result;
            Assert.Contains(marketing, filtered);
            Assert.DoesNotContain(it, filtered);
            // The test expects "0" for CID and location to leave those unfiltered, so only the
            // floor of 600 applies and the 500 job drops out.
            Assert.DoesNotContain(marketing, Pages.Post(browser, "ui/Home/jobList", "CID", "0", "location", "0", "from", "600", "to", "").Content.ReadAsStringAsync().Result);
            // jobListHeader takes a job title in its jobId parameter, not a numeric id.
            string byTitle = Pages.Get(browser, "ui/Home/jobListHeader?jobId=" + it);
            Assert.Contains(it, byTitle);
            Assert.DoesNotContain(marketing, byTitle);
        }

        [Fact]
        public void EmployerPostsUpdatesAndDeletesAJob()
        {
            var acme = employer(Pages.Unique("acme"));
            Assert.Contains("<option value=\"1\">IT</option>", Pages.Get(acme, "ui/Admin/PostJob"));
            // A bare "true" comes back for an email that no account uses.
            Assert.Equal("true", Pages.Get(acme, "ui/Admin/CheckUserName?email=someone@example.org"));
            string title = Pages.Unique("Tester");
            string id = post(acme, title, "1", "Lahore", "700");
            // The edit form is filled in from the stored job.
            Assert.Contains("name=\"jobTitle\" value=\"" + title + "\"", Pages.Get(acme, "ui/Admin/updateJob?id=" + id));
            // A GET is enough to delete; the welcome page is returned rather than a redirect.
            Assert.Contains("<h1>Welcome", Pages.Get(acme, "ui/Admin/deleteJob?id=" + id));
            Assert.DoesNotContain(title, Pages.Get(acme, "ui/Home/allJobList"));
        }

        [Fact]
        public void ApplicantRegistersIsNotifiedAppliesAndChangesTheProfile()
        {
            string name = Pages.Unique("pete");
            var pete = applicant(name, "1");
            Assert.Contains("<h1>Welcome " + name + "</h1>", Pages.Get(pete, "ui/Client/Index"));
            var acme = employer(Pages.Unique("acme"));
            string title = Pages.Unique("Developer");
            string id = post(acme, title, "1", "Lahore", "900");
            string marketing = Pages.Unique("Marketer");
            post(acme, marketing, "2", "Karachi", "500");
            post(acme, Pages.Unique("Tester"), "1", "Lahore", "700");
            string notifications = Pages.Get(pete, "ui/Client/getAllNotification");
            // Splitting on the title's link text gives two pieces for exactly one occurrence. The
            // notification therefore lists the IT job once, while the category-2 job is left out
            // for an applicant interested in category 1.
            Assert.Equal(2, notifications.Split(new[] { ">" + title + "</a>" }, System.StringSplitOptions.None).Length);
            Assert.DoesNotContain(marketing, notifications);

            // Applying redirects the applicant to the public job list.
            Assert.Equal("/ui/Home/allJobList", Pages.Location(pete.GetAsync("ui/Client/ApplyFor/" + id).Result));
            // Scalar turns an int result into a long, so 1L compares equal. The id is parsed
            // because Jid is matched as a number.
            Assert.Equal(1L, Pages.Scalar(database, "SELECT COUNT(*) FROM JobApplicants WHERE Jid = @p0", long.Parse(id)));
            // An employer's session is sent to the login page, so only applicants can apply.
            Assert.Equal("/ui/Home/Login", Pages.Location(acme.GetAsync("ui/Client/ApplyFor/" + id).Result));

            string profile = Pages.Get(pete, "ui/Client/changeProfile");
            // Takes the hidden Id input's value: the text after `name="Id" value="` up to the next
            // quote, e.g. "17".
            string applicantId = profile.Split(new[] { "name=\"Id\" value=\"" }, System.StringSplitOptions.None)[1].Split('"')[0];
            Pages.Upload(pete, "ui/Client/updateConfirm", name + "-2.pdf", "Id", applicantId, "fname", "Peter", "lname", "Parker", "DisplayName", name,
                "email", name + "@example.org", "address", "Queens", "qualfication", "MSc", "InterestCat", "2");
            // The profile now links the newly uploaded CV, so the update replaced the file name.
            Assert.Contains("/ui/CV/" + name + "-2.pdf", Pages.Get(pete, "ui/Client/changeProfile"));
        }

        [Fact]
        public void ChangePasswordForEachRole()
        {
            string name = Pages.Unique("pw");
            var pete = applicant(name, "1");
            // A password change redirects each role back to its own landing page.
            Assert.Equal("/ui/Client", Pages.Location(Pages.Post(pete, "ui/Home/confirmChange", "oldpassword", "app1", "newpassword", "app2")));
            logIn(name + "@example.org", "app2", "/ui/Client");
            // The "e" suffix gives the employer an email distinct from the applicant's.
            var acme = employer(name + "e");
            // The response is not checked. The next line shows that a wrong old password left emp1
            // in force.
            Pages.Post(acme, "ui/Home/confirmChange", "oldpassword", "wrong", "newpassword", "emp3");
            Assert.Equal("/ui/Admin/Welcome", Pages.Location(Pages.Post(acme, "ui/Home/confirmChange", "oldpassword", "emp1", "newpassword", "emp2")));
            logIn(name + "e@example.org", "emp2", "/ui/Admin/Welcome");

            var admin = logIn("admin@jobs.example.org", "admin1", "/ui/webAdminn/admin");
            // The admin account's email goes in the "name" field. The new admin logs in on the
            // next line with the password set here.
            Pages.Post(admin, "ui/webAdminn/RegisterAdmin", "name", name + "@jobs.example.org", "Password", "adm1", "DisplayName", name, "Contact", "1");
            var other = logIn(name + "@jobs.example.org", "adm1", "/ui/webAdminn/admin");
            Assert.Equal("/ui/webAdminn/admin", Pages.Location(Pages.Post(other, "ui/Home/confirmChange", "oldpassword", "adm1", "newpassword", "adm2")));
            logIn(name + "@jobs.example.org", "adm2", "/ui/webAdminn/admin");
        }

        [Fact]
        public void CommentsAndInformationPages()
        {
            var browser = web.Browser();
            string message = Pages.Unique("Any jobs in Multan? ");
            // Sending a contact message answers with the home page. The unique message picks out
            // this run's row below.
            Assert.Contains("<h1>Jobs portal</h1>", Pages.Post(browser, "ui/Home/sendContact", "Name", "Visitor", "Email", "v@example.org", "contactType", "Question", "Message", message).Content.ReadAsStringAsync().Result);
            // Comments are listed one row per message: name, email, type, then the message.
            Assert.Contains("<td>Visitor</td><td>v@example.org</td><td>Question</td><td>" + message + "</td>", Pages.Get(browser, "ui/Home/getComment"));
            Assert.Contains("<h1>Forgot your password</h1>", Pages.Get(browser, "ui/Home/forgetPassword"));
            Assert.Contains("<h1>About us</h1>", Pages.Get(browser, "ui/Home/AboutUs"));
            Assert.Contains("action=\"/ui/Home/sendContact\"", Pages.Get(browser, "ui/Home/Contact"));
        }

        [Fact]
        public void SiteAdminAddsListsAndSearches()
        {
            var admin = logIn("admin@jobs.example.org", "admin1", "/ui/webAdminn/admin");
            string name = Pages.Unique("adm");
            // Without an admin session RegisterAdmin redirects to the login page, so nothing is
            // added.
            Assert.Equal("/ui/Home/Login", Pages.Location(Pages.Post(web.Browser(), "ui/webAdminn/RegisterAdmin", "name", name, "Password", "pw")));
            Assert.Contains("<h1>Site admin</h1>", Pages.Post(admin, "ui/webAdminn/RegisterAdmin", "name", name + "@jobs.example.org", "Password", "pw", "DisplayName", name, "Contact", "123").Content.ReadAsStringAsync().Result);
            Assert.Contains("<td>" + name + "@jobs.example.org</td><td>" + name + "</td>", Pages.Get(admin, "ui/webAdminn/ShowAdmin"));
            // Search takes the full email in "name".
            Assert.Contains("<td>" + name + "</td>", Pages.Get(admin, "ui/webAdminn/ConformAdmSearching?name=" + name + "@jobs.example.org"));

            string category = Pages.Unique("Cat");
            // The category text is sent as "category1".
            Pages.Post(admin, "ui/webAdminn/RegisterCategory", "category1", category);
            Assert.Contains("<td>" + category + "</td>", Pages.Get(admin, "ui/webAdminn/ShowCategory"));
            Assert.Contains("<td>" + category + "</td>", Pages.Get(admin, "ui/webAdminn/ConformCatSearching?name=" + category));

            string company = Pages.Unique("acme");
            // The employer registers through its own client. The admin's list shows company and
            // display name in adjacent cells.
            employer(company);
            Assert.Contains("<td>" + company + "</td><td>" + company + " HR</td>", Pages.Get(admin, "ui/webAdminn/ShowEmployer"));
            Assert.Contains("<td>" + company + "</td>", Pages.Get(admin, "ui/webAdminn/ConformEmpSearching?name=" + company));
            string person = Pages.Unique("pete");
            applicant(person, "2");
            Assert.Contains("<td>" + person + "</td>", Pages.Get(admin, "ui/webAdminn/ShowEmployees"));
            Assert.Contains("<td>" + person + "</td>", Pages.Get(admin, "ui/webAdminn/ConformAppSearching?name=" + person));

            // These admin links only redirect to the public registration forms of each role.
            Assert.Equal("/ui/Admin/Register", Pages.Location(admin.GetAsync("ui/webAdminn/AddEmployer").Result));
            Assert.Equal("/ui/Client/registerProfile", Pages.Location(admin.GetAsync("ui/webAdminn/AddEmployee").Result));
            Assert.Contains("action=\"/ui/webAdminn/ConformEmpSearching\"", Pages.Get(admin, "ui/webAdminn/SearchEmployer"));
        }
    }
}
