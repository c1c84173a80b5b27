/*
 * Sets JSON output to indented camelCase and maps the Web API routes under "cms-api", with and
 * without a language prefix.
 */
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Norvovex.Cms
{
	public static class WebApiConfig
	{
		public static void Register(HttpConfiguration config)
		{
			// Changes the global formatter, not the passed config; the route registration call
			// passes the global one.
			var formatters = GlobalConfiguration.Configuration.Formatters;
			var jsonFormatter = formatters.JsonFormatter;
			var settings = jsonFormatter.SerializerSettings;
			settings.Formatting = Formatting.Indented;
			settings.ContractResolver = new CamelCasePropertyNamesContractResolver();

			// Web API configuration and services
			config.MapHttpAttributeRoutes();
			config.Routes.MapHttpRoute(
				name: "WebApi",
				routeTemplate: "cms-api/{action}",
				defaults: new { controller = "WebApi", action = "Test" }
				);
			// The lang default only applies when missing, and the segment has no constraint, so
			// any first segment matches.
			config.Routes.MapHttpRoute(
				name: "WebApiLang",
				routeTemplate: "{lang}/cms-api/{action}",
				defaults: new { controller = "WebApi", action = "Test", lang="tr" }
				);

			// No defaults, so both controller and action must appear in the URL.
			config.Routes.MapHttpRoute(
				name: "DefaultApi",
				routeTemplate: "cms-api/{controller}/{action}"
			);
		}
	}
}
