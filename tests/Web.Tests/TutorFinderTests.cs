using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Mono.Data.Sqlite;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The tutor finder over HTTP, as a browser uses it. Each test registers tutors of its own,
    /// with names no other run uses.
    /// </summary>
    public class TutorFinderTests : IClassFixture<WebHost>
    {
        private readonly WebHost web;

        public TutorFinderTests(WebHost web)
        {
            this.web = web;
        }

        private static string unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static HttpResponseMessage register(HttpClient browser, string name, string password, byte[] picture, params string[] options)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent("Smith"), "sname");
            form.Add(new StringContent(password), "password");
            foreach (var option in options)
                form.Add(new StringContent("yes"), option);
            if (picture != null)
                form.Add(new ByteArrayContent(picture), "file", name + ".png");
            return browser.PostAsync("Register/registerOn", form).Result;
        }

        private static HttpResponseMessage post(HttpClient browser, string path, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            return browser.PostAsync(path, new FormUrlEncodedContent(pairs)).Result;
        }

        private static string get(HttpClient browser, string path)
        {
            var response = browser.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void RegistrationWithAndWithoutAPicture()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Register/registerOn\"", get(browser, "Register/registration"));

            string plain = unique("plain");
            var response = register(browser, plain, "secret", null, "option1");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/Home/index", response.Headers.Location.OriginalString);
            Assert.Contains("\"name\":\"" + plain + "\",\"sname\":\"Smith\"", get(browser, "Search/search?name=math"));
            Assert.Contains("\"imagename\":null", get(browser, "Search/search?name=math").Split(new[] { plain }, StringSplitOptions.None)[1]);

            string pictured = unique("pictured");
            register(browser, pictured, "secret", new byte[] { 137, 80, 78, 71 }, "option13");
            Assert.True(File.Exists(Path.Combine(WebHost.Root, "001_Project/src/Project/images/Tpic", pictured + ".png")));
            Assert.Contains("\"imagename\":\"" + pictured + ".png\"", get(browser, "Search/search?name=java"));
            Assert.Equal("true", get(browser, "Register/CheckUserName?name=" + pictured));
            Assert.Equal("false", get(browser, "Register/CheckUserName?name=" + unique("nobody")));
        }

        [Fact]
        public void SignInWithAWrongThenTheRightPassword()
        {
            var browser = web.Browser();
            string name = unique("signer");
            register(browser, name, "right1", null);

            var wrong = post(browser, "Signin/signon", "name", name, "password", "wrong1");
            Assert.Equal("/Signin/signinA", wrong.Headers.Location.OriginalString);
            Assert.Contains("The name or the password is wrong.", get(browser, "Signin/signinA"));

            var fresh = web.Browser();
            var right = post(fresh, "Signin/signon", "name", name, "password", "right1");
            Assert.Equal("/Home/index", right.Headers.Location.OriginalString);
            Assert.Contains("value=\"" + name + "\"", get(fresh, "Update/update"));
        }

        [Fact]
        public void UpdateChangesTheSignedInTutorsPage()
        {
            var browser = web.Browser();
            string name = unique("updater");
            register(browser, name, "pw", null, "option2");
            Assert.Contains("value=\"Smith\"", get(browser, "Update/update"));

            var form = new MultipartFormDataContent();
            form.Add(new StringContent(name), "name");
            form.Add(new StringContent("Jones"), "sname");
            form.Add(new StringContent("pw"), "password");
            form.Add(new StringContent("yes"), "option3");
            Assert.Equal("/Home/tutorPage", browser.PostAsync("Update/updateOn", form).Result.Headers.Location.OriginalString);
            Assert.Contains("value=\"Jones\"", get(browser, "Update/update"));
            Assert.Contains(name, get(browser, "Search/search?name=science"));
            Assert.DoesNotContain(name, get(browser, "Search/search?name=english"));
        }

        [Fact]
        public void DeleteRemovesTheSignedInTutor()
        {
            var browser = web.Browser();
            string name = unique("leaver");
            register(browser, name, "pw", null, "option5");
            Assert.Contains(name, get(browser, "Search/search?name=chemistry"));
            Assert.Contains("Your tutor page is deleted", get(browser, "Delete/delete"));
            Assert.DoesNotContain(name, get(browser, "Search/search?name=chemistry"));
            Assert.Equal("/Signin/signinA", post(web.Browser(), "Signin/signon", "name", name, "password", "pw").Headers.Location.OriginalString);
        }

        [Fact]
        public void FindOffersEachSubjectAndSearchListsItsTutors()
        {
            var browser = web.Browser();
            string page = get(browser, "Find/findtutor");
            Assert.Contains("action=\"/Search/search\"", page);
            Assert.Contains("<option>c++</option>", page);

            string first = unique("cplus"), second = unique("python");
            register(browser, first, "pw", null, "option12");
            register(web.Browser(), second, "pw", null, "option12", "option14");
            string cplus = get(browser, "Search/search?name=" + Uri.EscapeDataString("c++"));
            Assert.Contains(first, cplus);
            Assert.Contains(second, cplus);
            string python = get(browser, "Search/search?name=python");
            Assert.DoesNotContain(first, python);
            Assert.Contains(second, python);
            Assert.Equal("[]", get(browser, "Search/search?name=cooking"));
        }

        [Fact]
        public void ContactSendsTheMessage()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Contact/sending\"", get(browser, "Contact/contact"));
            string email = unique("c") + "@example.org";
            var response = post(browser, "Contact/sending", "country", "Norway", "Phone", "123", "Email", email, "UAN", "42");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(WebHost.Root, "001_Project/src/Project/App_Data/TutorDbEntities6.sqlite")))
            {
                db.Open();
                var command = new SqliteCommand("SELECT country || ' ' || Phone || ' ' || UAN FROM contacts WHERE Email = @email", db);
                command.Parameters.AddWithValue("@email", email);
                Assert.Equal("Norway 123 42", command.ExecuteScalar());
            }
            Assert.Equal("/Home/index", response.Headers.Location.OriginalString);
            Assert.Contains("<h1>Welcome</h1>", get(browser, "Home/index"));
        }
    }

    public class TesterTests
    {
        [Fact]
        public void TesterStartsAndExits0()
        {
            var tester = Process.Start(new ProcessStartInfo("mono", Path.Combine(WebHost.Root, "002_tester/src/bin/Debug/net48/tester.exe")) { UseShellExecute = false });
            tester.WaitForExit();
            Assert.Equal(0, tester.ExitCode);
        }
    }
}
