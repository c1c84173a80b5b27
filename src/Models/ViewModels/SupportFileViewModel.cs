/*
 * Describes a file attached to support tickets. The mapping constructor copies a SupportFile
 * entity and wraps each linked ticket response in a TicketResponseViewModel. FilePath builds the
 * stored name from the file's Id and its original extension. BaseDirectory and Server give access
 * to the configured folder and the request's server utilities. PostedFiles receives uploads.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class SupportFileViewModel : Norvovex.Cms.Abstraction.Entity
    {
        /// <summary>
        /// The value is read from appSettings on every access and is null when the key is absent.
        /// </summary>
        public string BaseDirectory => ConfigurationManager.AppSettings["app:supportticket:directory:files"];
        /// <summary>
        /// A new wrapper is built on each access from HttpContext.Current, so this only works while
        /// a request is being handled.
        /// </summary>
        public HttpServerUtilityBase Server => new HttpServerUtilityWrapper(HttpContext.Current.Server);
        public SupportFileViewModel()
        {

        }

        public SupportFileViewModel(SupportFile x)
        {
            Id = x.Id;
            FileName = x.FileName;
            FileOriginalName = x.FileOriginalName;
            MimeType = x.MimeType;
            // Select is deferred, so new response view models are built each time TicketResponses
            // is enumerated, not here.
            TicketResponses = x.SupportTicketFiles.Select(y => new TicketResponseViewModel(y.SupportTicketResponse));
            CreatedOn = x.CreatedOn;
            CreatedBy = x.CreatedBy;
            ModifiedBy = x.ModifiedBy;
            ModifiedOn = x.ModifiedOn;
            CreatedByName = x.CreatedByUser?.NameSurname;
            ModifiedByName = x.ModifiedByUser?.NameSurname;
        }

        [Required(ErrorMessage = "Bu alanın doldurulması zorunludur.")]
        [Display(Name = "Dosya Adı")]
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string FileOriginalName { get; set; }
        public string MimeType { get; set; }
        /// <summary>
        /// For original name "report.pdf", the result is the Id followed by ".pdf". When no
        /// original name is set, the result is an empty string.
        /// </summary>
        public string FilePath => !string.IsNullOrWhiteSpace(FileOriginalName) ? $"{Id}{Path.GetExtension(FileOriginalName)}" : "";
        public IEnumerable<TicketResponseViewModel> TicketResponses { get; set; }

        [Required(ErrorMessage = "Lütfen en az bir dosya seçiniz.")]
        [Display(Name = "Dosyalar")]
        public HttpPostedFileBase[] PostedFiles { get; set; }
    }
}
