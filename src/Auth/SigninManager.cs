using System;
using System.Web;
using System.Web.Security;
using Newtonsoft.Json;

namespace Norvovex.Cms.Auth
{
    // forms authentication: the signed-in AppUser travels in the encrypted ticket
    public static class SigninManager
    {
        /// <summary>
        /// The username and user id are appended to the password. Renaming a user or changing the
        /// id therefore stops the stored hash from verifying.
        /// </summary>
        public static string HashPassword(string password, string username, string userId)
        {
            return SecurePasswordHasher.Hash(password + username + userId);
        }

        public static void IdentitySignin(AppUser user, bool isPersistent)
        {
            FormsAuthentication.Initialize(); // on Mono, Timeout is zero until the configuration has been read
            // UserData carries the whole AppUser as JSON. The expiry follows the configured forms
            // timeout.
            var ticket = new FormsAuthenticationTicket(1, user.Name, DateTime.Now, DateTime.Now.Add(FormsAuthentication.Timeout), isPersistent, JsonConvert.SerializeObject(user));
            var cookie = new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket)) { HttpOnly = true };
            // A non-persistent login gets no Expires, so its cookie lasts only for the browser
            // session.
            if (isPersistent)
                cookie.Expires = ticket.Expiration;
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        public static void IdentitySignout()
        {
            FormsAuthentication.SignOut();
            // Also clears CmsService's own user cookie by writing it empty with an expiry in the
            // past.
            HttpContext.Current.Response.Cookies.Set(new HttpCookie(Services.CmsService.UserCookieName, "") { Expires = DateTime.Now.AddDays(-1) });
        }
    }
}
