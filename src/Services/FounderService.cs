/*
 * Maps Founder rows to FounderViewModel objects and back, with read, create, update, upsert and
 * delete calls over one context per service instance. GetAll holds the projection that Get and
 * CreateUpdate query, and CreateUpdate chooses Update or Create by whether the id is already
 * stored. Create stamps CreatedOn itself, and Update never changes it. Create and Update report
 * errors as false, while Delete lets them propagate.
 */
using System;
using System.Linq;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using System.Data.Entity;

namespace Norvovex.Cms.Services
{
    public class FounderService : BaseService
    {
        public DbSet<Founder> Context { get; }
        public FounderService()
        {
            Db = new SiteDataEntities();
            Context = Db.Founders;
        }

        public IQueryable<FounderViewModel> GetAll()
        {
            // The projection is part of the database query and loads nothing until the result is
            // enumerated.
            return Db.Founders.Select(x => new FounderViewModel
            {
                Id = x.Id,
                EnterpreneurId = x.EnterpreneurId,
                Name = x.Name,
                Picture = x.Picture,
                HistoryTxt = x.HistoryTxt,
                ListOrder = x.ListOrder,
                Status = x.Status,
                CreatedOn = x.CreatedOn,
            });
        }

        public FounderViewModel Get(Guid id)
        {
            // Returns null when no founder has this id.
            return GetAll().FirstOrDefault(x => x.Id == id);
        }

        public bool Create(FounderViewModel model)
        {
            try
            {
                // Id is copied unchanged, so a direct call with an empty id stores Guid.Empty;
                // CreatedOn takes local time, ignoring the model.
                var entity = new Founder()
                {
                    Id = model.Id,
                    EnterpreneurId = model.EnterpreneurId,
                    Name = model.Name,
                    Picture = model.Picture,
                    HistoryTxt = model.HistoryTxt,
                    Status = model.Status,
                    ListOrder = model.ListOrder,
                    CreatedOn = DateTime.Now,
                };
                Db.Founders.Add(entity);
                Db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                // The added entity stays tracked by Db after a failed save, so a later SaveChanges
                // on this instance retries it.
                return false;
            }
        }

        public bool Update(FounderViewModel model)
        {
            try
            {
                // A missing row leaves entity null, the next line throws, and the catch returns
                // false.
                var entity = Db.Founders.FirstOrDefault(x => x.Id == model.Id);
                // EnterpreneurId and ListOrder can both be changed here; CreatedOn keeps its
                // stored value.
                entity.EnterpreneurId = model.EnterpreneurId;
                entity.Name = model.Name;
                entity.Picture = model.Picture;
                entity.HistoryTxt = model.HistoryTxt;
                entity.ListOrder = model.ListOrder;
                entity.Status = model.Status;
                Db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public FounderViewModel CreateUpdate(FounderViewModel model)
        {
            // The fresh id is written into the caller's own model before the existence check.
            if (model.Id == Guid.Empty)
                model.Id = Guid.NewGuid();

            if (GetAll().Any(x => x.Id == model.Id))
            {
                if (!Update(model)) return null;
            }
            else
            {
                if (!Create(model)) return null;
            }

            return model;
        }

        public void Delete(FounderViewModel model)
        {
            // Only Id is used; an unknown id is a silent no-op, and save errors are not caught.
            var entity = Db.Founders.FirstOrDefault(x => x.Id == model.Id);
            if (entity == null)
                return;
            Db.Founders.Remove(entity);
            Db.SaveChanges();
        }
    }
}
