using System.Net;
using System.Net.Http;
using Xunit;

namespace Norvovex.Cms.Tests
{
    [Collection("site")]
    public class SiteTests
    {
        private readonly SiteFixture _site;

        public SiteTests(SiteFixture site)
        {
            _site = site;
        }

        private HttpResponseMessage Get(string url, string acceptLanguage = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            if (acceptLanguage != null)
                request.Headers.Add("Accept-Language", acceptLanguage);
            return _site.Client.SendAsync(request).Result;
        }

        [Theory]
        [InlineData("en-US", "/en/default")]
        [InlineData("tr-TR", "/tr/default")]
        [InlineData(null, "/tr/default")]
        public void Default_RedirectsToTheVisitorsLanguage(string acceptLanguage, string expected)
        {
            var response = Get("/", acceptLanguage);
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            Assert.Equal(expected, response.Headers.Location.OriginalString);
        }
    }
}
