/*
 * Maps City rows from a SiteDataEntities context to CityViewModel objects and back, with read,
 * create, update, upsert and delete calls. The constructor builds one context per service
 * instance, and every method uses that same Db, so entities it tracks stay tracked across calls on
 * the instance. GetAll supplies the projection that Get and CreateUpdate query. CreateUpdate calls
 * Update when the id already exists and Create otherwise. Create and Update report any error as
 * false, while Delete lets save errors propagate.
 */
using System;
using System.Linq;
using Norvovex.Cms.Abstraction;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using System.Data.Entity;

namespace Norvovex.Cms.Services
{
    public class CityService : BaseService
    {
        /// <summary>
        /// Refers to the same set that the methods reach through Db.Cities.
        /// </summary>
        public DbSet<City> Context { get; }
        public CityService()
        {
            Db = new SiteDataEntities();
            Context = Db.Cities;
        }

        public IQueryable<CityViewModel> GetAll()
        {
            // The projection becomes part of the database query, so no rows load until the caller
            // enumerates or filters the result.
            return Db.Cities.Select(x => new CityViewModel
            {
                Id = x.Id,
                Name = x.Name,
                Latitude = x.Latitude,
                Longitude = x.Longitude,
                Bounds = x.Bounds,
                Responsible = x.Responsible,
                Address = x.Address,
                Email = x.Email,
                Phone = x.Phone,
                CompanyCount = x.CompanyCount,
            });
        }

        public CityViewModel Get(Guid id)
        {
            // Returns null when no city has this id.
            return GetAll().FirstOrDefault(x => x.Id == id);
        }

        public bool Create(CityViewModel model)
        {
            try
            {
                // An empty model id gets a fresh Guid here, but that Guid is never written back to
                // the model, so a direct caller cannot read the stored id from it.
                var entity = new City()
                {
                    Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id,
                    Name = model.Name,
                    Latitude = model.Latitude,
                    Longitude = model.Longitude,
                    Bounds = model.Bounds,
                    Responsible = model.Responsible,
                    Address = model.Address,
                    Email = model.Email,
                    Phone = model.Phone,
                    CompanyCount = model.CompanyCount,
                };
                Db.Cities.Add(entity);
                Db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                // A failed save also lands here; the added entity stays tracked by Db, so a later
                // SaveChanges on this instance tries to insert it again.
                return false;
            }
        }

        public bool Update(CityViewModel model)
        {
            try
            {
                // If no row matches, entity is null and the next line throws, which the catch
                // turns into false.
                var entity = Db.Cities.FirstOrDefault(x => x.Id == model.Id);
                entity.Name = model.Name;
                entity.Latitude = model.Latitude;
                entity.Longitude = model.Longitude;
                entity.Bounds = model.Bounds;
                entity.Responsible = model.Responsible;
                entity.Address = model.Address;
                entity.Email = model.Email;
                entity.Phone = model.Phone;
                entity.CompanyCount = model.CompanyCount;
                Db.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public CityViewModel CreateUpdate(CityViewModel model)
        {
            // This assignment changes the caller's own model, so the returned object and the
            // caller's reference carry the same new id.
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

        public void Delete(CityViewModel model)
        {
            // Only the model's Id is used; a missing row returns silently.
            var entity = Db.Cities.FirstOrDefault(x => x.Id == model.Id);
            if (entity == null)
                return;
            Db.Cities.Remove(entity);
            Db.SaveChanges();
        }
    }
}
