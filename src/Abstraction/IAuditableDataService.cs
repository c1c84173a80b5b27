/*
 * Extends the data service with entity-typed access: the underlying DbContext, filtered and
 * by-Guid queries, and one create-or-update call that returns the entity.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Norvovex.Cms.Abstraction
{
    public interface IAuditableDataService<TEntity, out T> : IDataService<T>, IDisposable where TEntity : Entity where T : class
    {
        DbContext GetContext();
        IQueryable<TEntity> GetAllAsVm(Expression<Func<TEntity, bool>> predicate = null);
        TEntity GetAsVm(Guid id);
        TEntity CreateUpdate(TEntity vm);
    }
}
