using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Helpers
{
    // a signed-in user; with group ids, a member of one of them
    public class AuthorizeUserAttribute : AuthorizeAttribute
    {
        private readonly Guid[] _groups;

        public AuthorizeUserAttribute(params string[] groups)
        {
            _groups = groups.Select(x => new Guid(x)).ToArray();
        }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            var user = CmsService.GetUser();
            return user != null && (_groups.Length == 0 || _groups.Any(g => user.GroupId == g || (user.Groups?.Contains(g) ?? false)));
        }
    }
}
