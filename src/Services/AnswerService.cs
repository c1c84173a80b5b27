/*
 * Reads and writes answers to support tickets. GetAllAsVm projects each stored answer, with its
 * creator's and modifier's names, into a queryable view model, and GetAsVm wraps a single stored
 * row. CreateUpdate inserts or updates a row, saves it, then rereads it through GetAsVm so the
 * caller gets the stored values.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;

namespace Norvovex.Cms.Services
{
	public class AnswerService : BaseDataService<TicketResponseViewModel, SupportTicketResponse>
	{
		public override IQueryable<TicketResponseViewModel> GetAllAsVm(Expression<Func<TicketResponseViewModel, bool>> predicate = null)
		{
			var query = GetAll().Select(x => new TicketResponseViewModel
			{
				Id = x.Id,
				TicketId = x.TicketId,
				Answer = x.Answer,
				CreatedBy = x.CreatedBy,
				CreatedOn = x.CreatedOn,
				CreatedByName = x.CreatedByUser.NameSurname,
				CreatedByUserName = x.CreatedByUser.UserName,
				ModifiedBy = x.ModifiedBy,
				ModifiedOn = x.ModifiedOn,
				ModifiedByName = x.ModifiedByUser.NameSurname,
				ModifiedByUserName = x.ModifiedByUser.UserName
			});
			// The predicate is composed onto the projection, so it filters on view-model fields
			// within the same database query rather than after loading.
			return predicate == null ? query : query.Where(predicate);
		}

		public override TicketResponseViewModel GetAsVm(Guid id)
		{
			var item = Get(id);

			return item == null ? null : new TicketResponseViewModel(item);
		}

		public override TicketResponseViewModel CreateUpdate(TicketResponseViewModel vm)
		{
			var entity = GetAll().FirstOrDefault(x => x.Id == vm.Id);
			var state = EntityState.Modified;
			if (entity == null)
			{
				// A new answer always gets a fresh Guid; an Id sent by the caller that matched no
				// row is not used.
				entity = new SupportTicketResponse
				{
					Id = Guid.NewGuid()
				};
				state = EntityState.Added;
				entity.CreatedBy = CurrentUser?.Id ?? Guid.Empty;
				entity.CreatedOn = DateTime.Now;
			}

			entity.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;
			entity.ModifiedOn = DateTime.Now;

			entity.Answer = vm.Answer;
			entity.TicketId = vm.TicketId;

			if (state == EntityState.Added) DbContext.Add(entity);

			Db.SaveChanges();

			return GetAsVm(entity.Id);
		}
	}
}
