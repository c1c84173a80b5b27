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
        public DbSet<City> Context { get; }
        public CityService()
        {
            Db = new SiteDataEntities();
            Context = Db.Cities;
        }

        public IQueryable<CityViewModel> GetAll()
        {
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
            return GetAll().FirstOrDefault(x => x.Id == id);
        }

        public bool Create(CityViewModel model)
        {
            try
            {
                var cls = new City()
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
                Db.Cities.Add(cls);
                Db.SaveChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Update(CityViewModel model)
        {
            try
            {
                var cls = Db.Cities.FirstOrDefault(x => x.Id == model.Id);
                cls.Name = model.Name;
                cls.Latitude = model.Latitude;
                cls.Longitude = model.Longitude;
                cls.Bounds = model.Bounds;
                cls.Responsible = model.Responsible;
                cls.Address = model.Address;
                cls.Email = model.Email;
                cls.Phone = model.Phone;
                cls.CompanyCount = model.CompanyCount;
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
            var cls = Db.Cities.FirstOrDefault(x => x.Id == model.Id);
            if (cls == null)
                return;
            Db.Cities.Remove(cls);
            Db.SaveChanges();
        }
    }
}
