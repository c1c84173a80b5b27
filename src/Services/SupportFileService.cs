using System;
using Norvovex.Cms.Models;

namespace Norvovex.Cms.Services
{
    // the files attached to ticket answers
    public class SupportFileService : IDisposable
    {
        private readonly SiteDataEntities _db = new SiteDataEntities();

        public SupportFile Get(Guid id)
        {
            return _db.SupportFiles.Find(id);
        }

        public void Dispose()
        {
            _db.Dispose();
        }
    }
}
