/*
 * Lets the signed-in user list, view, create and edit their own support tickets and download files
 * attached to them. Each request gets a fresh TicketService in OnActionExecuting, and the base
 * class disposes it after the result runs. Ownership is checked by comparing a ticket's CreatedBy
 * with the current user's id. A mismatch redirects to Index, or throws in the file download.
 * Saving a new ticket also sends a notification e-mail whose addresses come from app settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Configuration;
using MvcPaging;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Helpers;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Models;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Controllers
{
    [AuthorizeUser("30000000-0000-0000-0000-000000000000")]
    public class TicketController : ServiceController<TicketViewModel, SupportTicket>
    {
        /// <summary>
        /// Created once per controller instance and used only for the new-ticket e-mail.
        /// </summary>
        private readonly MessageService _messageService;

        public TicketController()
        {
            _messageService = new MessageService();
        }

        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Assigned before the base call so the service exists for the action and for the base
            // class's disposal after the result.
            DataService = new TicketService();
            base.OnActionExecuting(filterContext);
        }

        public ActionResult Index()
        {
            FillViewBagsForAction();
            var model = new DataResult<IEnumerable<TicketViewModel>>();
            // Only tickets created by the current user are listed.
            model.Data = DataService.GetAllAsVm(x => x.CreatedBy == DataService.CurrentUser.Id);
            return View(model);
        }

        public ActionResult Detail(Guid? id)
        {
            if (!id.HasValue)
                return RedirectToAction("Index");

            var model = DataService.GetAsVm(id.Value);
            // Unknown ids and other users' tickets both redirect, so the response does not reveal
            // which case occurred.
            if (model == null || model.CreatedBy != DataService.CurrentUser.Id)
                return RedirectToAction("Index");

            return View(model);
        }

        [AllowAnonymous]
        public int GetCount(int status = 8000)
        {
            // Counts tickets of every user having the given status.
            var count = DataService.GetAll(x => x.StatusId == status).Count();
            return count;
        }

        public ActionResult CreateUpdate(Guid? id)
        {
            FillViewBagsForAction();

            var model = new TicketViewModel();
            // With no id, an empty model is shown for creation; an unknown id leaves model null,
            // and null is passed to the view.
            if (id.HasValue)
                model = DataService.GetAsVm(id.Value);
            if (id.HasValue && model != null && model.CreatedBy != DataService.CurrentUser.Id)
                return RedirectToAction("Index");

            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CreateUpdate(TicketViewModel model)
        {
            FillViewBagsForAction();

            if (!ModelState.IsValid)
                return RedirectToAction("Index");

            // Looking up the stored record first separates creation (null) from update and rejects
            // edits to tickets owned by someone else.
            var stored = DataService.Get(model.Id);
            if (stored != null && stored.CreatedBy != DataService.CurrentUser.Id)
                return RedirectToAction("Index");

            DataService.CreateUpdate(model);

            // Only a first save sends the e-mail; updates to an existing ticket do not.
            if (stored == null)
            {
                string fromEmail = ConfigurationManager.AppSettings["app:supportticket:smtp:from"];
                string toEmail = ConfigurationManager.AppSettings["app:supportticket:smtp:createticket:to"];
                string emailBody = "Bilgi danışma merkezinde yeni bir soru soruldu.";
                _messageService.SendEmail(toEmail, fromEmail, emailBody, "Bilgi Danışma Merkezi Yeni Soru", true, null);
            }

            return RedirectToAction("Index");
        }

        private void FillViewBagsForAction()
        {
            // Fills ViewBag.TicketSubjects, which the create and edit views read for their subject
            // choices.
            ViewBag.TicketSubjects = DataService.GetPropertyValues("TicketSubjects");
        }

        public ActionResult Download(Guid? id)
        {
            if (!id.HasValue)
                throw new FileNotFoundException();

            using (var fileService = new SupportFileService())
            {
                var file = fileService.Get(id.Value);
                // The file is served only if at least one of its ticket links leads, through a
                // response, to a ticket the current user created.
                if (file == null || !file.SupportTicketFiles.Any(x => x.SupportTicketResponse.SupportTicket.CreatedBy == DataService.CurrentUser.Id))
                    throw new FileNotFoundException();

                // Files on disk are named by their id plus the original extension, while the
                // download is offered under the original file name.
                var path = Server.MapPath($"~/files/supportfiles/{file.Id}{System.IO.Path.GetExtension(file.FileOriginalName)}");
                return File(path, file.MimeType, file.FileOriginalName);
            }
        }
    }
}
