/*
 * Maps a SupportTicket into a view model with creator details, subject and status texts, and its
 * responses. Each response gets its attached files through TicketResponseViewModel and
 * SupportFileViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;

namespace Norvovex.Cms.Models.ViewModels
{
    public class TicketViewModel : Norvovex.Cms.Abstraction.Entity
    {
        public TicketViewModel()
        {

        }

        public TicketViewModel(SupportTicket x)
        {
            Id = x.Id;
            Message = x.Message;
            CreatedOn = x.CreatedOn;
            CreatedBy = x.CreatedBy;
            ModifiedBy = x.ModifiedBy;
            ModifiedOn = x.ModifiedOn;
            StatusId = x.StatusId;
            SubjectId = x.SubjectId;
            // Every creator-derived field is null when CreatedByUser is not loaded.
            CreatedByUserRegisterDate = x.CreatedByUser?.CreatedOn;
            CreatedByUserEmail = x.CreatedByUser?.Email;
            CreatedByUserName = x.CreatedByUser?.NameSurname;
            SubjectText = x.SubjectPv?.Text;
            StatusText = x.StatusPv?.Text;
            // The text is "Evet" when the creator's RecordType equals either
            // RecordTypeProperty.KayitliMembership or KayitliLibrary, and "Hayır" for any other
            // value. It is an empty string when there is no creator.
            CreatedByUserIsRegisteredText = x.CreatedByUser != null ? (x.CreatedByUser.RecordType == (int)RecordTypeProperty.KayitliMembership || x.CreatedByUser.RecordType == (int)RecordTypeProperty.KayitliLibrary ? "Evet" : "Hayır") : "";
            // The object initializer sets Files after the response constructor runs, because that
            // constructor leaves Files unset. Both Select calls are deferred. A null response
            // collection yields an empty list instead of null.
            Answers = x.SupportTicketResponses?.Select(y => new TicketResponseViewModel(y)
            {
                Files = y.SupportTicketFiles.Select(z => new SupportFileViewModel(z.SupportFile))
            }) ?? new List<TicketResponseViewModel>();
        }

        [Required]
        public string Message { get; set; }
        public int StatusId { get; set; }

        [Required]
        public int SubjectId { get; set; }
        public DateTime? CreatedByUserRegisterDate { get; set; }
        public string CreatedByUserIsRegisteredText { get; set; }
        public string CreatedByUserEmail { get; set; }
        public string SubjectText { get; set; }
        public string StatusText { get; set; }
        public IEnumerable<TicketResponseViewModel> Answers { get; set; }
    }
}
