/*
 * Holds the current password and a new password typed twice. Validation requires all three fields
 * and needs both new entries to match.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels.Account
{
    public class ChangePasswordViewModel
    {
        [Required]
        public string Password { get; set; }

        [Required]
        public string NewPassword { get; set; }

        [Required]
        [Compare("NewPassword")]
        public string ReNewPassword { get; set; }
    }
}
