/*
 * Holds the single address a recovery form posts, which must be present and email-shaped.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels.Account
{
    public class RecoverPasswordViewModel
    {
        [Required]
        [EmailAddress]
        public string Email { get; set; }
    }
}
