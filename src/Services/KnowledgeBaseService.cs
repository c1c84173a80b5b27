/*
 * Stores and searches knowledge-base files. GetAllAsVm projects files with download counts and
 * creator names, Search narrows that projection for a listing and pages it, and CreateUpdate saves
 * a file. After that save, CreateUpdate resets the file's security groups, replaces its properties
 * and registers new category names, all keyed by the file's Id, so the file row is written first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Ajax.Utilities;
using MvcPaging;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;

namespace Norvovex.Cms.Services
{
	public class KnowledgeBaseService : BaseDataService<KbFileViewModel, KbFile>
	{
		public override IQueryable<KbFileViewModel> GetAllAsVm(Expression<Func<KbFileViewModel, bool>> predicate = null)
		{
			var query = GetAll().Select(x => new KbFileViewModel
			{
				Id = x.Id,
				Permalink = x.Permalink,
				Name = x.Name,
				Description = x.Description,
				FileName = x.FileName,
				FilePath = x.FilePath,
				FileSize = x.FileSize,
				FileImage = x.FileImage,
				FileContent = x.FileContent,
				Language = x.Language,
				Status = x.Status,
				PublishDate = x.PublishDate,
				DownloadCount = x.KbStats.Count,
				EntityProperties = x.EntityProperties,
				CreatedOn = x.CreatedOn,
				CreatedBy = x.CreatedBy,
				CreatedByName = x.CreatedByUser.NameSurname,
				CreatedByUserName = x.CreatedByUser.UserName,
				ModifiedOn = x.ModifiedOn,
				ModifiedBy = x.ModifiedBy,
				ModifiedByName = x.ModifiedByUser.NameSurname,
				ModifiedByUserName = x.ModifiedByUser.UserName,
			});
			return predicate == null ? query : query.Where(predicate);
		}

		public override KbFileViewModel GetAsVm(Guid id)
		{
			var item = Get(id);

			return item == null ? null : new KbFileViewModel(item);
		}

		public DataResult<IEnumerable<KbFileViewModel>> Search(string lang, string query, string tags = null, string dates = null, int page = 0, int pageSize = 20)
		{
			// Only files with status 1 and a non-blank file path can be found, and every later
			// filter narrows this set.
			var vm = GetAllAsVm().Where(x => x.Status == 1 && (x.FilePath != null && x.FilePath.Trim() != ""));
			if (!string.IsNullOrWhiteSpace(query))
			{
				vm = vm.Where(x => x.Description.Contains(query) || x.Name.Contains(query) || x.FileContent.Contains(query));
			}

			if (!string.IsNullOrWhiteSpace(lang))
			{
				vm = vm.Where(x => x.Language == lang);
			}

			if (!string.IsNullOrWhiteSpace(tags))
			{
				// Tags split on commas or pipes, and each tag adds its own filter, so 'pdf|guide'
				// needs a type-104 property equal to each tag, ignoring case.
				var tagArr = tags.Split(new[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
				foreach (var tag in tagArr)
				{
					vm = vm.Where(x => x.EntityProperties.Any(y =>
										y.PropertyType == 104 &&
										y.Value.Equals(tag, StringComparison.CurrentCultureIgnoreCase)
									));
				}
			}

			if (!string.IsNullOrWhiteSpace(dates))
			{
				var rawDate = dates.Split('_');
				if (rawDate.Length > 0)
				{
					DateTime sd, ed;
					// With more than two parts only the first two are kept: 'A_B_C' reverses to
					// C,B,A, skips one to B,A, and reverses back to A,B.
					if (rawDate.Length > 2) rawDate = rawDate.Reverse().Skip(rawDate.Length - 2).Take(2).Reverse().ToArray();
					// A single date becomes both start and end, selecting that one day.
					if (rawDate.Length == 1) rawDate = new[] { rawDate[0], rawDate[0] };

					// If either part fails to parse, the date filter is dropped and the rest of
					// the search still runs.
					if (DateTime.TryParse(rawDate[0], out sd) && DateTime.TryParse(rawDate[1], out ed))
					{
						sd = sd.Date;
						// The end moves to the next midnight and the comparison is strict, so
						// 'A_B' keeps files published from the start of day A through the whole of
						// day B.
						ed = ed.Date.AddDays(1);
						vm = vm.Where(x => x.PublishDate >= sd && x.PublishDate < ed);
					}
				}
			}

			if (page < 0) page = 0;
			// Page is zero-based; a size outside 1 to 100 falls back to 20, so page 2 with size 20
			// skips 40 rows.
			if (pageSize < 1 || pageSize > 100) pageSize = 20;

			Db.Configuration.LazyLoadingEnabled = false;
			var qResult = vm.OrderByDescending(x => x.PublishDate).ThenByDescending(x => x.CreatedOn).ThenBy(x => x.Name);
			var result = qResult.ToDataSourceResult(page * pageSize, pageSize, "");

			result.Data.ForEach(y =>
			{
				// Category text joins every property value of the file, and the file content is
				// cleared so the searched full text is not returned.
				y.CategoriesText = y.EntityProperties.Select(x => x.Value).JoinAsString(", ");
				y.FileContent = null;
			});

			return result;
		}

		public override KbFileViewModel CreateUpdate(KbFileViewModel vm)
		{
			var entity = GetAll().FirstOrDefault(x => x.Id == vm.Id);
			var state = EntityState.Modified;
			if (entity == null)
			{
				entity = new KbFile
				{
					Id = vm.Id == Guid.Empty ? Guid.NewGuid() : vm.Id
				};
				state = EntityState.Added;
				entity.CreatedBy = CurrentUser?.Id ?? Guid.Empty;
				entity.CreatedOn = DateTime.Now;
			}

			entity.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;
			entity.ModifiedOn = DateTime.Now;

			entity.Name = vm.Name;
			entity.Description = vm.Description;
			// The permalink is rebuilt from the name on every save, and a blank language falls
			// back to 'tr'.
			entity.Permalink = vm.Name.ToUrlSlug();
			entity.FileName = vm.FileName;
			entity.FilePath = vm.FilePath;
			entity.FileSize = vm.FileSize;
			entity.FileImage = vm.FileImage;
			entity.FileContent = vm.FileContent;
			entity.Language = !string.IsNullOrWhiteSpace(vm.Language) ? vm.Language : "tr";
			entity.Status = vm.Status;
			entity.PublishDate = vm.PublishDate;

			if (state == EntityState.Added) DbContext.Add(entity);

			Db.SaveChanges();

			AddSecurityGroups(entity.Id);

			RemoveProperties(entity.Id);

			if (vm.EntityProperties == null) vm.EntityProperties = new List<EntityProperty>();

			vm.EntityProperties.ForEach(x => x.EntityId = entity.Id);
			AddProperties(vm.EntityProperties.ToList());

			var categories = GetPropertyValues("KbCategory").ToList();
			var categoryTexts = categories.Select(x => x.Text)
				.ToList();

			// The next category id is the highest existing id plus one, or 4001 when there is
			// none; ids 4001 and 4003 give 4004.
			var nextId = categories.Select(x => x.ID).OrderBy(x => x).DefaultIfEmpty(4000).Last() + 1;

			// Every property value, whatever its type, that matches no existing category text
			// exactly becomes a new category, saved one at a time so each gets its own id.
			vm.EntityProperties.Where(y => categoryTexts.All(z => z != y.Value)).ForEach(c =>
			{
				Db.PropertyValues.Add(new PropertyValue
				{
					ID = nextId,
					Text = c.Value,
					Value = c.Value.ToUrlSlug(),
					Description = null,
					GroupName = "KbCategory",
					ParentProperty = 104,
					Sorting = 0
				});

				Db.SaveChanges();
				nextId++;
			});

			return GetAsVm(entity.Id);
		}

		private void AddSecurityGroups(Guid id)
		{
			// All earlier security rows of the file are removed, and a single row for the Everyone
			// group takes their place.
			Db.KbSecurities.RemoveRange(Db.KbSecurities.Where(x => x.FileId == id));
			Db.SaveChanges();

			Db.KbSecurities.Add(new KbSecurity
			{
				Id = Guid.NewGuid(),
				FileId = id,
				UserGroupId = Defaults.Groups.Everyone
			});
			Db.SaveChanges();
		}
	}
}
