/*
 * One menu entry built from a PageViewModel, with child entries in Items for nested menus.
 */
using System.Collections.Generic;

namespace Norvovex.Cms.Models.ViewModels
{
    public class MenuItemViewModel
    {
        public MenuItemViewModel()
        {
            
        }

        public MenuItemViewModel(PageViewModel p, string lang)
        {
            // A blank language falls back to "tr", which becomes the lower-cased first URL
            // segment.
            if (string.IsNullOrWhiteSpace(lang)) lang = "tr";
            PageId = p.PageId;
            Title = p.Title;
            SubTitle = p.ShortDescription;
            // Pages without a target open with "_parent".
            Target = p.PageTarget ?? "_parent";
            // A non-blank StaticPage is used as given. Otherwise lang "EN" and FileName "about"
            // give "~/en/about".
            Url = !string.IsNullOrWhiteSpace(p.StaticPage) ? p.StaticPage : "~/" + lang.ToLowerInvariant() + "/" + p.FileName;
            // HtmlAttributes is set only when Xdata has a className, as an anonymous object with
            // that single member; otherwise it stays null.
            if (p.Xdata != null && p.Xdata.className != null)
            {
                HtmlAttributes = new { className = (string)p.Xdata.className };
            }
        }

        public System.Guid PageId { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Target { get; set; }

        public string Url { get; set; }

        public object HtmlAttributes { get; set; }

        public IEnumerable<MenuItemViewModel> Items { get; set; }
    }
}
