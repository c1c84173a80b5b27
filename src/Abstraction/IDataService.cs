/*
 * Declares fetch-by-Guid, query-all and delete-by-Guid operations on a disposable service.
 */
using System;
using System.Linq;

namespace Norvovex.Cms.Abstraction
{
    public interface IDataService<out T> : IDisposable where T : class
    {
        T Get(Guid id);
        IQueryable<T> GetAll();
        void Delete(Guid id);
    }
}
