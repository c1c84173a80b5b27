/*
 * Renders CMS menus, breadcrumbs and a single breadcrumb title as HTML for MVC views. Each public
 * helper that needs data opens its own CmsService, blocks until the async menu query returns, and
 * then builds markup itself. UlMenu, CmsMenu and the data-fetching helpers all end in CreateMenu,
 * which walks the item tree recursively into nested ul/li/a elements. CreateMenu and
 * ParentCategoryName pass every link through FormatUrl, which turns app-relative paths into
 * absolute ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.HtmlHelpers
{
    public static class CmsHelperExtensions
    {
        public static IHtmlString BreadCrumbsMenu(this HtmlHelper helper, Guid? pageId)
        {
            return BreadCrumbsMenu(helper, pageId, null);
        }

        public static IHtmlString BreadCrumbsMenu(this HtmlHelper helper, Guid? pageId, object htmlAttributes)
        {
            // The service is disposed when the method returns. The query is run on a pool thread
            // via Task.Run and .Result blocks the view until the item list is available.
            using var dbService = new CmsService("");
            List<MenuItemViewModel> items = Task.Run(async () => await dbService.GetBreadCrumbMenuItemsAsync(pageId)).Result;
            return UlMenu(helper, items, "breadcrumb", htmlAttributes);
        }

        public static IHtmlString PageMenu(this HtmlHelper helper, Guid? pageId)
        {
            return PageMenu(helper, pageId, 0, null);
        }

        public static IHtmlString PageMenu(this HtmlHelper helper, Guid? pageId, int take, object htmlAttributes)
        {
            using var dbService = new CmsService("");
            List<MenuItemViewModel> items = Task.Run(async () => await dbService.GetPageMenuItemsAsync(pageId, take)).Result;
            return UlMenu(helper, items, "page-menu", htmlAttributes);
        }

        public static IHtmlString ParentCategoryName(this HtmlHelper helper)
        {
            return ParentCategoryName(helper, false, null);
        }

        public static IHtmlString ParentCategoryName(this HtmlHelper helper, object htmlAttributes)
        {
            return ParentCategoryName(helper, false, htmlAttributes);
        }

        public static IHtmlString ParentCategoryName(this HtmlHelper helper, bool link)
        {
            return ParentCategoryName(helper, link, null);
        }

        public static IHtmlString ParentCategoryName(this HtmlHelper helper, bool link, object htmlAttributes)
        {
            using var dbService = new CmsService("");
            // Stays Guid.Empty when ViewBag.PageId is missing or not a Guid, because the cast
            // below throws and the empty catch swallows it.
            Guid pageId = Guid.Empty;
            try
            {
                pageId = (Guid)helper.ViewBag.PageId;
            }
            catch { }

            // Takes the last breadcrumb entry. LastOrDefault gives null for an empty list, and the
            // null-conditional checks below handle that case.
            MenuItemViewModel parent = Task.Run(async () => await dbService.GetBreadCrumbMenuItemsAsync(pageId)).Result.LastOrDefault();
            RouteValueDictionary attributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);

            // With link set, the result is an anchor. With no entry, it has empty text and href
            // "#". A target attribute is added only when the entry has a non-blank Target.
            if (link)
            {
                var tag = new TagBuilder("a");
                tag.MergeAttributes(attributes);
                tag.SetInnerText(parent?.Title ?? "");
                tag.Attributes.Add("href", parent != null ? FormatUrl(parent.Url) : "#");
                if (!string.IsNullOrWhiteSpace(parent?.Target))
                    tag.Attributes.Add("target", parent.Target);
                return new MvcHtmlString(tag.ToString());
            }
            else
            {
                // Without link, only the encoded title is returned, or an empty string when there
                // is no entry.
                return new MvcHtmlString(HttpUtility.HtmlEncode(parent?.Title ?? ""));
            }
        }

        public static IHtmlString UlMenu(this HtmlHelper helper, IEnumerable<MenuItemViewModel> items, string addClass, object htmlAttributes = null)
        {
            var attributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            if (!string.IsNullOrWhiteSpace(addClass))
            {
                if (attributes.ContainsKey("class"))
                {
                    attributes["class"] += " " + addClass;
                }
                else
                {
                    attributes.Add("class", addClass);
                }
            }
            return CreateMenu(items, attributes, true, false, false);
        }

        public static IHtmlString CmsMenu(this HtmlHelper helper, List<MenuItemViewModel> items, IDictionary<string, object> htmlAttributes = null, bool bootstrap = true, bool showSubItemArrows = true)
        {
            return CreateMenu(items, htmlAttributes, true, bootstrap, showSubItemArrows);
        }

        /// <summary>
        /// Builds the list in a fixed order: prepentItems first, then the items returned by
        /// GetMenuAsync for menuId, then appendItems. Null or empty extra lists are skipped.
        /// </summary>
        public static IHtmlString CmsMenu(this HtmlHelper helper, string menuId, IDictionary<string, object> htmlAttributes = null, bool bootstrap = true, bool showSubItemArrows = true, List<MenuItemViewModel> appendItems = null, List<MenuItemViewModel> prepentItems = null, int maxDepth = 0)
        {
            using var dbService = new CmsService("");
            var items = new List<MenuItemViewModel>();
            if (prepentItems != null && prepentItems.Any())
            {
                items.AddRange(prepentItems);
            }
            var subItems = Task.Run(async () => await dbService.GetMenuAsync(menuId, null, null, maxDepth)).Result;
            items.AddRange(subItems);
            if (appendItems != null && appendItems.Any())
            {
                items.AddRange(appendItems);
            }
            return CreateMenu(items, htmlAttributes, true, bootstrap, showSubItemArrows);
        }

        /// <summary>
        /// root controls only the arrow icon. bootstrap adds the dropdown-menu class to nested
        /// lists, and showSubItemArrows adds an icon to items that have children.
        /// </summary>
        private static MvcHtmlString CreateMenu(IEnumerable<MenuItemViewModel> items, IDictionary<string, object> htmlAttributes = null, bool root = false, bool bootstrap = true, bool showSubItemArrows = true)
        {
            // The key for InMemoryCache.Get is an anonymous object over all five arguments.
            // Anonymous-type equality compares each member with its own Equals, so the item
            // sequence and attribute dictionary match by their own equality, which for List and
            // Dictionary is reference identity.
            var cacheKey = new { items, htmlAttributes, root, bootstrap, showSubItemArrows };
            return InMemoryCache.Get(cacheKey, () =>
            {
                var listItems = items.ToList();
                string initialItemKey = "initialItem";
                string additionalItemsKey = "additionalItems";
                // htmlAttributes may carry two non-HTML entries. "initialItem" is put at the front
                // of the list, and "additionalItems" goes at the end. Each key is removed after
                // use, so neither is rendered as an attribute on the ul.
                if (htmlAttributes != null && htmlAttributes.ContainsKey(initialItemKey))
                {
                    try
                    {
                        var initialItem = (MenuItemViewModel)htmlAttributes[initialItemKey];
                        if (initialItem != null)
                        {
                            listItems.Insert(0, initialItem);
                        }
                        htmlAttributes.Remove(initialItemKey);
                    }
                    catch
                    {
                        // ignore error
                    }
                }
                if (htmlAttributes != null && htmlAttributes.ContainsKey(additionalItemsKey))
                {
                    try
                    {
                        var additionalItems = (List<MenuItemViewModel>)htmlAttributes[additionalItemsKey];
                        if (additionalItems != null && additionalItems.Any())
                        {
                            listItems.AddRange(additionalItems);
                        }
                        htmlAttributes.Remove(additionalItemsKey);
                    }
                    catch
                    {
                        // ignore error
                    }
                }
                var ul = new TagBuilder("ul");
                ul.MergeAttributes(htmlAttributes);

                foreach (var item in listItems)
                {
                    var anchor = new TagBuilder("a");
                    // This writes the absolute URL back into the item object itself, not into a
                    // copy.
                    if (!string.IsNullOrWhiteSpace(item.Url))
                    {
                        item.Url = FormatUrl(item.Url);
                    }

                    var li = new TagBuilder("li");
                    // The item's own attributes go on the li, not on the anchor.
                    if (item.HtmlAttributes != null)
                        li.MergeAttributes(item.HtmlAttributes.ToDictionary());

                    var dict = new Dictionary<string, object>() {
                        {"href", item.Url},
                    };
                    if (!string.IsNullOrWhiteSpace(item.Target))
                        dict.Add("target", item.Target);

                    anchor.MergeAttributes(dict);

                    // Title and SubTitle are HTML-encoded and each is wrapped in its own span. The
                    // sub-title span is added only when SubTitle is non-blank.
                    anchor.InnerHtml = "<span>" + HttpUtility.HtmlEncode(item.Title) + "</span>";

                    if (!string.IsNullOrWhiteSpace(item.SubTitle))
                    {
                        anchor.InnerHtml += "<span class=\"sub-title\">" + HttpUtility.HtmlEncode(item.SubTitle) + "</span>";
                    }

                    // Child items are rendered first by a recursive call with root false, into the
                    // li's inner HTML. Nested levels therefore get an fa-angle-right arrow, while
                    // top-level items with children get fa-angle-down.
                    if (item.Items != null && item.Items.Any())
                    {
                        var itemsDict = new Dictionary<string, object>();
                        if (bootstrap)
                            itemsDict.Add("class", "dropdown-menu");
                        li.InnerHtml += CreateMenu(item.Items, itemsDict, false, bootstrap, showSubItemArrows)?.ToString();
                        if (showSubItemArrows)
                        {
                            var arrowClass = root ? "fa-angle-down" : "fa-angle-right";
                            anchor.InnerHtml += "<span class=\"sub-arrow\"><i class=\"fa fa-fw " + arrowClass + "\"></i></span>";
                        }
                    }

                    // The anchor is placed before any nested list already in li.InnerHtml, so each
                    // li reads anchor first, then submenu.
                    li.InnerHtml = anchor.ToString(TagRenderMode.Normal) + li.InnerHtml;

                    ul.InnerHtml += li.ToString(TagRenderMode.Normal);
                }

                return MvcHtmlString.Create(ul.ToString(TagRenderMode.Normal));
            });
        }

        /// <summary>
        /// Leaves URLs with the listed schemes unchanged. Other URLs go to
        /// VirtualPathUtility.ToAbsolute; for example, "~/about" under application root "/shop"
        /// becomes "/shop/about".
        /// </summary>
        private static string FormatUrl(string url)
        {
            if (!url.StartsWith("http:") && !url.StartsWith("https:") && !url.StartsWith("ftp:") && !url.StartsWith("ftps:") && !url.StartsWith("mailto:") && !url.StartsWith("tel:"))
            {
                try
                {
                    // Relative paths without "~" or a leading slash make ToAbsolute throw, and the
                    // catch then returns the URL as given.
                    return VirtualPathUtility.ToAbsolute(url);
                }
                catch (Exception)
                {
                    return url;
                }
            }

            return url;
        }
    }
}
