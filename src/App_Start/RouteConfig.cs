/*
 * Builds the site's URL map: ignores handler paths, adds MVC attribute routes with a custom inline
 * constraint, hands off to the Web API setup, then maps fixed files and language-prefixed page
 * routes. Conventional routes are tried in the order added, so earlier, more specific patterns
 * take precedence.
 */
using Norvovex.Cms.Abstraction;
using System.Configuration;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using System.Web.Routing;

namespace Norvovex.Cms
{
	public static class RouteConfig
	{
		public static void RegisterRoutes(RouteCollection routes)
		{
			// Pipe-separated alternatives used as a regex constraint on {lang}; routing matches
			// the whole segment, so "en" passes but "eng" does not.
			string langList = ConfigurationManager.AppSettings["app:languages"] ?? "tr|en|de|ar|it|fr|ru|es";
			routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
			// Requests for files that exist on disk still go through routing, so the sitemap.xml
			// and robots.txt routes below handle them.
			routes.RouteExistingFiles = true;
			var resolver = new DefaultInlineConstraintResolver();
			// Must be added before attribute routes are mapped, since the resolver is consulted
			// while they are read.
			resolver.ConstraintMap.Add("values", typeof (ValuesConstraint));
			routes.MapMvcAttributeRoutes(resolver);

			GlobalConfiguration.Configure(WebApiConfig.Register);

			//sitemap.xml
			routes.MapRoute(
				name: "sitemap.xml",
				url: "sitemap.xml",
				defaults: new {controller = "Home", action = "SiteMap"}
				);

			//robots.txt
			routes.MapRoute(
				name: "robots.txt",
				url: "robots.txt",
				defaults: new { controller = "Home", action = "RobotsTxt" }
			);

			//error
			routes.MapRoute(
				name: "error",
				url: "error",
				defaults: new { controller = "Home", action = "Error" }
			);

			//default
				routes.MapRoute(
				name: "default",
				url: "",
				defaults: new { controller = "Home", action = "Default" } // Parameter defaults
				);

			//default-multi-lang
			routes.MapRoute(
				name: "default-lang",
				url: "{lang}",
				defaults: new { controller = "Home", action = "Index" }, // Parameter defaults
				constraints: new {lang = langList}
				);

			//default-lang-page
			routes.MapRoute(
				name: "default-lang-page",
				url: "{lang}/default",
				defaults: new { controller = "Home", action = "Index" }, // Parameter defaults
				constraints: new {lang = langList}
				);
			//default-lang-html
			routes.MapRoute(
				name: "default-lang-html",
				url: "{lang}/default.html",
				defaults: new { controller = "Home", action = "Index" }, // Parameter defaults
				constraints: new {lang = langList}
				);

			//page-extension
			routes.MapRoute(
				name: "page-extension",
				url: "{lang}/{permalink}.{ext}",
				defaults: new {controller = "Home", action = "PageContent"}, // Parameter defaults
				constraints: new {lang = langList, ext = "html|htm|aspx|asp"}
				);

			//page
			routes.MapRoute(
				name: "page",
				url: "{lang}/{permalink}",
				defaults: new { controller = "Home", action = "PageContent" }, // Parameter defaults
				constraints: new {lang = langList}
				);

			routes.MapRoute(
				name: "search",
				url: "{lang}/search",
				defaults: new { controller = "Home", action = "Search" },
				constraints: new {lang = langList}
			);

			// Catch-all keeps slashes, so "download/5/docs/a.pdf" gives pageId "5" and file
			// "docs/a.pdf".
			routes.MapRoute(
				name: "download-page-files",
				url: "download/{pageId}/{*file}",
				defaults: new { controller = "Home", action = "DownloadPageFile" }
			);
		}
	}
}
