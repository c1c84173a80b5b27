/*
 * An Entity Framework context that takes its connection string from the constructor argument.
 */
using System.Data.Entity;

namespace Norvovex.Cms.Models
{
    public class RemoteSiteDataEntities : DbContext
    {
        public RemoteSiteDataEntities(string connection)
        {
            base.Database.Connection.ConnectionString = connection;
        }
    }
}
