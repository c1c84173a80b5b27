/*
 * Generic and non-generic Razor view base types; the empty Execute overrides fill the abstract
 * member, leaving compiled views to supply rendering.
 */
using System.Web.Mvc;

namespace Norvovex.Cms.Abstraction
{
    public class BaseViewPage<TModel> : WebViewPage<TModel>
    {
        public override void Execute() { }
    }
    public class BaseViewPage : WebViewPage
    {
        public override void Execute() { }
    }
}
