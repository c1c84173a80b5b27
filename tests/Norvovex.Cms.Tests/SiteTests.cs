/*
 * Drives a running site end to end over HTTP: each test sends requests through the shared
 * fixture's client and checks status codes, redirect targets and fragments of the returned HTML,
 * XML or text. All tests use one site, its web root and its base URL, so files written into the
 * root stay visible to later tests unless deleted, as default.html is. Get blocks on the send and
 * may add an Accept-Language header, and Text reads the body of such a response.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Norvovex.Cms.Tests
{
    /// <summary>
    /// The "site" collection hands every test the same fixture instance, so they all hit one
    /// started site instead of starting one per test.
    /// </summary>
    [Collection("site")]
    public class SiteTests
    {
        private readonly SiteFixture _site;

        public SiteTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// The Found and Location assertions only hold because the client returns redirects without
        /// following them.
        /// </summary>
        private HttpResponseMessage Get(string url, string acceptLanguage = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (acceptLanguage != null)
                request.Headers.Add("Accept-Language", acceptLanguage);
            // Blocking on Result wraps any send failure in an AggregateException.
            return _site.Client.SendAsync(request).Result;
        }

        /// <summary>
        /// The status code is not checked, so an error page's body comes back as text too.
        /// </summary>
        private string Text(string url) => Get(url).Content.ReadAsStringAsync().Result;

        // an image and a file of the page "alt-a" in the started site's web root
        internal static void PageFiles(SiteFixture site)
        {
            // The braces are literal characters of the directory name, not format placeholders.
            var root = Path.Combine(site.Root, "files/downloads/PageFiles/{f0000000-0000-0000-0000-000000000002}");
            Directory.CreateDirectory(Path.Combine(root, "Images"));
            Directory.CreateDirectory(Path.Combine(root, "Files"));
            // The contents are short text, not real image or PDF data, because tests only compare
            // paths and bytes; calling this twice just overwrites them.
            File.WriteAllText(Path.Combine(root, "Images/resim.png"), "png");
            File.WriteAllText(Path.Combine(root, "Files/rapor.pdf"), "rapor");
        }

        /// <summary>
        /// With no header the expected target is the Turkish default, so the site falls back to
        /// "tr".
        /// </summary>
        [Theory]
        [InlineData("en-US", "/en/default")]
        [InlineData(null, "/tr/default")]
        public void Default_RedirectsToTheVisitorsLanguage(string acceptLanguage, string expected)
        {
            var response = Get("/", acceptLanguage);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal(expected, response.Headers.Location.OriginalString);
        }

        [Fact]
        public void Default_ServesDefaultHtmlWhenItExists()
        {
            // While this file exists "/" serves it instead of redirecting, so the finally block
            // must delete it or the redirect test would fail whenever it ran later.
            var file = Path.Combine(_site.Root, "default.html");
            File.WriteAllText(file, "<p>ana sayfa</p>");
            try { Assert.Equal("<p>ana sayfa</p>", Text("/")); }
            finally { File.Delete(file); }
        }

        [Fact]
        public void Index_ShowsTheSitesTitleAndMainMenu()
        {
            var html = Text("/en/default");
            Assert.Contains("<title>Norvovex CMS English</title>", html);
            Assert.Contains("<a href=\"/en/about-us\" target=\"_parent\">", html);
            // "/tr" without a trailing slash redirects to "/tr/".
            Assert.Equal("/tr/", Get("/tr").Headers.Location.OriginalString);
        }

        [Fact]
        public void Layout_MenuNestsChildPagesUnderTheirParents()
        {
            // Without Singleline the dot stops at line breaks, so the whole nav must sit on one
            // line; otherwise Value is empty and the next assertion fails.
            var nav = Regex.Match(Text("/tr/"), "<nav>.*</nav>").Value;
            // The lazy gaps keep the order: kategori, then alt-a inside its dropdown, then torun
            // inside a dropdown after alt-a.
            Assert.Matches("href=\"/tr/kategori\".*?<ul class=\"dropdown-menu\"><li><a href=\"/tr/alt-a\".*?<ul class=\"dropdown-menu\"><li><a href=\"/tr/torun\"", nav);
            Assert.DoesNotContain("/tr/alt-b", nav);
        }

        [Fact]
        public void PageContent_ShowsThePageWithItsImagesFilesAndMenus()
        {
            PageFiles(_site);
            var html = Text("/tr/alt-a");
            Assert.Contains("<title>Alt A</title>", html);
            Assert.Contains("<h1>Alt A</h1>", html);
            Assert.Contains("PageFiles/{f0000000-0000-0000-0000-000000000002}/Images/resim.png", html);
            // The download link carries the page id as 32 hex digits without hyphens or braces.
            Assert.Contains("href=\"/download/f0000000000000000000000000000002/rapor.pdf\"", html);
            Assert.Matches("<ul class=\"breadcrumb\"><li><a href=\"/tr/kategori\"[^>]*><span>Kategori</span>", html);
            Assert.Contains("<p class=\"parent-category\">Kategori</p>", html);
            Assert.Matches("<ul class=\"page-menu\">.*/tr/alt-a.*/tr/alt-b.*/tr/alt-c.*</ul>", html);
        }

        [Theory]
        [InlineData("/tr/yok", HttpStatusCode.NotFound, null)]
        [InlineData("/tr/pasif", HttpStatusCode.NotFound, null)]
        [InlineData("/tr/gelecek", HttpStatusCode.NotFound, null)]
        [InlineData("/tr/dis-baglanti", HttpStatusCode.Found, "https://example.org/")]
        [InlineData("/tr/varsayilanli", HttpStatusCode.Found, "/tr/varsayilan")]
        [InlineData("/tr/alt-a.html?x=1&y=2", HttpStatusCode.MovedPermanently, "/tr/alt-a?x=1&y=2")]
        [InlineData("/tr/uyelere-ozel", HttpStatusCode.Unauthorized, null)]
        [InlineData("/tr/yasakli", HttpStatusCode.Unauthorized, null)]
        public void PageContent_AnswersEachBranch(string url, HttpStatusCode status, string location)
        {
            var response = Get(url);
            Assert.Equal(status, response.StatusCode);
            // The null-conditional turns a missing Location into null, which matches the null
            // expected for the non-redirect cases.
            Assert.Equal(location, response.Headers.Location?.OriginalString);
        }

        [Fact]
        public void PageContent_ListsACategoryByItsSortAndPageSize()
        {
            // Page one starts with alt-c and ends with alt-b, followed by the pager; page two
            // holds alt-a alone, so the listing runs alt-c, alt-b, alt-a.
            Assert.Matches("(?s)<ul class=\"category-pages\">\\s*<li>\\s*<a href=\"/tr/alt-c\".*<li>\\s*<a href=\"/tr/alt-b\"[^<]*</a>[^<]*</li>\\s*</ul>\\s*<nav class=\"pager\">", Text("/tr/kategori"));
            Assert.Matches("(?s)<ul class=\"category-pages\">\\s*<li>\\s*<a href=\"/tr/alt-a\"[^<]*</a>[^<]*</li>\\s*</ul>", Text("/tr/kategori?page=2"));
        }

        [Fact]
        public void PageContent_ServesTheCustomViewAndAPhysicalFile()
        {
            var html = Text("/tr/ozel-gorunum");
            // The apostrophe appears as &#39;, so the view's text is HTML-encoded, and the missing
            // article element shows the default page markup is not used.
            Assert.Contains("<p>Norvovex CMS&#39;e hoş geldiniz.</p>", html);
            Assert.DoesNotContain("<article>", html);
            Directory.CreateDirectory(Path.Combine(_site.Root, "tr"));
            // The physical file under tr/ is served in place of a page route, and it stays in the
            // root after the test.
            File.WriteAllText(Path.Combine(_site.Root, "tr", "dosya.txt"), "fiziksel");
            Assert.Equal("fiziksel", Text("/tr/dosya.txt"));
        }

        [Fact]
        public void SiteMap_ListsActivePagesAsAbsoluteUrls()
        {
            var xml = Text("/sitemap.xml");
            Assert.Contains($"<loc>{_site.BaseUrl}/tr/hakkimizda</loc>", xml);
            Assert.Contains($"<loc>{_site.BaseUrl}/en/about-us</loc>", xml);
            Assert.DoesNotContain("dis-baglanti", xml);
            Assert.DoesNotContain("pasif", xml);
        }

        [Fact]
        public void Robots_AnswersTheGeneratedRules()
        {
            Assert.EndsWith("User-agent: *\nCrawl-delay: 10\nSitemap: http://127.0.0.1/sitemap.xml", Text("/robots.txt").TrimEnd());
        }

        [Fact]
        public void Error_AnswersTheErrorView()
        {
            Assert.Contains("<h1>Hata</h1>", Text("/error"));
        }

        [Fact]
        public void Download_GivesThePageFileAsAnAttachment()
        {
            PageFiles(_site);
            var response = Get("/download/f0000000000000000000000000000002/rapor.pdf");
            Assert.Equal("attachment", response.Content.Headers.ContentDisposition.DispositionType);
            Assert.Equal("rapor", response.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.NotFound, Get("/download/f0000000000000000000000000000002/yok.pdf").StatusCode);
            // A malformed id also answers NotFound, not an error.
            Assert.Equal(HttpStatusCode.NotFound, Get("/download/f00000/rapor.pdf").StatusCode);
        }

        [Fact]
        public void Ccfas_RefusesAVisitor() // an administrator's copy: HandlerTests
        {
            // No credentials are sent, so the request comes from an anonymous visitor.
            Assert.Equal(HttpStatusCode.Unauthorized, Get("/ccfas?sourceSiteId=a0000000-0000-0000-0000-000000000001&destSiteId=a0000000-0000-0000-0000-000000000002&sorting=3000").StatusCode);
        }

        [Fact]
        public void GetTags_AnswersTheTagsAsOneJsonString()
        {
            var tags = Text("/get-tags");
            // The body must be one JSON string holding at least two non-empty, comma-separated
            // items with no quotes or commas inside them.
            Assert.Matches("^\"([^\",]+,)+[^\",]+\"$", tags);
            Assert.Contains(",hakkımızda,hizmetler,", tags);
        }

        [Fact]
        public void HashAndVerifyPassword()
        {
            const string user = "&username=uye&userId=e0000000-0000-0000-0000-000000000001";
            // The hash is escaped so it survives as one query value whatever characters it holds.
            var hash = Uri.EscapeDataString(Text("/hpwd?password=Parola123" + user));
            // The right password answers "1"; one that differs in its last character answers "0".
            Assert.Equal("1", Text($"/vp?password=Parola123&hashedPassword={hash}{user}"));
            Assert.Equal("0", Text($"/vp?password=Parola124&hashedPassword={hash}{user}"));
        }
    }
}
