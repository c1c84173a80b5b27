/*
 * Serves Sirkuler records. It reads them as view models with names looked up from linked users and
 * property values, picks the next free number for a record type in the current year, and saves an
 * entity together with its property list. Saving replaces the entity's properties wholesale, so
 * callers pass the full set each time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;

namespace Norvovex.Cms.Services
{
    public class SirkulerService : BaseDataService<SirkulerViewModel, Sirkuler>
    {

        public override IQueryable<SirkulerViewModel> GetAllAsVm(Expression<Func<SirkulerViewModel, bool>> predicate = null)
        {
            // Each optional link is null-checked, so a record without that link gets null name and
            // contact fields; for the Sube link, Text serves as the name and Value as the e-mail.
            var query = GetAll().Select(s => new SirkulerViewModel
            {
                Id = s.ID,
                Lang = s.Lang,
                No = s.No,
                Sube = s.Sube,
                Year = s.Year,
                SubeName = (s.SubePv != null ? s.SubePv.Text : null),
                SubeEmail = (s.SubePv != null ? s.SubePv.Value : null),
                Content = s.Content,
                ShortDescription = s.ShortDescription,
                Keywords = s.Keywords,
                Title = s.Title,
                Date = s.Date,
                SirkulerProperties = s.EntityProperties,
                IsActive = s.IsActive,
                FileName = s.FileName,
                FileSize = s.FileSize,
                Owner = s.Owner,
                RecordType = s.RecordType,
                RecordTypeText = (s.RecordTypePv != null ? s.RecordTypePv.Text : null),
                OwningUserNameSurname = (s.OwningUser != null ? s.OwningUser.NameSurname : null),
                OwningUserEmail = (s.OwningUser != null ? s.OwningUser.Email : null),
                OwningUserPhone = (s.OwningUser != null ? s.OwningUser.Tel : null),
                OwningUserExt = (s.OwningUser != null ? s.OwningUser.Extension : null),
                OwningUserDepartmentName = (s.OwningUser != null && s.OwningUser.DepartmentPv != null ? s.OwningUser.DepartmentPv.Text : null),
                CreatedOn = s.CreatedOn,
                CreatedBy = s.CreatedBy,
                CreatedByName = (s.CreatedByUser != null ? s.CreatedByUser.NameSurname : null),
                CreatedByUserName = (s.CreatedByUser != null ? s.CreatedByUser.UserName : null),
                ModifiedOn = s.ModifiedOn,
                ModifiedBy = s.ModifiedBy,
                ModifiedByName = (s.ModifiedByUser != null ? s.ModifiedByUser.NameSurname : null),
                ModifiedByUserName = (s.ModifiedByUser != null ? s.ModifiedByUser.UserName : null)
            });
            return predicate == null ? query : query.Where(predicate);
        }

        public IQueryable<Sirkuler> GetAllActive()
        {
            return GetAll().Where(x => x.IsActive);
        }

        public int GetNextAvailableSirkulerNo(int recordType, int min = 0)
        {
            // Takes the highest No for this record type in the current calendar year and adds one,
            // starting at 1 when there is none; with a highest No of 12 and min 0 the result is
            // 13.
            var no = (GetAll().Where(x => x.Year == DateTime.Now.Year && x.RecordType == recordType).OrderByDescending(x => x.No).FirstOrDefault()?.No ?? 0) + 1;
            // Min only raises the floor: with no rows and min 100 the result is 100.
            if (no < min) no = min;

            return no;
        }

        public IQueryable<SirkulerViewModel> GetAllActiveAsViewModel()
        {
            return GetAllAsVm().Where(x => x.IsActive);
        }

        public Sirkuler Get(int no, int year = 0)
        {
            // With a year, the match is on the year of Date, not on the Year field; without one,
            // the first row with that number in any year is returned.
            return year > 0 ? Db.Sirkulers.FirstOrDefault(x => x.No == no && x.Date.Year == year) : Db.Sirkulers.FirstOrDefault(x => x.No == no);
        }

        public Sirkuler CreateUpdate(Sirkuler entity, List<EntityProperty> properties)
        {
            if (entity.ID == Guid.Empty) entity.ID = Guid.NewGuid();

            var state = Db.Sirkulers.Any(x => x.ID == entity.ID) ? EntityState.Modified : EntityState.Added;
            // Attaching as Modified marks every column as changed, so all fields of the passed
            // entity overwrite the stored row, including any the caller left unset.
            Db.Entry(entity).State = state;
            Db.SaveChanges();

            // Existing properties are removed even when the new list is null or empty, which
            // leaves the record with none.
            RemoveProperties(entity.ID);
            if (properties != null && properties.Any())
            {
                properties.ForEach(x => x.EntityId = entity.ID);
                AddProperties(properties);
            }

            return Db.Sirkulers.Find(entity.ID);
        }
    }
}
