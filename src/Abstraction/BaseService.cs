/*
 * Base holding a new data context and the current user, both set when an instance is created.
 */
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Abstraction
{
    public class BaseService
    {
        public SiteDataEntities Db { get; set; } = new SiteDataEntities();

        public AuthenticatedUser CurrentUser { get; set; } = CmsService.GetUser();
    }
}
