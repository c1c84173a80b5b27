/*
 * Holds the global MVC filter registration, which adds no filters.
 */
using System.Web.Mvc;

namespace Norvovex.Cms
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
        }
    }
}
