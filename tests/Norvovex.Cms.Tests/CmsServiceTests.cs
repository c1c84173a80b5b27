using Norvovex.Cms.Services;
using Xunit;

namespace Norvovex.Cms.Tests
{
    [Collection("db")]
    public class CmsServiceTests
    {
        [Fact]
        public void GetPageAsync_FindsAPageByPermalinkInItsLanguage()
        {
            using (var service = new CmsService("en"))
            {
                var result = service.GetPageAsync("about-us", false).Result;
                Assert.Equal(200, result.StatusCode);
                Assert.Equal("About Us", result.Data.Title);
                Assert.Equal(404, service.GetPageAsync("hakkimizda", false).Result.StatusCode);
            }
        }
    }
}
