// Stand-in for SQL Server, which cannot be had here: the database is a SQLite file. The EF6 SQLite provider
// writes StartsWith and Contains as SQL Server's CHARINDEX, which SQLite lacks; this gives SQLite that function.
// EF6 finds this configuration by itself, since it stands in the assembly of SiteDataEntities.
using System;
using System.Data.Entity;
using System.Data.SQLite;

namespace Norvovex.Cms.Models
{
    public class SiteDataConfiguration : DbConfiguration
    {
        static SiteDataConfiguration()
        {
            SQLiteFunction.RegisterFunction(typeof(CharIndex));
        }

        // CHARINDEX(needle, haystack): the 1-based position of needle, 0 when it is missing; without case, as SQL Server compares
        [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class CharIndex : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull)
                    return null;
                return (long)(args[1].ToString().IndexOf(args[0].ToString(), StringComparison.OrdinalIgnoreCase) + 1);
            }
        }
    }
}
