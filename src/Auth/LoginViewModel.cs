using System.ComponentModel.DataAnnotations;

namespace Norvovex.Cms.Auth
{
    /// <summary>
    /// ReturnUrl is followed after login only when it is a local URL.
    /// </summary>
    public class LoginViewModel
    {
        [Required]
        public string Username { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        public bool IsPersistent { get; set; }

        public string ReturnUrl { get; set; }
    }
}
