using System.Collections.Generic;

namespace Norvovex.Cms.Auth
{
    /// <summary>
    /// Serialized as JSON into the forms ticket's UserData by SigninManager.IdentitySignin.
    /// </summary>
    public class AppUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string GivenName { get; set; }
        public string Email { get; set; }
        public List<string> Roles { get; set; }
    }
}
