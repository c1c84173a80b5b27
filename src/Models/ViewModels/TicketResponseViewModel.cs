/*
 * Maps a support ticket response, with its answer text and audit names, into a view model. The
 * caller fills Files, and SelectedFileIds arrives from posted forms.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Norvovex.Cms.Abstraction;

namespace Norvovex.Cms.Models.ViewModels
{
    public class TicketResponseViewModel : Entity
    {
        public TicketResponseViewModel()
        {

        }

        public TicketResponseViewModel(SupportTicketResponse x)
        {
            Id = x.Id;
            TicketId = x.TicketId;
            Answer = x.Answer;
            CreatedOn = x.CreatedOn;
            CreatedBy = x.CreatedBy;
            CreatedByName = x.CreatedByUser?.NameSurname;
            CreatedByUserName = x.CreatedByUser?.UserName;
            ModifiedBy = x.ModifiedBy;
            ModifiedOn = x.ModifiedOn;
            ModifiedByName = x.ModifiedByUser?.NameSurname;
            ModifiedByUserName = x.ModifiedByUser?.UserName;
        }

        public Guid TicketId { get; set; }

        /// <summary>
        /// AllowHtml lets MVC request validation accept markup in this one field, so an answer
        /// containing HTML is not rejected on post.
        /// </summary>
        [AllowHtml]
        public string Answer { get; set; }

        /// <summary>
        /// A plain string that this class never parses.
        /// </summary>
        public string SelectedFileIds { get; set; }

        public IEnumerable<SupportFileViewModel> Files { get; set; }
    }
}
