/*
 * Exercises the recipe site and the Accounts pages over HTTP, checking sign-up, sign-in and
 * admin-only edits through the redirect path or page text each request returns. Tests that need a
 * database id read it back with Pages.Scalar and a SQL query taking one @p0 argument. Tests that
 * create records build their names with Pages.Unique and then look them up by that name. A helper
 * signs in the seeded admin and hands that client to the tests needing admin rights, while another
 * client from web.Browser() shows what a visitor without a sign-in gets.
 */
using System.IO;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The recipe site (Menu, Account). Seeded: the menu Desserts with its sub-menu and recipe
    /// Chocolate cake, and the admin admin@example.org (admin1).
    /// </summary>
    [Collection("Web")]
    public class RecipeTests
    {
        private readonly WebHost web;

        public RecipeTests(WebHost web)
        {
            this.web = web;
        }

        private System.Net.Http.HttpClient admin()
        {
            var browser = web.Browser();
            // If the admin sign-in does not redirect to AdminSelection, the calling test stops
            // here; later requests on the returned client rely on this sign-in.
            Assert.Equal("/Account/AdminSelection", Pages.Location(Pages.Post(browser, "Account/Check", "email", "admin@example.org", "pass", "admin1")));
            return browser;
        }

        [Fact]
        public void MenusSubMenusAndARecipe()
        {
            var browser = web.Browser();
            // Menu links each menu to its sub-menu page, and that page links each recipe to
            // Menu/Recipe by id, so id 1 leads from the menu to the recipe text.
            Assert.Contains("<a href=\"/Menu/SMenu/1\">Desserts</a>", Pages.Get(browser, "Menu/Menu"));
            Assert.Contains("<a href=\"/Menu/Recipe/1\">Chocolate cake</a>", Pages.Get(browser, "Menu/SMenu/1"));
            Assert.Contains("Flour, sugar, cocoa, eggs, butter", Pages.Get(browser, "Menu/Recipe/1"));
        }

        [Fact]
        public void SignUpByTheRecipeRulesAndLogInByCategory()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Account/Add\"", Pages.Get(browser, "Account/Login"));
            string email = Pages.Unique("cook") + "@example.org";
            // A two-letter name is sent back to Login and not stored, since the same email then
            // signs up with a longer name.
            Assert.Equal("/Account/Login", Pages.Location(Pages.Post(browser, "Account/Add", "Name", "Al", "Email", email, "Password", "secret")));
            Assert.Contains("You are signed up", Pages.Post(browser, "Account/Add", "Name", "Alice", "Email", email, "Password", "secret").Content.ReadAsStringAsync().Result);

            // A wrong password redirects to Login. The right one takes a non-admin to AddRecipe,
            // which greets the user by the stored name.
            Assert.Equal("/Account/Login", Pages.Location(Pages.Post(browser, "Account/Check", "email", email, "pass", "wrong")));
            Assert.Equal("/Account/AddRecipe", Pages.Location(Pages.Post(browser, "Account/Check", "email", email, "pass", "secret")));
            Assert.Contains("Signed in as Alice", Pages.Get(browser, "Account/AddRecipe"));
            // Update needs admin rights, so a signed-in non-admin is sent to Login.
            Assert.Equal("/Account/Login", Pages.Location(Pages.Post(browser, "Account/Update", "Rid", "1", "ingred", "Salt", "descrip", "None.")));
            admin();
        }

        [Fact]
        public void AdminAddsUpdatesAndDeletesARecipe()
        {
            var browser = admin();
            // For the admin, AddRecipe links to EnterRecipe for each menu, and that form carries
            // the menu id in mid.
            Assert.Contains("/Account/EnterRecipe/1", Pages.Get(browser, "Account/AddRecipe"));
            Assert.Contains("name=\"mid\" value=\"1\"", Pages.Get(browser, "Account/EnterRecipe/1"));
            string title = Pages.Unique("Pie");
            // Save stores the uploaded image under Files with its uploaded name, creates a
            // sub-menu titled like the recipe and redirects to AddRecipe.
            Assert.Equal("/Account/AddRecipe", Pages.Location(Pages.Upload(browser, "Account/Save", title + ".jpg", "mid", "1", "title", title, "ingred", "Apples", "descrip", "Bake.")));
            Assert.True(File.Exists(Pages.SiteFile("Files/" + title + ".jpg")));
            // The new sub-menu's SmId is the id that UpdateRecipe, Menu/Recipe and Delete use
            // below.
            long id = (long)Pages.Scalar("Database1Entities", "SELECT SmId FROM SubMenus WHERE SmTitle = @p0", title);
            Assert.Contains(title, Pages.Get(browser, "Menu/SMenu/1"));

            Assert.Contains("/Account/UpdateRecipe/" + id, Pages.Get(browser, "Account/UpdateSm/1"));
            string recipe = Pages.Get(browser, "Account/UpdateRecipe/" + id);
            // Takes the text after name="Rid" value=" up to the next quote, so value="7" gives 7;
            // if the field is missing, index 1 is out of range and the test throws.
            string rid = recipe.Split(new[] { "name=\"Rid\" value=\"" }, System.StringSplitOptions.None)[1].Split('"')[0];
            // The update uploads a second image, and the recipe page then shows both the new
            // ingredients and the link to that image.
            Pages.Upload(browser, "Account/Update", title + "-2.jpg", "Rid", rid, "ingred", "Apples, sugar", "descrip", "Bake well.");
            string shown = Pages.Get(browser, "Menu/Recipe/" + id);
            Assert.Contains("Apples, sugar", shown);
            Assert.Contains("/Files/" + title + "-2.jpg", shown);

            Assert.Contains("/Account/Delete/" + id, Pages.Get(browser, "Account/DeleteSm/1"));
            // A client with no sign-in is sent to Login and the sub-menu stays listed. The admin's
            // request redirects to AdminSelection and removes it.
            Assert.Equal("/Account/Login", Pages.Location(web.Browser().GetAsync("Account/Delete/" + id).Result));
            Assert.Contains(title, Pages.Get(browser, "Menu/SMenu/1"));
            Assert.Equal("/Account/AdminSelection", Pages.Location(browser.GetAsync("Account/Delete/" + id).Result));
            Assert.DoesNotContain(title, Pages.Get(browser, "Menu/SMenu/1"));
        }

        [Fact]
        public void ProfilePicture()
        {
            var browser = web.Browser();
            string email = Pages.Unique("pic") + "@example.org";
            Pages.Post(browser, "Account/Add", "Name", "Pictured", "Email", email, "Password", "secret");
            Pages.Post(browser, "Account/Check", "email", email, "pass", "secret");
            // The user's Id is read from the database because both the profile form and the
            // uploaded file names carry it.
            long id = (long)Pages.Scalar("Database1Entities", "SELECT Id FROM Users WHERE Email = @p0", email);
            Assert.Contains("name=\"pro\" value=\"" + id + "\"", Pages.Get(browser, "Account/AddRecipe"));
            // Naming another id in pro is answered with a redirect to Login, and no file is
            // written.
            Assert.Equal("/Account/Login", Pages.Location(Pages.Upload(browser, "Account/SaveProfile", id + "-not.jpg", "pro", "1")));
            Assert.False(File.Exists(Pages.SiteFile("Files/" + id + "-not.jpg")));
            // With the user's own id, the picture is stored under Files with its uploaded name.
            Pages.Upload(browser, "Account/SaveProfile", id + "-me.jpg", "pro", id.ToString());
            Assert.True(File.Exists(Pages.SiteFile("Files/" + id + "-me.jpg")));
            // The picture is checked on AddRecipe only after a fresh sign-in.
            Pages.Post(browser, "Account/Check", "email", email, "pass", "secret");
            Assert.Contains("/Files/" + id + "-me.jpg", Pages.Get(browser, "Account/AddRecipe"));
        }
    }

    /// <summary>
    /// The accounts pages (Accounts), over the class Q&A's users.
    /// </summary>
    [Collection("Web")]
    public class AccountsTests
    {
        private readonly WebHost web;

        public AccountsTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void SignUpThenTheAccountAndEmailChecks()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Accounts/CheckAccount\"", Pages.Get(browser, "Accounts/Login"));
            Assert.Contains("action=\"/Accounts/AddUser\"", Pages.Get(browser, "Accounts/Signup"));
            string email = Pages.Unique("acc") + "@example.org";
            // A two-letter name is sent back to Signup and nothing is stored, so CheckAccountEmail
            // still answers false. With a longer name, sign-up goes to Home and the check turns
            // true.
            Assert.Equal("/Accounts/Signup", Pages.Location(Pages.Post(browser, "Accounts/AddUser", "Name", "Bo", "Email", email, "Password", "secret")));
            Assert.Equal("false", Pages.Get(browser, "Accounts/CheckAccountEmail?Email=" + email));
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Accounts/AddUser", "Name", "Bob", "Email", email, "Password", "secret")));
            Assert.Equal("true", Pages.Get(browser, "Accounts/CheckAccountEmail?Email=" + email));
            // CheckAccount answers false for a matching email and password and true for a wrong
            // password.
            Assert.Equal("false", Pages.Get(browser, "Accounts/CheckAccount?Email=" + email + "&Password=secret"));
            Assert.Equal("true", Pages.Get(browser, "Accounts/CheckAccount?Email=" + email + "&Password=other"));
        }
    }
}
