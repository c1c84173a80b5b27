/*
 * Generic repository over one entity set T of SiteDataEntities that hands rows out either as T or
 * as the view model TEntity. Conversion between the two goes through Copy, which matches
 * properties by reflection, so the three virtual view-model methods need no per-type mapping
 * unless a subclass overrides them. CreateUpdate decides between insert and update by looking the
 * id up, stamps the audit fields from the user read at construction, and saves at once, as Delete
 * and the property helpers also do. Each instance owns its own context, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Norvovex.Cms.Models;
using Norvovex.Cms.Models.ViewModels;
using Norvovex.Cms.Services;

namespace Norvovex.Cms.Abstraction
{
    public class BaseDataService<TEntity, T> : IAuditableDataService<TEntity, T> where TEntity : Entity where T : class
    {
        public SiteDataEntities Db { get; } = new SiteDataEntities();

        public DbSet<T> DbContext => Db.Set<T>();

        /// <summary>
        /// Read once when the service is built; when it is null, the audit fields get Guid.Empty.
        /// </summary>
        public AuthenticatedUser CurrentUser { get; set; } = CmsService.GetUser();

        public DbContext GetContext()
        {
            return Db;
        }

        public IQueryable<T> GetAll()
        {
            return DbContext;
        }

        public IQueryable<T> GetAll(Expression<Func<T, bool>> predicate)
        {
            return DbContext.Where(predicate);
        }

        public T Get(Guid id)
        {
            return DbContext.Find(id);
        }

        public void Delete(Guid id)
        {
            // A missing id is ignored, so a second delete of the same id does nothing.
            var item = Get(id);
            if (item == null)
                return;
            DbContext.Remove(item);
            Db.SaveChanges();
        }

        // the services override these three; by default members of the same name and type are copied
        public virtual IQueryable<TEntity> GetAllAsVm(Expression<Func<TEntity, bool>> predicate = null)
        {
            // AsEnumerable loads every row before copying, so the predicate filters in memory, not
            // in SQL.
            var items = GetAll().AsEnumerable().Select(x => Copy(x, Activator.CreateInstance<TEntity>())).AsQueryable();
            return predicate == null ? items : items.Where(predicate);
        }

        public virtual TEntity GetAsVm(Guid id)
        {
            var item = Get(id);
            return item == null ? null : Copy(item, Activator.CreateInstance<TEntity>());
        }

        public virtual TEntity CreateUpdate(TEntity vm)
        {
            var entity = Get(vm.Id);
            if (entity == null)
            {
                // A caller-supplied id is kept for the new row; only Guid.Empty gets a fresh one.
                vm.Id = vm.Id == Guid.Empty ? Guid.NewGuid() : vm.Id;
                vm.CreatedBy = CurrentUser?.Id ?? Guid.Empty;
                vm.CreatedOn = DateTime.Now;
                // A blank T is tracked here and filled by the Copy below, then inserted by
                // SaveChanges.
                entity = DbContext.Add(Activator.CreateInstance<T>());
            }
            else
            {
                // Creation stamps come from the stored row, so values sent in vm cannot change
                // them.
                var stored = Copy(entity, Activator.CreateInstance<TEntity>());
                vm.CreatedBy = stored.CreatedBy;
                vm.CreatedOn = stored.CreatedOn;
            }
            vm.ModifiedBy = CurrentUser?.Id ?? Guid.Empty;
            vm.ModifiedOn = DateTime.Now;
            Copy(vm, entity);
            Db.SaveChanges();
            // Re-read so the caller gets what was saved, through any override of GetAsVm.
            return GetAsVm(vm.Id);
        }

        private static TTarget Copy<TSource, TTarget>(TSource source, TTarget target)
        {
            // Only writable value-type and string properties are set, so navigation properties and
            // collections are left untouched.
            foreach (var to in typeof(TTarget).GetProperties().Where(p => p.CanWrite && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))))
            {
                // A source property matches when its name equals the target's ignoring case and
                // its type is exactly the same; a Guid? on one side and a Guid on the other is
                // skipped.
                var from = typeof(TSource).GetProperties().FirstOrDefault(p => p.CanRead && p.PropertyType == to.PropertyType && string.Equals(p.Name, to.Name, StringComparison.OrdinalIgnoreCase));
                if (from != null)
                    to.SetValue(target, from.GetValue(source));
            }
            return target;
        }

        public IQueryable<PropertyValue> GetPropertyValues(string group)
        {
            // ID breaks ties between equal Sorting values, so the order stays stable.
            return Db.PropertyValues.Where(x => x.GroupName == group).OrderBy(x => x.Sorting).ThenBy(x => x.ID);
        }

        public void RemoveProperties(Guid entityId)
        {
            Db.EntityProperties.RemoveRange(Db.EntityProperties.Where(x => x.EntityId == entityId));
            Db.SaveChanges();
        }

        public void AddProperties(List<EntityProperty> properties)
        {
            // Empty ids are filled in on the caller's own objects before the insert; ids already
            // set are kept.
            properties.Where(x => x.Id == Guid.Empty).ToList().ForEach(x => x.Id = Guid.NewGuid());
            Db.EntityProperties.AddRange(properties);
            Db.SaveChanges();
        }

        public void Dispose()
        {
            Db.Dispose();
        }
    }
}
