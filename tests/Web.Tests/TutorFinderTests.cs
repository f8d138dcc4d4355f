/*
 * Tests exercise the tutor finder at the host's root over HTTP, each client keeping its own cookie
 * session. Registration signs the new tutor in on the registering client, so later calls on that
 * client act as that tutor, while a fresh client is anonymous. Subjects are chosen by posting
 * "yes" under option fields, and the JSON from Search/search shows which tutors each subject
 * lists. Database state is read back through Pages.Scalar, and a separate test runs the tester
 * program and checks its exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The tutor finder over HTTP, as a browser uses it. Each test registers tutors of its own,
    /// with names no other run uses.
    /// </summary>
    [Collection("Web")]
    public class TutorFinderTests
    {
        /// <summary>
        /// The fixture of the "Web" collection, shared with the jobs portal tests.
        /// </summary>
        private readonly WebHost web;

        public TutorFinderTests(WebHost web)
        {
            this.web = web;
        }

        /// <summary>
        /// Every tutor gets the surname "Smith". Each option name becomes a field set to "yes". The
        /// file part is named after the tutor with ".png".
        /// </summary>
        private static HttpResponseMessage register(HttpClient browser, string name, string password, byte[] picture, params string[] options)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent("Smith"), "sname");
            form.Add(new StringContent(password), "password");
            foreach (var option in options)
                form.Add(new StringContent("yes"), option);
            // A null picture sends no file part, and the tutor's imagename stays null.
            if (picture != null)
                form.Add(new ByteArrayContent(picture), "file", name + ".png");
            return browser.PostAsync("Register/registerOn", form).Result;
        }

        [Fact]
        public void RegistrationWithAndWithoutAPicture()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Register/registerOn\"", Pages.Get(browser, "Register/registration"));

            string plain = Pages.Unique("plain");
            var response = register(browser, plain, "secret", null, "option1");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/Home/index", response.Headers.Location.OriginalString);
            // Search answers with JSON; the test pairs option1 with the "math" subject.
            Assert.Contains("\"name\":\"" + plain + "\",\"sname\":\"Smith\"", Pages.Get(browser, "Search/search?name=math"));
            // Looks only at the JSON after the tutor's name, where this entry's imagename follows.
            Assert.Contains("\"imagename\":null", Pages.Get(browser, "Search/search?name=math").Split(new[] { plain }, StringSplitOptions.None)[1]);

            string pictured = Pages.Unique("pictured");
            register(browser, pictured, "secret", new byte[] { 137, 80, 78, 71 }, "option13");
            // The picture is saved under src/Project/images/Tpic as the name sent with the file.
            Assert.True(File.Exists(Path.Combine(WebHost.Root, "001_Project/src/Project/images/Tpic", pictured + ".png")));
            Assert.Contains("\"imagename\":\"" + pictured + ".png\"", Pages.Get(browser, "Search/search?name=java"));
            // CheckUserName answers "true" for a taken name and "false" for an unused one.
            Assert.Equal("true", Pages.Get(browser, "Register/CheckUserName?name=" + pictured));
            Assert.Equal("false", Pages.Get(browser, "Register/CheckUserName?name=" + Pages.Unique("nobody")));
        }

        [Fact]
        public void SignInWithAWrongThenTheRightPassword()
        {
            var browser = web.Browser();
            string name = Pages.Unique("signer");
            register(browser, name, "right1", null);

            var wrong = Pages.Post(browser, "Signin/signon", "name", name, "password", "wrong1");
            // A wrong password redirects to signinA, which carries the error message.
            Assert.Equal("/Signin/signinA", wrong.Headers.Location.OriginalString);
            Assert.Contains("The name or the password is wrong.", Pages.Get(browser, "Signin/signinA"));

            // The registering client is already signed in, so a fresh client is needed to prove
            // that the sign-in itself works.
            var fresh = web.Browser();
            var right = Pages.Post(fresh, "Signin/signon", "name", name, "password", "right1");
            Assert.Equal("/Home/index", right.Headers.Location.OriginalString);
            Assert.Contains("value=\"" + name + "\"", Pages.Get(fresh, "Update/update"));
        }

        [Fact]
        public void UpdateChangesTheSignedInTutorsPage()
        {
            var browser = web.Browser();
            string name = Pages.Unique("updater");
            register(browser, name, "pw", null, "option2");
            Assert.Contains("value=\"Smith\"", Pages.Get(browser, "Update/update"));

            var form = new MultipartFormDataContent();
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent("Jones"), "sname");
            form.Add(new StringContent("pw"), "password");
            form.Add(new StringContent("yes"), "option3");
            // The update sends only option3. The tutor then appears under science and no longer
            // under english, so the subjects are replaced rather than added to.
            Assert.Equal("/Home/tutorPage", browser.PostAsync("Update/updateOn", form).Result.Headers.Location.OriginalString);
            Assert.Contains("value=\"Jones\"", Pages.Get(browser, "Update/update"));
            Assert.Contains(name, Pages.Get(browser, "Search/search?name=science"));
            Assert.DoesNotContain(name, Pages.Get(browser, "Search/search?name=english"));
        }

        [Fact]
        public void TheSignedInTutorsOwnPage()
        {
            var browser = web.Browser();
            string name = Pages.Unique("own");
            register(browser, name, "pw", null, "option4");
            Assert.Contains("<tr><th>Name</th><td>" + name + " Smith</td></tr>", Pages.Get(browser, "Home/tutorPage"));
            // An anonymous client gets a sign-in link after the page's first heading instead of a
            // tutor's details.
            Assert.Contains("href=\"/Signin/signin\"", Pages.Get(web.Browser(), "Home/tutorPage").Split(new[] { "<h1>" }, StringSplitOptions.None)[1]);
        }

        [Fact]
        public void DeleteRemovesTheSignedInTutor()
        {
            var browser = web.Browser();
            string name = Pages.Unique("leaver");
            register(browser, name, "pw", null, "option5");
            Assert.Contains(name, Pages.Get(browser, "Search/search?name=chemistry"));
            // A GET deletes the signed-in tutor, and afterwards the same credentials are refused.
            Assert.Contains("Your tutor page is deleted", Pages.Get(browser, "Delete/delete"));
            Assert.DoesNotContain(name, Pages.Get(browser, "Search/search?name=chemistry"));
            Assert.Equal("/Signin/signinA", Pages.Post(web.Browser(), "Signin/signon", "name", name, "password", "pw").Headers.Location.OriginalString);
        }

        [Fact]
        public void FindOffersEachSubjectAndSearchListsItsTutors()
        {
            var browser = web.Browser();
            string page = Pages.Get(browser, "Find/findtutor");
            Assert.Contains("action=\"/Search/search\"", page);
            Assert.Contains("<option>c++</option>", page);

            string first = Pages.Unique("cplus"), second = Pages.Unique("python");
            register(browser, first, "pw", null, "option12");
            // The second tutor registers on its own client, so the first client stays signed in as
            // the first tutor.
            register(web.Browser(), second, "pw", null, "option12", "option14");
            // Escaping turns "c++" into "c%2B%2B", so the plus signs are not read as spaces.
            string cplus = Pages.Get(browser, "Search/search?name=" + Uri.EscapeDataString("c++"));
            Assert.Contains(first, cplus);
            Assert.Contains(second, cplus);
            string python = Pages.Get(browser, "Search/search?name=python");
            Assert.DoesNotContain(first, python);
            Assert.Contains(second, python);
            // A subject that no tutor has gives an empty JSON array.
            Assert.Equal("[]", Pages.Get(browser, "Search/search?name=cooking"));
        }

        [Fact]
        public void ContactSendsTheMessage()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Contact/sending\"", Pages.Get(browser, "Contact/contact"));
            string email = Pages.Unique("c") + "@example.org";
            var response = Pages.Post(browser, "Contact/sending", "country", "Norway", "Phone", "123", "Email", email, "UAN", "42");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            // The row is read from TutorDbEntities6.sqlite under src/Project/App_Data. SQLite's ||
            // joins the fields, so "Norway", "123" and "42" give "Norway 123 42".
            Assert.Equal("Norway 123 42", Pages.Scalar("TutorDbEntities6", "SELECT country || ' ' || Phone || ' ' || UAN FROM contacts WHERE Email = @p0", email));
            Assert.Equal("/Home/index", response.Headers.Location.OriginalString);
            Assert.Contains("<h1>Welcome</h1>", Pages.Get(browser, "Home/index"));
        }
    }

    /// <summary>
    /// Without the collection attribute this class needs no WebHost and starts none.
    /// </summary>
    public class TesterTests
    {
        [Fact]
        public void TesterStartsAndExits0()
        {
            // Runs the built tester.exe under mono and waits for it to exit; any exit code other
            // than 0 fails the test.
            var tester = Process.Start(new ProcessStartInfo("mono", Path.Combine(WebHost.Root, "002_tester/src/bin/Debug/net48/tester.exe")) { UseShellExecute = false });
            tester.WaitForExit();
            Assert.Equal(0, tester.ExitCode);
        }
    }
}
