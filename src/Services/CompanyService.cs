/*
 * Maps Enterpreneur rows to CompanyViewModel objects and back, with read, create, update, upsert
 * and delete calls over a context built per service instance. All methods share that one Db, so
 * entities it tracks persist between calls on the same instance. GetAll provides the projection
 * that Get and CreateUpdate query, and CreateUpdate decides between Update and Create by checking
 * whether the id is already stored. The service sets the CreatedOn and ModifiedOn timestamps
 * itself and ignores the values the caller passes. Create and Update turn any exception into
 * false; Delete does not catch.
 */
using System;
using System.Linq;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using System.Data.Entity;

namespace Norvovex.Cms.Services
{
    public class CompanyService : BaseService
    {
        /// <summary>
        /// Refers to the same set that the methods reach through Db.Enterpreneurs.
        /// </summary>
        public DbSet<Enterpreneur> Context { get; }
        public CompanyService()
        {
            Db = new SiteDataEntities();
            Context = Db.Enterpreneurs;
        }

        public IQueryable<CompanyViewModel> GetAll()
        {
            // The projection runs inside the database query; the caller can add filters before
            // anything is loaded.
            return Db.Enterpreneurs.Select(x => new CompanyViewModel
            {
                Id = x.Id,
                Company = x.Company,
                PageName = x.PageName,
                EstablishedOn = x.EstablishedOn,
                Founders = x.Founders,
                City = x.City,
                Slogan = x.Slogan,
                Description = x.Description,
                Website = x.Website,
                Program = x.Program,
                ProgramDetails = x.ProgramDetails,
                Phone = x.Phone,
                Email = x.Email,
                Sector = x.Sector,
                FiledOfActivity = x.FiledOfActivity,
                Logo = x.Logo,
                CreatedOn = x.CreatedOn,
                ModifiedOn = x.ModifiedOn,
                KvkkPermissionDate = x.KvkkPermissionDate,
                Visible = x.Visible,
                Video = x.Video,
            });
        }

        public CompanyViewModel Get(Guid id)
        {
            // Returns null when no company has this id.
            return GetAll().FirstOrDefault(x => x.Id == id);
        }

        public bool Create(CompanyViewModel model)
        {
            try
            {
                // Id is copied unchanged, so a direct call with an empty id stores Guid.Empty;
                // CreateUpdate assigns a fresh id before it gets here. CreatedOn and ModifiedOn
                // both take the local time, whatever the model holds.
                var entity = new Enterpreneur()
                {
                    Id = model.Id,
                    Company = model.Company,
                    PageName = model.PageName,
                    EstablishedOn = model.EstablishedOn,
                    Founders = model.Founders,
                    City = model.City,
                    Slogan = model.Slogan,
                    Description = model.Description,
                    Website = model.Website,
                    Program = model.Program,
                    ProgramDetails = model.ProgramDetails,
                    Phone = model.Phone,
                    Email = model.Email,
                    Sector = model.Sector,
                    FiledOfActivity = model.FiledOfActivity,
                    Logo = model.Logo,
                    CreatedOn = DateTime.Now,
                    ModifiedOn = DateTime.Now,
                    KvkkPermissionDate = model.KvkkPermissionDate,
                    Visible = model.Visible,
                    Video = model.Video,
                };
                Db.Enterpreneurs.Add(entity);
                Db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                // Any exception, including a failed save, becomes false; the added entity stays
                // tracked by Db, so a later SaveChanges on this instance retries it.
                return false;
            }
        }

        public bool Update(CompanyViewModel model)
        {
            try
            {
                // When no row matches, entity is null and the first assignment throws, so the
                // catch returns false.
                var entity = Db.Enterpreneurs.FirstOrDefault(x => x.Id == model.Id);
                entity.Company = model.Company;
                entity.PageName = model.PageName;
                entity.EstablishedOn = model.EstablishedOn;
                entity.Founders = model.Founders;
                entity.City = model.City;
                entity.Slogan = model.Slogan;
                entity.Description = model.Description;
                entity.Website = model.Website;
                entity.Program = model.Program;
                entity.ProgramDetails = model.ProgramDetails;
                entity.Phone = model.Phone;
                entity.Email = model.Email;
                entity.Sector = model.Sector;
                entity.FiledOfActivity = model.FiledOfActivity;
                entity.Logo = model.Logo;
                // ModifiedOn is reset to local time on every update; CreatedOn is left as stored.
                entity.ModifiedOn = DateTime.Now;
                entity.KvkkPermissionDate = model.KvkkPermissionDate;
                entity.Visible = model.Visible;
                entity.Video = model.Video;
                Db.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public CompanyViewModel CreateUpdate(CompanyViewModel model)
        {
            // The new id is written into the caller's model, so the returned object is the same
            // instance with that id.
            if (model.Id == Guid.Empty)
                model.Id = Guid.NewGuid();

            // Existence is checked with a separate query before the write. For example, a model
            // whose id is already stored goes to Update, and an unknown id goes to Create.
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

        public void Delete(CompanyViewModel model)
        {
            // Only the model's Id is used; a missing row returns without saving, and save errors
            // reach the caller.
            var entity = Db.Enterpreneurs.FirstOrDefault(x => x.Id == model.Id);
            if (entity == null)
                return;
            Db.Enterpreneurs.Remove(entity);
            Db.SaveChanges();
        }
    }
}
