/*
 * Base controller over two type parameters that holds a data service assigned by derived
 * controllers, and disposes that service after each action result executes and again when the
 * controller itself is disposed.
 */
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Norvovex.Cms.Helpers;
using Norvovex.Cms.Models;

namespace Norvovex.Cms.Abstraction
{
    [AuthorizeUser()]
    public class ServiceController<TEntity, T> : BaseController where TEntity : Entity where T : class
    {
        public BaseDataService<TEntity, T> DataService { get; set; }

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            base.OnActionExecuting(filterContext);
        }

        protected override void OnResultExecuted(ResultExecutedContext filterContext)
        {
            DataService.Dispose();
            base.OnResultExecuted(filterContext);
        }

        protected override void Dispose(bool disposing)
        {
            // The null-conditional covers a controller disposed before any action assigned
            // DataService.
            DataService?.Dispose();
            base.Dispose(disposing);
        }
    }
}
