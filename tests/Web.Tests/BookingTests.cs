/*
 * Checks several web sites through a shared WebHost: tours and hotels, coach booking with mailed
 * messages, a product catalogue and a shop back office. Each test takes a client from web.Browser,
 * posts form fields given as alternating name and value strings, and reads either the redirect
 * Location or the page HTML. Database effects are checked with Pages.Scalar under a connection
 * name and @p0 parameters. Tests key their checks on values from Pages.Unique and Cnic, and the
 * collection attribute puts the classes in one collection, so xUnit runs them one after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net.Http;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// Tours and hotels (CustomerRegistration, HotelRegistration, Registration, User_Profile, Hotel,
    /// Booking). Seeded: the hotel Pearl Continental (hotel1).
    /// </summary>
    [Collection("Web")]
    public class ToursTests
    {
        private readonly WebHost web;

        public ToursTests(WebHost web)
        {
            this.web = web;
        }

        internal static string Cnic()
        {
            // Builds a thirteen-digit number from "42" and the tick count modulo 10^11, padded to
            // eleven digits; a remainder of 12345 gives 4200000012345.
            return "42" + (DateTime.UtcNow.Ticks % 100000000000L).ToString("D11");
        }

        private static string[] customer(string cnic, string firstName, string password)
        {
            // Name and e-mail fields reuse firstName, so each customer can log in with firstName
            // plus @example.org.
            return new[] { "CNIC", cnic, "Name", firstName + " Ahmed", "First_Name", firstName, "Gender", "female",
                "Contact_Number", "3001234567", "Email", firstName + "@example.org", "Email_ID", firstName + "@example.org", "Password", password };
        }

        private static string[] hotel(string name)
        {
            return new[] { "Hotel_Name", name, "Email_ID", "h@example.org", "Password", "h1", "Confirm_Password", "h1", "Phone_Number", "042-1234567", "Address", "Mall Road" };
        }

        [Fact]
        public void CustomerRegistrationBothWaysAndLogin()
        {
            var browser = web.Browser();
            string cnic = Cnic(), name = Pages.Unique("sara");
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "CustomerRegistration/Add", customer(cnic, name, "pw1"))));
            // CNIC is stored as a number, so the query is given the parsed long.
            Assert.Equal(name, Pages.Scalar("Tour_Management_SystemEntities3", "SELECT First_Name FROM Customers WHERE CNIC = @p0", long.Parse(cnic)));
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "CustomerRegistration/Login", "email", name + "@example.org", "pass", "pw1")));
            // A wrong password gives no redirect; the login page is rendered again.
            Assert.Contains("<h1>Customer login</h1>", Pages.Post(browser, "CustomerRegistration/Login", "email", name + "@example.org", "pass", "no").Content.ReadAsStringAsync().Result);

            string other = Pages.Unique("omar");
            // The second form adds a customer with the next CNIC and redirects elsewhere, yet the
            // login below still finds that customer.
            Assert.Equal("/Registration/Register", Pages.Location(Pages.Post(browser, "Registration/Add", customer((long.Parse(cnic) + 1).ToString(), other, "pw2"))));
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "CustomerRegistration/Login", "email", other + "@example.org", "pass", "pw2")));
        }

        [Fact]
        public void HotelRegistrationBothWaysLoginServicesAndEdit()
        {
            var browser = web.Browser();
            string name = Pages.Unique("Avari");
            Assert.Equal("/HotelRegistration/Services", Pages.Location(Pages.Post(browser, "HotelRegistration/Add_Hotel", hotel(name))));
            long id = (long)Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Id FROM Hotels WHERE Hotel_Name = @p0", name);
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "HotelRegistration/Login", "name", name, "pass", "h1")));
            // A wrong hotel password redirects to Login2 instead of Home.
            Assert.Equal("/HotelRegistration/Login2", Pages.Location(Pages.Post(browser, "HotelRegistration/Login", "name", name, "pass", "no")));

            Pages.Post(browser, "HotelRegistration/Add_Services", "Hotel_ID", id.ToString(), "Stay", "yes", "Laundary", "no", "Transport", "yes", "Agent", "Ali");
            Assert.Equal("Ali", Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Agent FROM Services WHERE Hotel_ID = @p0", id));
            var edit = hotel(name + " Lahore").Concat(new[] { "Id", id.ToString() }).ToArray();
            // A fresh client has no hotel session: the edit is redirected to Login2 and the name
            // stays unchanged.
            Assert.Equal("/HotelRegistration/Login2", Pages.Location(Pages.Post(web.Browser(), "HotelRegistration/Edit", edit)));
            Assert.Equal(name, Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Hotel_Name FROM Hotels WHERE Id = @p0", id));
            // The signed-in client's edit succeeds and the page shows the new name.
            Assert.Contains(name + " Lahore", Pages.Post(browser, "HotelRegistration/Edit", edit).Content.ReadAsStringAsync().Result);
            Assert.Equal(name + " Lahore", Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Hotel_Name FROM Hotels WHERE Id = @p0", id));

            string older = Pages.Unique("Royal");
            // This form uses short field names and its hotel is stored under the
            // Tour_ManagementEntities2 connection.
            Assert.Equal("/Registration/Services", Pages.Location(Pages.Post(browser, "Registration/Add_Hotel", "hname", older, "ph", "042-555", "csid", "1", "pass1", "rp", "add", "Canal Road")));
            long olderId = (long)Pages.Scalar("Tour_ManagementEntities2", "SELECT Id FROM Hotels WHERE Hotel_Name = @p0", older);
            // The agent is set to the hotel name so the services row can be found again by it.
            Pages.Post(browser, "Registration/Add_Services", "hid", olderId.ToString(), "stay", "yes", "l", "no", "t", "yes", "agt", older);
            Assert.Equal(olderId, Pages.Scalar("Tour_ManagementEntities2", "SELECT Hotel_ID FROM Services WHERE Agent = @p0", older));
        }

        [Fact]
        public void ProfileViewAndEdit()
        {
            var browser = web.Browser();
            string cnic = Cnic(), name = Pages.Unique("nadia");
            Pages.Post(browser, "CustomerRegistration/Add", customer(cnic, name, "pw1"));
            Assert.Contains(name, Pages.Get(browser, "User_Profile/user"));
            Assert.Contains("action=\"/User_Profile/Edit_Page\"", Pages.Get(browser, "User_Profile/Edit"));
            // A client without the customer's session is sent to Login1, and nothing is changed.
            Assert.Equal("/CustomerRegistration/Login1", Pages.Location(Pages.Post(web.Browser(), "User_Profile/Edit_Page", customer(cnic, "mallory", "pw3"))));
            // The owner's session may edit; the new name and password are saved.
            Assert.Equal("/User_Profile/Edit", Pages.Location(Pages.Post(browser, "User_Profile/Edit_Page", customer(cnic, name + "x", "pw2"))));
            Assert.Contains(name + "x", Pages.Get(browser, "User_Profile/Edit"));
            Assert.Equal("pw2", Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Password FROM Customers WHERE CNIC = @p0", long.Parse(cnic)));
        }

        [Fact]
        public void PictureUploads()
        {
            var browser = web.Browser();
            string name = Pages.Unique("hotel") + ".png";
            Assert.Equal("/HotelRegistration/HRegister", Pages.Location(Pages.Upload(browser, "HotelRegistration/Save", name)));
            // The newest Images row is the one this upload added.
            string hotelPicture = newestImage();
            Assert.Contains("<h1>Customer registration</h1>", Pages.Upload(browser, "CustomerRegistration/Save", name).Content.ReadAsStringAsync().Result);
            string customerPicture = newestImage();
            Assert.NotEqual(hotelPicture, customerPicture);
            // Each stored name drops its first character to give the path under the site folder.
            Assert.True(File.Exists(Pages.SiteFile(hotelPicture.Substring(1))) && File.Exists(Pages.SiteFile(customerPicture.Substring(1))));
            string older = Pages.Unique("older") + ".png";
            Assert.Contains("<h1>Customer registration</h1>", Pages.Upload(browser, "Registration/Save", older).Content.ReadAsStringAsync().Result);
            // This form keeps the file under Files/ with its uploaded name.
            Assert.True(File.Exists(Pages.SiteFile("Files/" + older)));
        }

        private static string newestImage()
        {
            // The highest Id is taken as the most recent image.
            return (string)Pages.Scalar("Tour_Management_SystemEntities3", "SELECT Name FROM Images ORDER BY Id DESC LIMIT 1");
        }

        [Fact]
        public void HotelBookingAndInformationPages()
        {
            var browser = web.Browser();
            // Pairs of path and expected page heading; the loop steps by two.
            string[] pages = { "Hotel/Introduction", "Introduction", "Hotel/Merriott", "Merriott", "Hotel/Avari", "Avari", "Hotel/Royal", "Royal",
                "Hotel/Pearl", "Pearl", "Booking/Booking1", "Booking", "Booking/Add", "Add", "Registration/Index", "Registration" };
            for (int i = 0; i < pages.Length; i += 2)
                Assert.Contains("<h1>" + pages[i + 1] + "</h1>", Pages.Get(browser, pages[i]));
        }
    }

    /// <summary>
    /// The coach booking site (Forms), whose mail goes to the SMTP stand-in that keeps it in
    /// App_Data/Mail.
    /// </summary>
    [Collection("Web")]
    public class CoachBookingTests
    {
        private readonly WebHost web;

        public CoachBookingTests(WebHost web)
        {
            this.web = web;
        }

        private static string mailTo(string address)
        {
            string folder = Pages.SiteFile("App_Data/Mail");
            // Mail files are taken in name order and the last whose headers hold a To line for
            // this address wins; Last throws if there is none.
            return Directory.GetFiles(folder).OrderBy(file => file).Select(File.ReadAllText).Last(mail => mail.Contains("\r\nTo: " + address + "\r\n"));
        }

        [Fact]
        public void SignUpMailsTheWheelerIdToSignInWithThenLogOut()
        {
            var browser = web.Browser();
            string email = Pages.Unique("ali") + "@example.org";
            // Missing fields re-render the form with its error; the apostrophe arrives
            // HTML-encoded as &#39;.
            Assert.Contains("This Field can&#39;t be left Empty", Pages.Post(browser, "Forms/SignUp", "Name", "Ali").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Forms/SignUp", "CNIC", ToursTests.Cnic(), "Name", "Ali Khan", "Gender", "male", "Contact_Number", "3001234567", "Email", email, "password", "secret")));
            string mail = mailTo(email);
            Assert.Contains("Subject: WELCOME ALI KHAN", mail);
            // Group 1 takes the digits right after the paragraph tag that follows the Wheeler ID
            // text.
            string wid = Regex.Match(mail, "Your Wheeler ID is <p[^>]*>([0-9]+)").Groups[1].Value;

            Assert.Contains("Invalid WheelerID or Password!", Pages.Post(browser, "Forms/SignIn", "wid", wid, "password", "wrong").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Forms/SignIn", "wid", wid, "password", "secret")));
            Assert.Contains("Log out</a> Ali Khan", Pages.Get(browser, "Forms/SignIn"));
            // LogOut redirects to the Referer header, so the test sets it and expects that URL
            // back.
            var logOut = new HttpRequestMessage(HttpMethod.Get, "Forms/LogOut");
            logOut.Headers.Referrer = new Uri(browser.BaseAddress, "Forms/SignIn");
            Assert.Equal(logOut.Headers.Referrer.ToString(), Pages.Location(browser.SendAsync(logOut).Result));
            Assert.DoesNotContain("Ali Khan", Pages.Get(browser, "Forms/SignIn"));

            // A mistyped address can't be mailed: the next page says so.
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Forms/SignUp", "CNIC", ToursTests.Cnic(), "Name", "Ali Khan", "Gender", "male", "Contact_Number", "3001234567", "Email", "ali.example.org", "password", "secret")));
            // The failed mail is reported on the next Home page.
            Assert.Contains("Problem", Pages.Get(browser, "Home"));
        }

        [Fact]
        public void ForgottenPasswordIsMailed()
        {
            var browser = web.Browser();
            string email = Pages.Unique("zara") + "@example.org";
            Pages.Post(browser, "Forms/SignUp", "CNIC", ToursTests.Cnic(), "Name", "Zara", "Gender", "female", "Contact_Number", "3001234567", "Email", email, "password", "hidden1");
            string wid = Regex.Match(mailTo(email), "Your Wheeler ID is <p[^>]*>([0-9]+)").Groups[1].Value;

            Assert.Contains("action=\"/Forms/SendPassword\"", Pages.Get(browser, "Forms/ForgotPassword?wid=" + wid));
            // An address that doesn't match the signed-up user is refused.
            Assert.Contains("Please Enter Your Registered Email Address!", Pages.Post(browser, "Forms/SendPassword", "email", "other@example.org").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Forms/SignIn", Pages.Location(Pages.Post(browser, "Forms/SendPassword", "email", email)));
            Assert.Contains("Your Password is <p style='font-size:22px;color:red'>hidden1", mailTo(email));
            // A fresh client that never opened ForgotPassword gets the same refusal even with the
            // right address, so the page's session decides which user is meant.
            Assert.Contains("Please Enter Your Registered Email Address!", Pages.Post(web.Browser(), "Forms/SendPassword", "email", email).Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>
    /// The category catalogue (categories, productDescription, aboutUS). Seeded: eleven laptops
    /// and two phones.
    /// </summary>
    [Collection("Web")]
    public class CatalogueTests
    {
        private readonly WebHost web;

        public CatalogueTests(WebHost web)
        {
            this.web = web;
        }

        private static string[] products(string page)
        {
            // Captures the link text of every product description link, in page order.
            return Regex.Matches(page, "/productDescription/productDescription/[0-9]+\">([^<]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void NineProductsAPageWithTheNextPage()
        {
            var browser = web.Browser();
            Pages.Get(browser, "categories/categories/Phones");
            string[] first = products(Pages.Get(browser, "categories/categories/Laptops"));
            Assert.Equal(9, first.Length);
            Assert.Equal("Aspire 3", first[0]);
            // next redirects back to the category; eleven laptops at nine a page leave two for the
            // second page.
            Assert.Equal("/categories/categories/Laptops", Pages.Location(browser.GetAsync("categories/next").Result));
            Assert.Equal(new[] { "MacBook Air", "MacBook Pro" }, products(Pages.Get(browser, "categories/categories/Laptops")));
            // Phones still show their first page, so the paging moved only the laptop list.
            Assert.Equal(new[] { "Galaxy S10", "iPhone XR" }, products(Pages.Get(browser, "categories/categories/Phones")));
        }

        [Fact]
        public void ProductDescriptionAndAboutPages()
        {
            var browser = web.Browser();
            string page = Pages.Get(browser, "productDescription/productDescription/4");
            Assert.Contains("<h1>XPS 13</h1>", page);
            Assert.Contains("Price: 1200", page);
            Assert.Contains("<a href=\"/categories/categories/Phones\">Phones</a>", page);
            Assert.Contains("<h1>About us</h1>", Pages.Get(browser, "aboutUS/aboutUS"));
            Assert.Contains("<h1>Product description</h1>", Pages.Get(browser, "aboutUS/productDescription"));
        }
    }

    /// <summary>
    /// The shop back office (PROJECT Admin, Customer). Seeded: the admin admin (admin1), a category,
    /// a customer and an order.
    /// </summary>
    [Collection("Web")]
    public class BackOfficeTests
    {
        private readonly WebHost web;

        public BackOfficeTests(WebHost web)
        {
            this.web = web;
        }

        private System.Net.Http.HttpClient admin()
        {
            var browser = web.Browser();
            // Signs in as the seeded admin and asserts the redirect to /Admin, returning the
            // signed-in client.
            Assert.Equal("/Admin", Pages.Location(Pages.Post(browser, "Admin/Approve", "user", "admin", "pass", "admin1")));
            return browser;
        }

        [Fact]
        public void LoginHomeCustomersAndOrders()
        {
            var browser = web.Browser();
            // Without a session the admin home redirects to Login.
            Assert.Equal("/Admin/Login", Pages.Location(browser.GetAsync("Admin/Index").Result));
            Assert.Equal("/Admin/Login", Pages.Location(Pages.Post(browser, "Admin/Approve", "user", "admin", "pass", "wrong")));
            browser = admin();
            Assert.Contains("Signed in as admin", Pages.Get(browser, "Admin/Index"));
            Assert.Contains("<td>1</td>", Pages.Get(browser, "Admin/ViewCust"));
            Assert.Contains("<td>1</td>", Pages.Get(browser, "Customer/ViewCust"));
            Assert.Contains("<td>1</td>", Pages.Get(browser, "Admin/ViewOrders"));
            Assert.Contains("<td>1</td>", Pages.Post(browser, "Admin/Edit_Order", "Id", "1").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void CategoriesAddedEditedAndDeleted()
        {
            var browser = admin();
            Assert.Equal("/Admin/ViewCategories", Pages.Location(Pages.Post(browser, "Admin/Add_Cat")));
            // MAX(Id) is the category just added, as no other test adds one at the same time.
            long id = (long)Pages.Scalar("myDatabaseEntities", "SELECT MAX(Id) FROM categories");
            Assert.Contains("/Admin/DeleteCat/" + id, Pages.Post(browser, "Admin/Edit_Cat", "Id", id.ToString()).Content.ReadAsStringAsync().Result);
            Assert.Equal("/Admin/ViewCategories", Pages.Location(browser.GetAsync("Admin/DeleteCat/" + id).Result));
            // The closing quote keeps, say, id 5 from matching a link to DeleteCat/50.
            Assert.DoesNotContain("/Admin/DeleteCat/" + id + "\"", Pages.Get(browser, "Admin/ViewCategories"));
        }

        [Fact]
        public void ProductsAddedEditedAndDeleted()
        {
            var browser = admin();
            string name = Pages.Unique("Kettle");
            Assert.Equal("/Admin/AddProducts", Pages.Location(Pages.Post(browser, "Admin/Add_Prod", "name", name)));
            long id = (long)Pages.Scalar("myDatabaseEntities", "SELECT Id FROM products WHERE name = @p0", name);
            Assert.Contains("<td>" + id + "</td><td>" + name + "</td>", Pages.Get(browser, "Admin/ViewProducts"));
            // The edit page shows the product's new name in its table.
            Assert.Contains("<td>" + name + " 2</td>", Pages.Post(browser, "Admin/Edit_Product", "Id", id.ToString(), "name", name + " 2").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Admin/ViewProducts", Pages.Location(browser.GetAsync("Admin/Deleteprod/" + id).Result));
            // After the delete the product's name is gone from the list.
            Assert.DoesNotContain(name, Pages.Get(browser, "Admin/ViewProducts"));
        }
    }
}
