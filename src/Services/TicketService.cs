/*
 * Reads and saves support tickets. GetAllAsVm projects tickets with subject, status and creator
 * details and orders them newest first, and CreateUpdate inserts or updates a ticket and then
 * rereads it through GetAsVm.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;

namespace Norvovex.Cms.Services
{
	// members' support tickets; a new ticket starts in status 8000
	public class TicketService : BaseDataService<TicketViewModel, SupportTicket>
	{
		public override IQueryable<TicketViewModel> GetAllAsVm(Expression<Func<TicketViewModel, bool>> predicate = null)
		{
			var query = GetAll().Select(x => new TicketViewModel
			{
				Id = x.Id,
				Message = x.Message,
				StatusId = x.StatusId,
				SubjectId = x.SubjectId,
				SubjectText = x.SubjectPv.Text,
				StatusText = x.StatusPv.Text,
				CreatedByUserEmail = x.CreatedByUser.Email,
				CreatedOn = x.CreatedOn,
				CreatedBy = x.CreatedBy,
				CreatedByName = x.CreatedByUser.NameSurname,
				CreatedByUserName = x.CreatedByUser.UserName,
				ModifiedOn = x.ModifiedOn,
				ModifiedBy = x.ModifiedBy
			});
			// Ordering is applied after the filter, so filtered results are also newest first.
			return (predicate == null ? query : query.Where(predicate)).OrderByDescending(x => x.CreatedOn);
		}

		public override TicketViewModel GetAsVm(Guid id)
		{
			var item = Get(id);
			return item == null ? null : new TicketViewModel(item);
		}

		public override TicketViewModel CreateUpdate(TicketViewModel vm)
		{
			var entity = Get(vm.Id);
			if (entity == null)
			{
				// A new ticket keeps a caller-supplied Id when one is given.
				entity = new SupportTicket
				{
					Id = vm.Id == Guid.Empty ? Guid.NewGuid() : vm.Id,
					StatusId = vm.StatusId == 0 ? 8000 : vm.StatusId,
					CreatedBy = CurrentUser?.Id ?? Guid.Empty,
					CreatedOn = DateTime.Now
				};
				DbContext.Add(entity);
			}
			else if (vm.StatusId != 0)
			{
				// Reached only for an existing ticket with a non-zero status; a status of 0 keeps
				// the stored one, while subject and message below are always overwritten.
				entity.StatusId = vm.StatusId;
			}

			entity.SubjectId = vm.SubjectId;
			entity.Message = vm.Message;
			entity.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;
			// The modifier and time are set on both insert and update.
			entity.ModifiedOn = DateTime.Now;
			Db.SaveChanges();

			return GetAsVm(entity.Id);
		}
	}
}
