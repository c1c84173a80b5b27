using System;
using System.Collections.Generic;
using System.Linq;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;
using Xunit;

namespace Norvovex.Cms.Tests
{
    [Collection("db")]
    public class CmsServiceTests
    {
        private static string Names(IEnumerable<PageViewModel> pages) => string.Join(",", pages.Select(x => x.FileName));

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

        [Fact]
        public void GetActivePages_LeavesOutPassiveAndUnpublishedPages()
        {
            using (var service = new CmsService("tr"))
            {
                var names = new[] { "alt-a", "pasif", "gelecek", "suresi-dolmus" };
                Assert.Equal(new[] { "alt-a" }, service.GetActivePages(x => names.Contains(x.FileName)).Select(x => x.FileName));
            }
        }

        [Fact]
        public void GetPageAsync_Answers403WhenARightDeniesTheVisitor()
        {
            using (var service = new CmsService("tr"))
            {
                Assert.Equal(403, service.GetPageAsync("yasakli", false).Result.StatusCode);
                var page = service.GetPageAsync("alt-a", false).Result.Data;
                Assert.Equal(new[] { true, false }, new[] { page.Read, page.Write });
            }
        }

        [Fact]
        public void GetPageContentAsync_SendsACategoryToItsDefaultPageOrListsItsPages()
        {
            using (var service = new CmsService("tr"))
            {
                var withDefault = service.GetPageContentAsync("varsayilanli", null, null, null).Result;
                Assert.Equal(303, withDefault.StatusCode);
                Assert.Equal("varsayilan", withDefault.Data.FileName);
                var category = service.GetPageContentAsync("kategori", null, null, null).Result;
                Assert.Equal("alt-c,alt-b", Names(category.Data.Pages));
                Assert.Equal(new[] { 3, 2, 1 }, new[] { category.Count, category.PageSize, category.PageNo });
            }
        }

        [Theory]
        [InlineData(1, "Kategori")]
        [InlineData(2, "Kategori>Alt A")]
        public void GetMenuAsync_NestsChildrenUpToMaxDepth(int maxDepth, string path)
        {
            using (var service = new CmsService("tr"))
            {
                var menu = service.GetMenuAsync("main", null, null, maxDepth).Result;
                Assert.Equal("Hakkımızda,Hizmetlerimiz,İletişim,Kategori", string.Join(",", menu.Select(x => x.Title)));
                var titles = new List<string>();
                for (var items = menu.Where(x => x.Title == "Kategori"); items != null; items = items.Single().Items)
                    titles.Add(items.Single().Title);
                Assert.Equal(path, string.Join(">", titles));
            }
        }

        [Fact]
        public void BreadCrumbsAndPageMenu_FollowTheSorting()
        {
            using (var service = new CmsService("tr"))
            {
                Assert.Equal("/kategori,/alt-a", string.Join(",", service.GetBreadCrumbMenuItemsAsync(new Guid("f0000000-0000-0000-0000-000000000005")).Result.Select(x => x.Url.Substring(4))));
                Assert.Equal("Alt A,Alt B,Alt C", string.Join(",", service.GetPageMenuItemsAsync(new Guid("f0000000-0000-0000-0000-000000000001"), 0).Result.Select(x => x.Title)));
            }
        }
    }
}
