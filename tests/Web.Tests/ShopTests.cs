/*
 * Drives five web sites on the same host over HTTP: a store, a jewellery shop, a mobile-phone
 * catalogue, a computer shop and a blog. Each test takes a client from web.Browser() and requests
 * pages or posts forms and uploads through Pages. It checks page text, exact bodies, redirect
 * paths read with Pages.Location, or database values read with Pages.Scalar. Requests on one
 * client share state, such as the cart, a signed-in user or a product chosen before sign-in. A
 * second client from web.Browser() plays a visitor without that state. Records a test creates are
 * looked up by name through SQL with one @p0 argument, because only seeded rows have known ids.
 */
using System;
using System.IO;
using System.Net.Http;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The store (Items). Seeded: the categories Mobiles and Laptops, their sub-categories, the
    /// brands Samsung, Nokia and Dell, and the products Galaxy S10 (1), Nokia 3310 (2), Dell G5 (3).
    /// </summary>
    [Collection("Web")]
    public class StoreTests
    {
        private readonly WebHost web;

        public StoreTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void MenusAndProductsBySubCategoryCategoryAndBrand()
        {
            var browser = web.Browser();
            // The home page builds its menus as links, with categories going to ShowCategory,
            // sub-categories to ShowSubCategory and brands to ShowBrand, each by id.
            string home = Pages.Get(browser, "Items/Index");
            Assert.Contains("<a href=\"/Items/ShowCategory/1\">Mobiles</a>", home);
            Assert.Contains("<a href=\"/Items/ShowSubCategory/3\">Gaming laptops</a>", home);
            Assert.Contains("<a href=\"/Items/ShowBrand/2\">Nokia</a>", home);

            // A sub-category page lists only its own products. The category page gathers all its
            // sub-categories, here products 1 and 2 but not laptop 3.
            string smartphones = Pages.Get(browser, "Items/ShowSubCategory/1");
            Assert.Contains("Galaxy S10", smartphones);
            Assert.DoesNotContain("Nokia 3310", smartphones);
            string mobiles = Pages.Get(browser, "Items/ShowCategory/1");
            Assert.Contains("Galaxy S10", mobiles);
            Assert.Contains("Nokia 3310", mobiles);
            Assert.DoesNotContain("Dell G5", mobiles);
            Assert.Contains("Dell G5", Pages.Get(browser, "Items/ShowBrand/3"));
            // category?cat=1 returns the sub-category links of category 1.
            Assert.Contains("<a href=\"/Items/ShowSubCategory/2\">Feature phones</a>", Pages.Get(browser, "Items/category?cat=1"));
        }

        [Fact]
        public void ProductDetailWithRelatedProducts()
        {
            string detail = Pages.Get(web.Browser(), "Items/product_detail/1");
            Assert.Contains("A smartphone with a 6.1 inch screen.", detail);
            // The detail page carries the product id in a hidden productId field, which
            // EnterInCart reads.
            Assert.Contains("name=\"productId\" value=\"1\"", detail);
            // Only text from the Related products heading onward is checked; if the heading is
            // missing, IndexOf gives -1 and Substring throws. That list holds the other product of
            // the same category and not the laptop.
            string related = detail.Substring(detail.IndexOf("Related products"));
            Assert.Contains("Nokia 3310", related);
            Assert.DoesNotContain("Dell G5", related);
        }

        [Fact]
        public void CartAddChangeAndRemove()
        {
            var browser = web.Browser();
            // Each EnterInCart redirects to my_cart and appends an entry. With product 1 at 500
            // (as the search shows), 2×500 + 1×60 = 1060, which puts product 2 at 60.
            Assert.Equal("/Items/my_cart", Pages.Location(Pages.Post(browser, "Items/EnterInCart", "productId", "1", "quantity", "2")));
            Pages.Post(browser, "Items/EnterInCart", "productId", "2", "quantity", "1");
            Assert.Contains("Total: 1060", Pages.Get(browser, "Items/my_cart"));
            // updateprice takes a cart position rather than a product id: id=1 is the second
            // entry, so its quantity goes from 1 to 3 and the total becomes 2×500 + 3×60 = 1180.
            browser.GetAsync("Items/updateprice?id=1&quan=3").Wait();
            Assert.Contains("Total: 1180", Pages.Get(browser, "Items/my_cart"));
            // Removeitmecart/0 drops the first entry, leaving 3×60 = 180.
            browser.GetAsync("Items/Removeitmecart/0").Wait();
            string cart = Pages.Get(browser, "Items/my_cart");
            Assert.Contains("Total: 180", cart);
            // The product name is checked only from the first table onward.
            Assert.DoesNotContain("Galaxy S10", cart.Substring(cart.IndexOf("<table")));
        }

        [Fact]
        public void SearchAnswersHtml()
        {
            var browser = web.Browser();
            // DoSearch answers HTML with each hit's fields run together, as name:…Brand:…price:….
            string all = Pages.Post(browser, "Items/DoSearch", "mydata", "Galaxy").Content.ReadAsStringAsync().Result;
            Assert.Contains("name:Galaxy S10Brand:Samsungprice:500", all);
            // Category, sub-category and brand filters combine with the name text. With sub 0,
            // brand 2's phone is still found; a search with no hit answers No product available!.
            string byBrand = Pages.Post(browser, "Items/DoSearch", "cat", "1", "sub", "0", "brand", "2", "mydata", "o").Content.ReadAsStringAsync().Result;
            Assert.Contains("name:Nokia 3310", byBrand);
            Assert.DoesNotContain("Galaxy", byBrand);
            Assert.Contains("No product available!", Pages.Post(browser, "Items/DoSearch", "cat", "2", "sub", "3", "brand", "0", "mydata", "Galaxy").Content.ReadAsStringAsync().Result);
        }
    }

    /// <summary>
    /// The jewellery shop (Category, Cart, User). Seeded: rings (Gold ring, Diamond ring),
    /// a pendant and a bracelet.
    /// </summary>
    [Collection("Web")]
    public class JewelleryTests
    {
        private readonly WebHost web;

        public JewelleryTests(WebHost web)
        {
            this.web = web;
        }

        private static long productId(string name)
        {
            // Looks a product's id up by name; if no row matches, unboxing the empty result to
            // long throws.
            return (long)Pages.Scalar("Database1Entities8", "SELECT Id FROM AllProducts WHERE Name = @p0", name);
        }

        [Fact]
        public void RingsBraceletsAndPendants()
        {
            var browser = web.Browser();
            string rings = Pages.Get(browser, "Category/Rings");
            // While signed out, each ring links to SignIn with its id as ref, and the other
            // categories list name and price on their own pages.
            Assert.Contains("Gold ring, 300 <a href=\"/Category/SignIn?ref=" + productId("Gold ring") + "\">", rings);
            Assert.DoesNotContain("Pearl bracelet", rings);
            Assert.Contains("Pearl bracelet, 200", Pages.Get(browser, "Category/Bracelets"));
            Assert.Contains("Silver pendant, 120", Pages.Get(browser, "Category/Pendants"));
        }

        [Fact]
        public void SignUpWithItsChecksThenSignInAndOut()
        {
            var browser = web.Browser();
            string email = Pages.Unique("lois") + "@example.org";
            // An empty first name is refused with a message and no account is made, so
            // CheckUserName still answers false.
            string refused = Pages.Post(browser, "Category/SignUp", "FirstName", "", "LastName", "Lane", "Email", email, "Password", "pw").Content.ReadAsStringAsync().Result;
            Assert.Contains("Please provide a valid First Name", refused);
            Assert.Equal("false", Pages.Get(browser, "Category/CheckUserName?email=" + email));
            // A valid sign-up redirects to Home and leaves this client signed in, which is why
            // Rings now links to Order instead of SignIn.
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Category/SignUp", "FirstName", "Lois", "LastName", "Lane", "Email", email, "Password", "pw")));
            Assert.Equal("true", Pages.Get(browser, "Category/CheckUserName?email=" + email));
            // The duplicate email is posted from a second client, so this client's sign-in is left
            // as it was.
            Assert.Contains("Email is already in use!", Pages.Post(web.Browser(), "Category/SignUp", "FirstName", "Lo", "LastName", "L", "Email", email, "Password", "x").Content.ReadAsStringAsync().Result);
            Assert.Contains("href=\"/Category/Order?ref=", Pages.Get(browser, "Category/Rings"));

            // Signing out brings back the SignIn links. A wrong password is refused with a
            // message, and the right one goes to Home.
            Assert.Equal("/Home", Pages.Location(browser.GetAsync("Category/SignOut").Result));
            Assert.Contains("href=\"/Category/SignIn?ref=", Pages.Get(browser, "Category/Rings"));
            Assert.Contains("Either Email or Password is wrong!", Pages.Post(browser, "Category/SignIn", "Email", email, "Password", "wrong").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Home", Pages.Location(Pages.Post(browser, "Category/SignIn", "Email", email, "Password", "pw")));
        }

        [Fact]
        public void OrderAProductAndSeeItsReceipt()
        {
            var browser = web.Browser();
            long diamond = productId("Diamond ring");
            string email = Pages.Unique("buyer") + "@example.org";
            Pages.Post(browser, "Category/SignUp", "FirstName", "Bea", "LastName", "Buyer", "Email", email, "Password", "pw");
            // Opening SignIn with ref keeps the product, so the sign-in that follows redirects to
            // Order instead of Home, and Order fills mreference with that id.
            Pages.Get(browser, "Category/SignIn?ref=" + diamond);
            Assert.Equal("/Category/Order", Pages.Location(Pages.Post(browser, "Category/SignIn", "Email", email, "Password", "pw")));
            Assert.Contains("name=\"mreference\" value=\"" + diamond + "\"", Pages.Get(browser, "Category/Order"));
            // Without an address the order is refused; with one it redirects to Receipt.
            Assert.Contains("Please provide a valid address", Pages.Post(browser, "Category/Order", "mreference", diamond.ToString(), "Description", "Bea", "qty", "3").Content.ReadAsStringAsync().Result);
            Assert.Equal("/Category/Receipt", Pages.Location(Pages.Post(browser, "Category/Order", "mreference", diamond.ToString(), "Description", "Bea", "Address", "1 Main St", "qty", "3")));
            string receipt = Pages.Get(browser, "Category/Receipt");
            Assert.Contains("<th>Product</th><td>Diamond ring</td>", receipt);
            // The receipt prices the line as rate times quantity: 900 × 3 = 2700.
            Assert.Contains("<th>Rate</th><td>900</td>", receipt);
            Assert.Contains("<th>Price</th><td>2700</td>", receipt);
        }

        [Fact]
        public void CustomersListedEditedAndDeleted()
        {
            var browser = web.Browser();
            string email = Pages.Unique("kent") + "@example.org";
            // SignUpValidation redirects to /User/login in lower case, and the new email then
            // counts as taken.
            Assert.Equal("/User/login", Pages.Location(Pages.Post(browser, "User/SignUpValidation", "FirstName", "Clark", "LastName", "Kent", "Email", email, "Password", "pw")));
            Assert.Equal("true", Pages.Get(browser, "User/CheckUserName?Email=" + email));
            // A customer's correct login goes to Category/Products, while a wrong password shows
            // the Log in page again.
            Assert.Equal("/Category/Products", Pages.Location(Pages.Post(browser, "User/Login", "email", email, "password", "pw")));
            Assert.Contains("<h1>Log in</h1>", Pages.Post(browser, "User/Login", "email", email, "password", "no").Content.ReadAsStringAsync().Result);

            long id = (long)Pages.Scalar("Database1Entities8", "SELECT CId FROM Registers WHERE Email = @p0", email);
            // For a customer, Delete and UpdateConfirm both redirect to User/Login, and the stored
            // first name stays unchanged.
            Assert.Equal("/User/Login", Pages.Location(browser.GetAsync("Cart/Delete/" + id).Result));
            Assert.Equal("/User/Login", Pages.Location(Pages.Post(browser, "Cart/UpdateConfirm/" + id, "fn", "Superman")));
            Assert.Equal("Clark", Pages.Scalar("Database1Entities8", "SELECT FirstName FROM Registers WHERE CId = @p0", id));

            browser = web.Browser();
            // A new client signs in the seeded admin, which lands on Admin/Menu.
            Assert.Equal("/Admin/Menu", Pages.Location(Pages.Post(browser, "User/Login", "email", "admin@example.org", "password", "jewel1")));
            // Admin lists each customer with an Update link by CId, and the Add page shows the
            // customer's email.
            Assert.Contains("<a href=\"/Cart/Update/" + id + "\">", Pages.Get(browser, "Cart/Admin"));
            Assert.Contains(email, Pages.Get(browser, "Cart/Add"));
            // UpdateConfirm saves the first name and redirects to that customer's Update form.
            // Delete then redirects to Admin and removes the customer.
            Assert.Equal("/Cart/Update/" + id, Pages.Location(Pages.Post(browser, "Cart/UpdateConfirm/" + id, "fn", "Superman")));
            Assert.Contains("value=\"Superman\"", Pages.Get(browser, "Cart/Update/" + id));
            Assert.Equal("/Cart/Admin", Pages.Location(browser.GetAsync("Cart/Delete/" + id).Result));
            Assert.DoesNotContain(email, Pages.Get(browser, "Cart/Admin"));
        }
    }

    /// <summary>
    /// The mobile-phone catalogue (Main, Client). Seeded: Galaxy S10, Galaxy A10, iPhone XR (3),
    /// Nokia 8.1.
    /// </summary>
    [Collection("Web")]
    public class MobilePhoneTests
    {
        private readonly WebHost web;

        public MobilePhoneTests(WebHost web)
        {
            this.web = web;
        }

        private HttpClient client()
        {
            var browser = web.Browser();
            string name = Pages.Unique("mona");
            Assert.Equal("/Main/Success", Pages.Location(Pages.Post(browser, "Main/SignUpConfirm", "UserName", name, "Password", "pw")));
            // Only the start of the login redirect is checked, since the path goes on after
            // /Client/Index/.
            Assert.StartsWith("/Client/Index/", Pages.Location(Pages.Post(browser, "Main/LogInConfirm", "UserName", name, "Password", "pw")));
            return browser;
        }

        /// <summary>
        /// Reports which of the four seeded phones appear as table cells, each followed by a
        /// semicolon. The order follows the array below, not the page, and a page with none gives
        /// an empty string.
        /// </summary>
        private static string phones(string page)
        {
            string names = "";
            foreach (string phone in new[] { "Galaxy S10", "Galaxy A10", "iPhone XR", "Nokia 8.1" })
                if (page.Contains("<td>" + phone + "</td>"))
                    names += phone + ";";
            return names;
        }

        [Fact]
        public void SignUpWithItsChecksThenLogInAndOut()
        {
            var browser = web.Browser();
            string name = Pages.Unique("sam");
            // An empty name is refused with the required message, and nothing is stored.
            Assert.Contains("The UserName field is required.", Pages.Post(browser, "Main/SignUpConfirm", "UserName", "", "Password", "pw").Content.ReadAsStringAsync().Result);
            Assert.Equal("false", Pages.Get(browser, "Main/CheckUserName?userName=" + name));
            Assert.Equal("/Main/Success", Pages.Location(Pages.Post(browser, "Main/SignUpConfirm", "UserName", name, "Password", "pw")));
            Assert.Equal("true", Pages.Get(browser, "Main/CheckUserName?userName=" + name));
            // Signing up a taken name again redirects to Failure, even with another password.
            Assert.Equal("/Main/Failure", Pages.Location(Pages.Post(browser, "Main/SignUpConfirm", "UserName", name, "Password", "other")));

            // A wrong password goes to NoRecordFound, and Client/Index without a login goes to
            // LogIn.
            Assert.Equal("/Main/NoRecordFound", Pages.Location(Pages.Post(browser, "Main/LogInConfirm", "UserName", name, "Password", "wrong")));
            Assert.Equal("/Main/LogIn", Pages.Location(browser.GetAsync("Client/Index").Result));
            Pages.Post(browser, "Main/LogInConfirm", "UserName", name, "Password", "pw");
            Assert.Contains("action=\"/Client/SearchMobile\"", Pages.Get(browser, "Client/Index"));
            // Logout redirects to Main/Logout and ends the login, so Index goes back to LogIn.
            Assert.Equal("/Main/Logout", Pages.Location(browser.GetAsync("Client/Logout").Result));
            Assert.Equal("/Main/LogIn", Pages.Location(browser.GetAsync("Client/Index").Result));
        }

        [Fact]
        public void SearchAndFilters()
        {
            var browser = client();
            // SearchMobile and ShowMobile both filter by name, and IsMobileExist answers true or
            // false as text.
            Assert.Equal("Galaxy S10;Galaxy A10;", phones(Pages.Get(browser, "Client/SearchMobile?name=Galaxy")));
            Assert.Equal("Nokia 8.1;", phones(Pages.Get(browser, "Client/ShowMobile?name=Nokia")));
            Assert.Equal("true", Pages.Get(browser, "Client/IsMobileExist?name=iPhone"));
            Assert.Equal("false", Pages.Get(browser, "Client/IsMobileExist?name=Pixel"));
            Assert.Equal("iPhone XR;", phones(Pages.Get(browser, "Client/ShowMobileListByBrand?brand=Apple")));
            // The price range 100 to 400 and the screen range 6.15 to 6.3 keep the same two
            // phones, so the other two fall outside both.
            Assert.Equal("Galaxy A10;Nokia 8.1;", phones(Pages.Get(browser, "Client/ShowMobileListByPrice?minPrice=100&maxPrice=400")));
            Assert.Equal("iPhone XR;", phones(Pages.Get(browser, "Client/ShowMobileListByOS?os=iOS")));
            Assert.Equal("Galaxy S10;", phones(Pages.Get(browser, "Client/ShowMobileListByCamera?camera=16")));
            Assert.Equal("Galaxy A10;Nokia 8.1;", phones(Pages.Get(browser, "Client/ShowMobileListByScreen?minScr=6.15&maxScr=6.3")));
            Assert.Equal("Galaxy S10;Galaxy A10;iPhone XR;Nokia 8.1;", phones(Pages.Get(browser, "Client/ShowAllMobiles")));
        }

        [Fact]
        public void FavouritesAndTheInformationPages()
        {
            var browser = client();
            // A new user starts with no favourites.
            Assert.Equal("", phones(Pages.Get(browser, "Client/ShowFavouriteMobiles")));
            string added = Pages.Get(browser, "Client/AddFavourite?mobileId=3");
            Assert.Contains("<h1>Added to your favourites</h1>", added);
            // AddFavourite answers a confirmation page with no nav element.
            Assert.DoesNotContain("<nav>", added);
            string favourites = Pages.Get(browser, "Client/ShowFavouriteMobiles");
            Assert.Equal("iPhone XR;", phones(favourites));
            // The favourites page links each entry to DeleteFavourite by mobileId, and requesting
            // that link empties the list again.
            Assert.Contains("/Client/DeleteFavourite?mobileId=3", favourites);
            Pages.Get(browser, "Client/DeleteFavourite?mobileId=3");
            Assert.Equal("", phones(Pages.Get(browser, "Client/ShowFavouriteMobiles")));
            Assert.Contains("<h1>Contact us</h1>", Pages.Get(browser, "Client/ContactUs"));
            Assert.Contains("<h1>About us</h1>", Pages.Get(browser, "Client/AboutUs"));
        }
    }

    /// <summary>
    /// The computer shop (Computer). Seeded: Inspiron 15 (1) and XPS 13 (2) of Dell, Pavilion 14 (3)
    /// of HP, and the counted pages.
    /// </summary>
    [Collection("Web")]
    public class ComputerTests
    {
        private readonly WebHost web;

        public ComputerTests(WebHost web)
        {
            this.web = web;
        }

        private static long visits(string page)
        {
            // Reads a page's visit counter from the pages table by the page's name.
            return (long)Pages.Scalar("DBEntities9", "SELECT visits FROM pages WHERE pages = @p0", page);
        }

        [Fact]
        public void ListsAndItemsCountTheirVisits()
        {
            var browser = web.Browser();
            // Counters are read before the visits so the check holds whatever earlier runs left;
            // each of the four pages is opened once, so each counter must rise by exactly one.
            long dell = visits("Dell"), hp = visits("HP"), dinfo = visits("DInfo"), hinfo = visits("HInfo");
            string dells = Pages.Get(browser, "Computer/Dell");
            // Each maker's list links its items by id to that maker's info page, DInfo or HInfo,
            // and leaves out the other maker's items.
            Assert.Contains("<a href=\"/Computer/DInfo/2\">XPS 13</a>", dells);
            Assert.DoesNotContain("Pavilion", dells);
            Assert.Contains("<a href=\"/Computer/HInfo/3\">Pavilion 14</a>", Pages.Get(browser, "Computer/HP"));
            Assert.Contains("<th>RAM</th><td>16 GB</td>", Pages.Get(browser, "Computer/DInfo/2"));
            Assert.Contains("<h1>Pavilion 14</h1>", Pages.Get(browser, "Computer/HInfo/3"));
            Assert.Equal(new[] { dell + 1, hp + 1, dinfo + 1, hinfo + 1 }, new[] { visits("Dell"), visits("HP"), visits("DInfo"), visits("HInfo") });
        }
    }

    /// <summary>
    /// The blog (Post, Stuff, examTips, signup).
    /// </summary>
    [Collection("Web")]
    public class BlogTests
    {
        private readonly WebHost web;

        public BlogTests(WebHost web)
        {
            this.web = web;
        }

        /// <summary>
        /// A browser signed in as a new writer: only a signed-in writer deletes posts and files.
        /// </summary>
        private System.Net.Http.HttpClient writer()
        {
            // Neither sign-up nor sign-in is asserted here, so a failure shows up later, at the
            // first step that needs the sign-in.
            var browser = web.Browser();
            string name = Pages.Unique("writer");
            Pages.Post(browser, "signup/save", "author", name, "password", "pw");
            Pages.Post(browser, "signup/signIn", "author", name, "password", "pw");
            return browser;
        }

        [Fact]
        public void SignUpWithTheNameCheckThenSignIn()
        {
            var browser = web.Browser();
            string name = Pages.Unique("writer");
            // CheckUserName answers false before sign-up and true after, and Post/CheckUserName
            // agrees for the same name.
            Assert.Equal("false", Pages.Get(browser, "signup/CheckUserName?userName=" + name));
            Assert.Contains("You are signed up", Pages.Post(browser, "signup/save", "author", name, "password", "pw").Content.ReadAsStringAsync().Result);
            Assert.Equal("true", Pages.Get(browser, "signup/CheckUserName?userName=" + name));
            Assert.Equal("true", Pages.Get(browser, "Post/CheckUserName?userName=" + name));
            Assert.Contains("You are signed in", Pages.Post(browser, "signup/signIn", "author", name, "password", "pw").Content.ReadAsStringAsync().Result);
            // A wrong password returns the sign-up form rather than the signed-in message.
            Assert.Contains("action=\"/signup/save\"", Pages.Post(browser, "signup/signIn", "author", name, "password", "no").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void PostsCreatedListedSearchedAndDeleted()
        {
            var browser = writer();
            Assert.Contains("action=\"/Post/save\"", Pages.Get(browser, "Post/post"));
            string title = Pages.Unique("Tips");
            // Post/save answers with the new post's page headed by its name, and the post's Id is
            // then read from Posts by that name.
            Assert.Contains("<h1>" + title + "</h1>", Pages.Post(browser, "Post/save", "Name", title, "Txt", "Sleep well", "Url", "http://example.org/").Content.ReadAsStringAsync().Result);
            long id = (long)Pages.Scalar("Database1Entities3", "SELECT Id FROM Posts WHERE Name = @p0", title);
            // examTips lists each post as cells of id, name and text.
            Assert.Contains("<td>" + id + "</td><td>" + title + "</td><td>Sleep well</td>", Pages.Get(browser, "examTips/examTips"));
            // postSearch takes an id: the post's own id finds it, while an id 1000 higher does
            // not.
            Assert.Contains(title, Pages.Get(browser, "examTips/postSearch?search=" + id));
            Assert.DoesNotContain(title, Pages.Get(browser, "examTips/postSearch?search=" + (id + 1000)));
            // postDelete from a client with no sign-in still shows the post. The writer's call
            // deletes it and answers the Posts list without it.
            Assert.Contains(title, Pages.Get(web.Browser(), "examTips/postDelete?delete=" + id));
            string after = Pages.Get(browser, "examTips/postDelete?delete=" + id);
            Assert.Contains("<h1>Posts</h1>", after);
            Assert.DoesNotContain(title, after);
        }

        [Fact]
        public void FilesUploadedListedSearchedAndDeleted()
        {
            var browser = writer();
            string name = Pages.Unique("notes") + ".txt";
            // The upload reply names the file by the relative path ../Files/name, the same text
            // later looked up in FilePath, and the file itself lands under Files.
            Assert.Contains("../Files/" + name, Pages.Upload(browser, "Post/fileUploadReply", name, "detail", "Chapter notes").Content.ReadAsStringAsync().Result);
            Assert.True(File.Exists(Pages.SiteFile("Files/" + name)));
            long id = (long)Pages.Scalar("Database1Entities3", "SELECT id FROM Files WHERE FilePath = @p0", "../Files/" + name);
            // thetaStuff lists each file as id, path and detail, and stuffSearch finds it by id.
            Assert.Contains("<td>" + id + "</td><td>../Files/" + name + "</td><td>Chapter notes</td>", Pages.Get(browser, "Stuff/thetaStuff"));
            Assert.Contains(name, Pages.Get(browser, "Stuff/stuffSearch?search=" + id));
            // As with posts, a delete without a sign-in leaves the file listed, while the writer's
            // delete answers the Files list without it.
            Assert.Contains(name, Pages.Get(web.Browser(), "Stuff/stuffDelete?delete=" + id));
            string after = Pages.Get(browser, "Stuff/stuffDelete?delete=" + id);
            Assert.Contains("<h1>Files</h1>", after);
            Assert.DoesNotContain(name, after);
        }
    }
}
