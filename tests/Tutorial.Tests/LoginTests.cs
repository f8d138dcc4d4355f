/*
 * Exercises the login form's sign-up, sign-in, password change and tab switching against one
 * FormMain shared by the whole class. LoginForm deletes the user database file, builds the form on
 * Gui's thread from a pool thread and polls meanwhile for the splash screen. It then shows the
 * form and keeps what its load displayed. Tests type into fields by name, click buttons, read the
 * message boxes recorded by Gui and check the SQLite table PersonalInformation directly. Since the
 * form and data persist across tests, each test signs up its own user name and re-shows the form
 * after a sign-in hides it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Project;
using Xunit;

namespace Tutorial.Tests
{
    /// <summary>
    /// One login form for the class, made from a fresh SQLite file made from Data/Project.sql; its
    /// constructor waits 14 seconds behind the splash, as the program's start does.
    /// </summary>
    public sealed class LoginForm : IDisposable
    {
        public readonly Gui Gui = new Gui();
        public readonly FormMain Form;
        public readonly bool SplashSeen;
        public readonly string[] AtLoad;

        public LoginForm()
        {
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Project.accdb"));
            // Signing in opens the start page modally; listing it lets Gui close it and record its
            // name so the click returns.
            Gui.Dialogs.Add(typeof(StartPage));
            FormMain form = null;
            var made = new ManualResetEvent(false);
            // Gui.Run blocks until FormMain's constructor returns, so it runs on a pool thread
            // while this thread keeps polling.
            ThreadPool.QueueUserWorkItem(_ => { form = Gui.Run(() => new FormMain()); made.Set(); });
            // Every 200 ms the open forms are checked for a visible splash; the OR keeps
            // SplashSeen true once it has been seen.
            while (!made.WaitOne(200))
                SplashSeen |= Application.OpenForms.OfType<SplashScreen>().Any(s => s.Visible);
            Form = form;
            // Whatever the form's load shows as message boxes is kept for SplashThenTheLoginForm.
            AtLoad = Gui.Run(() => Form.Show());
        }

        public string[] Click(string control)
        {
            return Gui.Run(() => Gui.Click(Gui.Field<Control>(Form, control)));
        }

        public void Type(string box, string text)
        {
            Gui.Run(() => Gui.Field<Control>(Form, box).Text = text);
        }

        /// <summary>
        /// Returns the Left of a named panel; the tests compare it with 36 after switching tabs.
        /// </summary>
        public int Left(string panel)
        {
            return Gui.Run(() => Gui.Field<Control>(Form, panel).Left);
        }

        public object Query(string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Project.accdb")))
            {
                c.Open();
                // ExecuteScalar returns the first column of the first row; SQLite integers come
                // back as long, which is why a count is compared with 1L.
                using (var command = new SqliteCommand(sql, c))
                    return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Gui.Dispose();
        }
    }

    public class LoginTests : IClassFixture<LoginForm>
    {
        private readonly LoginForm login;

        public LoginTests(LoginForm login)
        {
            this.login = login;
        }

        private void signUp(string first, string last, string user, string password)
        {
            login.Type("txtFirstName", first);
            login.Type("txtLastName", last);
            login.Type("txtRegisterUserName", user);
            login.Type("txtRegisterPassword", password);
        }

        [Fact]
        public void SplashThenTheLoginForm()
        {
            Assert.True(login.SplashSeen);
            Assert.Empty(Application.OpenForms.OfType<SplashScreen>());
            Assert.Equal(new[] { "File is in Decrypt form" }, login.AtLoad);
            Assert.True(login.Gui.Run(() => login.Form.Visible));
        }

        [Fact]
        public void SignUpChecksItsFieldsAndSavesAUser()
        {
            login.Click("menuSignUp");
            signUp("Ada", "", "adalove", "secret1");
            // An empty last name is refused before the lengths are checked.
            Assert.Equal(new[] { "Enter Mindetory Feild" }, login.Click("SignUp"));
            signUp("Ada", "Lovelace", "ada", "secret1");
            // A three-letter user name is refused by the six-character rule.
            Assert.Equal(new[] { "Enter Atleast 6 Character in it" }, login.Click("SignUp"));
            signUp("Ada", "Lovelace", "adalove", "short");
            // A five-character password is refused by the same rule.
            Assert.Equal(new[] { "Enter Atleast 6 Character in it" }, login.Click("SignUp"));

            signUp("Ada", "Lovelace", "adalove", "secret1");
            Assert.Equal(new[] { "Command Saved" }, login.Click("SignUp"));
            Assert.Equal("Lovelace", login.Query("SELECT LastName FROM PersonalInformation WHERE UserName = 'adalove'"));
            // After a successful sign-up the sign-in panel is the one moved to 36.
            Assert.Equal(36, login.Left("slideB"));

            login.Click("menuSignUp");
            signUp("Other", "Person", "ADALOVE", "secret2");
            // The same name in capitals counts as a duplicate, and the count below stays 1.
            Assert.Equal(new[] { "Duplicate Key: Enter another Username" }, login.Click("SignUp"));
            Assert.Equal(1L, login.Query("SELECT COUNT(*) FROM PersonalInformation WHERE UserName = 'adalove'"));
        }

        [Fact]
        public void SignInOpensTheStartPage()
        {
            login.Click("menuSignUp");
            signUp("Alan", "Turing", "aturing", "enigma1");
            login.Click("SignUp");

            login.Type("txtUserName", "aturing");
            login.Type("txtPassword", "enigma2");
            // A wrong password for a known user gives the not-correct message and opens nothing.
            Assert.Equal(new[] { "Username & password:Not Correct " }, login.Click("SignIn"));
            login.Type("txtPassword", "enigma1");
            Assert.Equal(new[] { "Username & password: Correct", "StartPage" }, login.Click("SignIn"));
            // A correct sign-in hides the login form; showing it again keeps it usable for the
            // other tests.
            Assert.False(login.Gui.Run(() => login.Form.Visible));
            login.Gui.Run(() => login.Form.Show());
        }

        [Fact]
        public void ChangePasswordThenSignInWithIt()
        {
            login.Click("menuSignUp");
            signUp("Grace", "Hopper", "ghopper", "cobol59");
            login.Click("SignUp");

            login.Click("menuPasswordChange");
            Assert.Equal(36, login.Left("slideC"));
            login.Type("txtEmailChangePassword", "ghopper");
            login.Type("txtNewPassword", "");
            // An empty new password is refused before its length is checked.
            Assert.Equal(new[] { "Atleast Enter Something" }, login.Click("Modify"));
            login.Type("txtNewPassword", "navy");
            Assert.Equal(new[] { "Enter Atleast 6 Character in it" }, login.Click("Modify"));
            login.Type("txtNewPassword", "compiler");
            login.Type("txtOldPassword", "fortran");
            // A wrong old password is refused and the stored password stays as before.
            Assert.Equal(new[] { "Username & password:Not Correct " }, login.Click("Modify"));
            Assert.Equal("cobol59", login.Query("SELECT Password FROM PersonalInformation WHERE UserName = 'ghopper'"));
            login.Click("menuPasswordChange");
            login.Type("txtOldPassword", "cobol59");
            // With the right old password the change is saved and the sign-in panel comes back.
            Assert.Equal(new[] { "Command changed" }, login.Click("Modify"));
            Assert.Equal("compiler", login.Query("SELECT Password FROM PersonalInformation WHERE UserName = 'ghopper'"));
            Assert.Equal(36, login.Left("slideB"));

            login.Type("txtUserName", "ghopper");
            login.Type("txtPassword", "compiler");
            Assert.Equal(new[] { "Username & password: Correct", "StartPage" }, login.Click("SignIn"));
            login.Gui.Run(() => login.Form.Show());
        }

        [Fact]
        public void TabsSwitchFromEachTab()
        {
            login.Click("menuPasswordChange");
            Assert.Equal(36, login.Left("slideC"));
            login.Click("menuSignUp");
            Assert.Equal(36, login.Left("slideA"));
            login.Click("menuSignIn");
            Assert.Equal(36, login.Left("slideB"));
            login.Click("menuPasswordChange");
            Assert.Equal(36, login.Left("slideC"));
            login.Click("menuSignIn");
            Assert.Equal(36, login.Left("slideB"));
            // Leaving the change tab moves its panel away from 36.
            Assert.Equal(981, login.Left("slideC"));
        }
    }
}
