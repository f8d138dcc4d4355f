/*
 * Drives two web areas over HTTP with xUnit: the product catalogue under catalogue/ and the
 * video-search API at the site root. Each test takes a client from web.Browser() and requests
 * pages through Pages.Get. It then checks the returned text for fragments, for exact bodies or for
 * what must be absent. The "Web" collection attribute has xUnit pass both classes the same
 * WebHost, and it keeps them from running alongside the other classes in that collection.
 */
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// The product catalogue, the web app of src/MvcApplication at /catalogue/. Seeded: Galaxy S10
    /// (1, latest), Galaxy A10 (2) and iPhone XR (3, latest), phones, and the laptop MacBook Air (4).
    /// </summary>
    [Collection("Web")]
    public class ProductCatalogueTests
    {
        private readonly WebHost web;

        /// <summary>
        /// xUnit builds one instance of the class per test method, so this runs before every test
        /// and hands over the shared host.
        /// </summary>
        public ProductCatalogueTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void ProductListWithDetailsAndQuantity()
        {
            var browser = web.Browser();
            // Index lists each product as a link to its Details page keyed by id, here product 4.
            Assert.Contains("<a href=\"/catalogue/Home/Details/4\">MacBook Air</a>", Pages.Get(browser, "catalogue/Home/Index"));
            string details = Pages.Get(browser, "catalogue/Home/Details/3");
            Assert.Contains("<p>Phone by Apple, Latest</p>", details);
            // Details comes back without an html element, so the page is rendered without the full
            // layout around it.
            Assert.DoesNotContain("<html>", details);
            // The quantity form carries the product id in an input named id, which GetQuantity
            // receives back together with the chosen quantity.
            Assert.Contains("name=\"id\" value=\"2\"", Pages.Get(browser, "catalogue/Home/Quantity/2"));
            // GetQuantity answers with the quantity alone as plain text: quantity=3 gives the body
            // 3.
            Assert.Equal("3", Pages.Get(browser, "catalogue/Home/GetQuantity?quantity=3&id=2"));
        }

        [Fact]
        public void ByTypeLatestAndByManufacturer()
        {
            var browser = web.Browser();
            // Partial/{type} filters by product type, so the laptop page holds none of the seeded
            // phones.
            string laptops = Pages.Get(browser, "catalogue/Home/Partial/Laptop");
            Assert.Contains("MacBook Air", laptops);
            Assert.DoesNotContain("Galaxy", laptops);
            // Specials_menu lists the latest items 1 and 3 and leaves out product 2.
            string latest = Pages.Get(browser, "catalogue/Home/Specials_menu");
            Assert.Contains("Galaxy S10", latest);
            Assert.Contains("iPhone XR", latest);
            Assert.DoesNotContain("Galaxy A10", latest);
            // Manufacturer/{name} keeps that maker's products and leaves out the other maker.
            string apple = Pages.Get(browser, "catalogue/Home/Manufacturer/Apple");
            Assert.Contains("iPhone XR", apple);
            Assert.DoesNotContain("Samsung", apple);
        }

        [Fact]
        public void SearchWithItsJsonAndCount()
        {
            var browser = web.Browser();
            Assert.Contains("action=\"/catalogue/Home/CheckSearch\"", Pages.Get(browser, "catalogue/Home/Search"));
            // CheckSearch matches part of a name and answers JSON with a name field per hit, so
            // both products sharing the searched word appear.
            string found = Pages.Get(browser, "catalogue/Home/CheckSearch?searchText=Galaxy");
            Assert.Contains("\"name\":\"Galaxy S10\"", found);
            Assert.Contains("\"name\":\"Galaxy A10\"", found);
            // With no hit the body is the bare word false rather than an empty array.
            Assert.Equal("false", Pages.Get(browser, "catalogue/Home/CheckSearch?searchText=Pixel"));
            // CheckSearchCount returns the number of hits for the same text, 2 for the two matches
            // above.
            Assert.Equal("2", Pages.Get(browser, "catalogue/Home/CheckSearchCount?searchText=Galaxy"));
        }

        [Fact]
        public void UploadAboutAndCartPages()
        {
            var browser = web.Browser();
            Assert.Contains("<h1>Upload</h1>", Pages.Get(browser, "catalogue/Home/Upload"));
            Assert.Contains("<h1>About us</h1>", Pages.Get(browser, "catalogue/Home/About_us"));
            Assert.Contains("<h1>Cart</h1>", Pages.Get(browser, "catalogue/Home/Cart"));
        }
    }

    /// <summary>
    /// The video-search API (the WebApi area) over the S3 stand-in's sample bucket: OCR text of
    /// keynote and lecture, face emotions of keynote and interview.
    /// </summary>
    [Collection("Web")]
    public class VideoSearchTests
    {
        private readonly WebHost web;

        public VideoSearchTests(WebHost web)
        {
            this.web = web;
        }

        [Fact]
        public void HealthCheckAndAnnotations()
        {
            var browser = web.Browser();
            // The root path answers the JSON string SUCCESS with its quotes, and annotations
            // answers JSON null.
            Assert.Equal("\"SUCCESS\"", Pages.Get(browser, ""));
            Assert.Equal("null", Pages.Get(browser, "annotations"));
        }

        [Fact]
        public void OcrSearchFindsTheSceneOfThePhrase()
        {
            var browser = web.Browser();
            // An OCR hit gives the video name, the start and end of the scene, and a url to the
            // .ogv file with a #t=start,end fragment (here 5,9). The outer result array wraps one
            // inner list of scenes.
            Assert.Equal("{\"result\":[[{\"file_name\":\"lecture\",\"start\":5,\"end\":9,\"url\":\"http://media.example/videos/lecture.ogv#t=5,9\"}]]}",
                Pages.Get(browser, "ocr?search_pattern=Quicksort"));
            Assert.Contains("\"file_name\":\"keynote\",\"start\":2,\"end\":3", Pages.Get(browser, "ocr?search_pattern=bucket"));
            // Each search lets go of its reads of the stored files, so the searches go on answering.
            for (int i = 0; i != 30; i++)
                Assert.Equal("{\"result\":[]}", Pages.Get(browser, "ocr?search_pattern=nowhere"));
        }

        [Fact]
        public void EmotionSearchFindsTheSceneOfTheEmotion()
        {
            var browser = web.Browser();
            // Emotion results hold two inner lists even when one is empty. A miss keeps both empty
            // lists, whereas an OCR miss gives an empty result array.
            Assert.Equal("{\"result\":[[{\"file_name\":\"interview\",\"start\":3,\"end\":5,\"url\":\"http://video-storage.example/videos/interview.ogv#t=3,5\"}],[]]}",
                Pages.Get(browser, "emotion?search_pattern=sadness"));
            Assert.Contains("\"file_name\":\"keynote\",\"start\":2,\"end\":4", Pages.Get(browser, "emotion?search_pattern=happiness"));
            for (int i = 0; i != 30; i++)
                Assert.Equal("{\"result\":[[],[]]}", Pages.Get(browser, "emotion?search_pattern=anger"));
        }
    }
}
