/*
 * Tests the electronics shop over HTTP. It covers the static information pages and the tablet
 * listing, then a cart taken through checkout to an order the admin can see. It also covers user
 * and admin login, product upload, update and delete, and item adding. Routes are requested
 * exactly as the site spells them. Created rows use names from Pages.Unique and are found again on
 * the listing pages or through SQL on the Products table, while cart totals come from the seeded
 * item prices.
 */
using System.IO;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The electronics shop (Acount, Products, Product, Login and the information pages). Seeded:
    /// the items Canon EOS 200D (550), Dell XPS 13 and Galaxy Tab S6 (650), the products Galaxy Tab
    /// S6 (new) and iPad 2017, and the user buyer@example.org (buy1).
    /// </summary>
    [Collection("Web")]
    public class ElectronicsTests
    {
        private readonly WebHost web;

        public ElectronicsTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void InformationPages()
        {
            var browser = web.Browser();
            // Each of these routes only has to render a page with an h1.
            string[] pages = { "Camera/index", "Camera/camAll", "Camera/cam1", "Camera/cam2", "Camera/cam3",
                "Laptop/index", "Laptop/lapAll", "Laptop/lap1", "Laptop/lap2", "Laptop/lap3",
                "MobilePhone/news", "MobilePhone/mobAll", "MobilePhone/mob1", "MobilePhone/mob2", "MobilePhone/mob3", "MobilePhone/isndex", "MobilePhone/index",
                "Television/index", "Television/tvAll", "Television/tv1", "Television/tv2", "Television/tv3",
                "Tablet/tabAll", "Tablet/tab2", "Tablet/tab3", "Tablet/details", "Tablet/contact", "Acount/contact1", "Acount/aboutus1" };
            foreach (string page in pages)
                Assert.Contains("<h1>", Pages.Get(browser, page));
            // The laptop, phone and television sites each serve the same six information pages.
            foreach (string site in new[] { "Laptop", "MobilePhone", "Television" })
                foreach (string page in new[] { "about_us", "contact_us", "privacy", "projects", "services", "support" })
                    Assert.Contains("<h1>", Pages.Get(browser, site + "/" + page));
            Assert.Contains("<h1>All cameras</h1>", Pages.Get(browser, "Camera/camAll"));
        }

        [Fact]
        public void NewTablets()
        {
            string page = Pages.Get(web.Browser(), "Tablet/tab1");
            // The Galaxy Tab S6 must be listed with the price 650, and iPad 2017 must not appear.
            Assert.Contains("Galaxy Tab S6</a> 650", page);
            Assert.DoesNotContain("iPad 2017", page);
        }

        [Fact]
        public void CatalogueCartCheckOutAndTheAdminsOrders()
        {
            var browser = web.Browser();
            // Cart links carry the product name with its spaces encoded as +.
            Assert.Contains("/Acount/addToCart?pname=Canon+EOS+200D", Pages.Get(browser, "Products/product"));
            Assert.Contains("/Acount/addToCart?pname=Galaxy+Tab+S6", Pages.Get(browser, "Acount/product1"));
            // Adding to the cart redirects back to the product1 listing.
            Assert.Equal("/Acount/product1", Pages.Location(browser.GetAsync("Acount/addToCart?pname=Canon+EOS+200D").Result));
            browser.GetAsync("Acount/addToCart?pname=Galaxy+Tab+S6").Wait();
            string checkout = Pages.Get(browser, "Acount/chekout");
            // 1200 is the two seeded prices added up: Canon EOS 200D at 550 plus Galaxy Tab S6 at
            // 650.
            Assert.Contains("Total: 1200", checkout);
            // The hidden prods field lists the cart's names in the order they were added, joined
            // by a comma and a space.
            Assert.Contains("name=\"prods\" value=\"Canon EOS 200D, Galaxy Tab S6\"", checkout);

            string buyer = Pages.Unique("Bob");
            Assert.Equal("/Acount/Index1", Pages.Location(Pages.Post(browser, "Acount/placeOrder", "total", "1200", "prods", "Canon EOS 200D, Galaxy Tab S6", "uname", buyer, "d1", "2026-12-14", "add", "1 Main St")));
            // Without an admin login, the orders page redirects to the login page.
            Assert.Equal("/Login/login", Pages.Location(browser.GetAsync("Acount/seeAdminOrder").Result));
            Pages.Post(browser, "Acount/UserLogin", "e", "admin", "p", "admin");
            // After the admin login, the new order shows as a row with buyer, date, products and
            // total, found by the buyer name.
            Assert.Contains("<td>" + buyer + "</td><td>2026-12-14</td><td>Canon EOS 200D, Galaxy Tab S6</td><td>1200</td>", Pages.Get(browser, "Acount/seeAdminOrder"));
            // Placing the order emptied the cart.
            Assert.DoesNotContain("<td>Canon", Pages.Get(browser, "Acount/chekout"));
        }

        [Fact]
        public void UserLoginWithItsPages()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/Acount/UserLogin\"", Pages.Get(browser, "Login/login"));
            // UserLogin sends a user to Index1, a wrong password to Error and the admin to Index.
            Assert.Equal("/Acount/Index1", Pages.Location(Pages.Post(browser, "Acount/UserLogin", "e", "buyer@example.org", "p", "buy1")));
            Assert.Equal("/Acount/Error", Pages.Location(Pages.Post(browser, "Acount/UserLogin", "e", "buyer@example.org", "p", "wrong")));
            Assert.Equal("/Acount/Index", Pages.Location(Pages.Post(browser, "Acount/UserLogin", "e", "admin", "p", "admin")));
            Assert.Contains("<h1>Your activity</h1>", Pages.Get(browser, "Acount/Index1"));
            Assert.Contains("<h1>Wrong e-mail or password</h1>", Pages.Get(browser, "Acount/Error"));
            Assert.Contains("/Acount/seeAdminOrder", Pages.Get(browser, "Acount/Index"));
        }

        [Fact]
        public void ProductUploadedShownUpdatedAndDeleted()
        {
            var browser = web.Browser();
            string name = Pages.Unique("Nikon");
            // A .jpg upload with its fields redirects to Display and saves the image under images/
            // with its uploaded name.
            Assert.Equal("/Product/Display", Pages.Location(Pages.Upload(browser, "Product/FileUpload", name + ".jpg", "Category", "Camera", "n1", name, "p1", "450", "d1", "A starter camera")));
            Assert.True(File.Exists(Pages.SiteFile("images/" + name + ".jpg")));
            // The new product's id is read by name and used in the Detail, update and Delete
            // routes.
            long id = (long)Pages.Scalar("Database1Entities3", "SELECT Id FROM Products WHERE Name = @p0", name);
            Assert.Contains("<a href=\"/Product/Detail/" + id + "\">" + name + "</a>", Pages.Get(browser, "Product/Display"));
            Assert.Contains("<p>A starter camera</p>", Pages.Get(browser, "Product/Detail/" + id));

            // The same upload with a .txt file adds no product to the listing.
            Pages.Upload(browser, "Product/FileUpload", name + ".txt", "Category", "Camera", "n1", name + "txt", "p1", "1", "d1", "x");
            Assert.DoesNotContain(name + "txt", Pages.Get(browser, "Product/Display"));

            Assert.Contains("value=\"450\"", Pages.Get(browser, "Product/update/" + id));
            // Posting the update redirects to Display, and the detail page then shows the new
            // price.
            Assert.Equal("/Product/Display", Pages.Location(Pages.Post(browser, "Product/updated/" + id, "Name", name + " kit", "Price", "500", "Description", "With a lens")));
            Assert.Contains("Price: 500", Pages.Get(browser, "Product/Detail/" + id));
            // Delete is a plain GET that redirects to Display, after which the name is gone.
            Assert.Equal("/Product/Display", Pages.Location(browser.GetAsync("Product/Delete/" + id).Result));
            Assert.DoesNotContain(name, Pages.Get(browser, "Product/Display"));
        }

        [Fact]
        public void AddAnItemThroughTheHomeRepository()
        {
            var browser = web.Browser();
            string name = Pages.Unique("Sony");
            // addItem redirects to the itemAdded page, and the item then appears on Display.
            Assert.Equal("/Product/itemAdded", Pages.Location(Pages.Post(browser, "Product/addItem", "Name", name, "Price", "600", "Category", "Camera", "Description", "Mirrorless")));
            Assert.Contains("<h1>Item added</h1>", Pages.Get(browser, "Product/itemAdded"));
            Assert.Contains(name, Pages.Get(browser, "Product/Display"));
        }

        [Fact]
        public void OrderShoppingAndPlaceOrderPages()
        {
            var browser = web.Browser();
            Assert.Contains("<h1>Order</h1>", Pages.Get(browser, "Product/order"));
            Assert.Contains("<h1>Shopping</h1>", Pages.Get(browser, "Product/shopping"));
            Assert.Contains("<h1>Place order</h1>", Pages.Get(browser, "Product/PlaceOrder"));
        }
    }
}
