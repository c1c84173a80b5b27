using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Norvovex.Cms.Tests
{
    [Collection("site")]
    public class ApiTests
    {
        private readonly SiteFixture _site;

        public ApiTests(SiteFixture site)
        {
            _site = site;
        }

        private string Text(string url) => _site.Client.GetStringAsync(url).Result;

        private JToken Json(string url) => JToken.Parse(Text(url));

        private static string[] Names(JToken pages) => pages.Select(x => (string)x["fileName"]).ToArray();

        [Fact]
        public void GetPage_AnswersTheContentByPermalinkOrId()
        {
            Assert.Equal("\"<h2>About Us</h2><p>Norvovex is a site built for content management.</p>\"", Text("/en/cms-api/GetPage?id=about-us"));
            Assert.Equal("\"About Us Norvovex is a site built for content management.\"", Text("/cms-api/GetPageContent?lang=en&strip=true&id=b0000000-0000-0000-0000-000000000021"));
            Assert.Equal(new[] { "alt-c", "alt-b", "alt-a" }, Json("/cms-api/GetPageAsJson?id=kategori&pages=true")["Data"]["Pages"].Select(x => (string)x["FileName"]));
            foreach (var id in new[] { "", "yok", "uyelere-ozel" })
                Assert.Equal(HttpStatusCode.NotFound, _site.Client.GetAsync("/cms-api/GetPage?id=" + id).Result.StatusCode);
        }

        [Fact]
        public void GetPages_AnswersAPageWithItsImagesAndFiles()
        {
            SiteTests.PageFiles(_site);
            var page = Json("/cms-api/GetPages?lang=tr&pageName=alt-a")["data"];
            Assert.Equal("Alt A", (string)page["title"]);
            Assert.Contains("resim.png", page["pageImages"].Select(x => (string)x["name"]));
            var file = page["pageFiles"].Single(x => (string)x["name"] == "rapor.pdf");
            Assert.Equal(new object[] { "rapor.pdf", ".pdf", "application/pdf", 5L }, new object[] { (string)file["name"], (string)file["extension"], (string)file["mime-type"], (long)file["size"] });
        }

        [Theory]
        [InlineData("take=2", 1, "alt-a,alt-b")]
        [InlineData("take=2&sort=Title%20DESC", 1, "alt-c,alt-b")]
        public void GetPages_PagesAndSortsACategory(string query, int pageNo, string names)
        {
            var result = Json("/cms-api/GetPages?lang=tr&pageName=kategori&" + query);
            Assert.Equal(new[] { 3, pageNo }, new[] { (int)result["count"], (int)result["pageNo"] });
            Assert.Equal(names.Split(','), Names(result["data"]));
            Assert.All(result["data"], x => Assert.Equal("", (string)x["pageContent"]));
        }

        [Theory]
        [InlineData("tr", "ortak", "alt-a,alt-b")]
        [InlineData("tr", "", "")]
        public void GetPagesByTag_AnswersThePagesWithAnyOfTheTags(string lang, string tags, string names)
        {
            Assert.Equal(names.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), Names(Json($"/cms-api/GetPagesByTag?lang={lang}&tags={tags}")["data"]));
        }

        [Fact]
        public void GetMenu_AnswersTheMenuTree()
        {
            var kategori = Json("/cms-api/GetMenu?lang=tr&menuId=main").Single(x => (string)x["title"] == "Kategori");
            Assert.Equal("~/tr/torun", (string)kategori["items"].Single()["items"].Single()["url"]);
        }

        [Theory]
        [InlineData("tr", "05 Mart 2026|10-12 Mart 2026|28 Mart - 02 Nisan 2026|30 Aralık 2026 - 02 Ocak 2027|10 Haziran 2027 - 12 Haziran 2028")]
        [InlineData("en", "30 December 2026 - 02 January 2027")]
        public void GetEvents_FormatsEachDateCaseInTheLanguagesCulture(string lang, string dates)
        {
            var events = Json("/cms-api/GetEvents?start=2026-01-01&end=2028-12-31&lang=" + lang);
            Assert.Equal(dates, string.Join("|", events.Select(x => (string)x["dateString"])));
        }

        [Fact]
        public void GetEventsAsPage_PagesTheEventsInTheRange()
        {
            Assert.Equal(new[] { "etkinlik-ay", "etkinlik-yil" }, Names(Json("/tr/cms-api/GetEventsAsPage?start=2026-03-11&end=2026-03-30")));
            Assert.Equal(new[] { "etkinlik-yil" }, Names(Json("/cms-api/GetEventsAsPage?lang=tr&start=2026-01-01&end=2027-12-31&page=2&pageSize=1&tags=etkinlik")));
        }

        [Fact]
        public void SubscribeNewsletter_StoresASubscriberOncePerEmail()
        {
            for (var i = 0; i < 2; i++)
                Assert.True((bool)Json("/cms-api/SubscribeNewsletter?fullname=Ali%20Veli&email=ali@example.com")["success"]);
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", $"\"{Path.Combine(_site.Root, "App_Data", "site.db")}\" \"SELECT COUNT(*), IpAddress FROM NewsletterSubscribers WHERE Email = 'ali@example.com'\"") { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.Equal("1|127.0.0.1", sqlite.StandardOutput.ReadToEnd().Trim());
        }

        [Fact]
        public void SubscribeNewsletter_Answers400ForAnEmptyField()
        {
            var result = Json("/cms-api/SubscribeNewsletter?fullname=Ali&email=%20");
            Assert.Equal(new object[] { false, 400L }, new object[] { (bool)result["success"], (long)result["statusCode"] });
        }

        [Fact]
        public void GetUrl_FetchesFromTheListedHostsOrAnswersTheErrorsMessage()
        {
            Assert.Contains("User-agent: *", (string)Json($"/cms-api/GetUrl?url={_site.BaseUrl}/robots.txt"));
            Assert.Equal("About Us", (string)Json($"/cms-api/GetUrlAsJson?url={_site.BaseUrl}/cms-api/GetMenu%3Flang%3Den%26menuId%3Dmain")[0]["title"]);
            foreach (var (url, status, message) in new[] { ("GetUrlAsJson?url=http://127.0.0.1:1/", HttpStatusCode.BadGateway, "\"Connection refused\""),
                ($"GetUrl?url={_site.BaseUrl.Replace("127.0.0.1", "localhost")}/robots.txt", HttpStatusCode.Forbidden, "") }) // app:geturl:hosts lists 127.0.0.1 only
            {
                var response = _site.Client.GetAsync("/cms-api/" + url).Result;
                Assert.Equal((status, message), (response.StatusCode, response.Content.ReadAsStringAsync().Result));
            }
        }
    }
}
