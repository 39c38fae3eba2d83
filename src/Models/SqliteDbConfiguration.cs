using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace CefSharp.Wpf.Example.Models
{
    /// <summary>
    /// Registers the SQLite provider for Entity Framework in code, so the program needs no provider
    /// entries in its config file. Entity Framework finds it beside dbSqlite in this assembly.
    /// </summary>
    public class SqliteDbConfiguration : DbConfiguration
    {
        public SqliteDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            DbProviderServices providerServices = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderServices("System.Data.SQLite.EF6", providerServices);
            SetProviderServices("System.Data.SQLite", providerServices);
            SetProviderFactoryResolver(new SqliteProviderFactoryResolver());
        }

        /// <summary>
        /// Names the factory of a connection; without it Entity Framework gets no factory for a
        /// SQLite or entity connection.
        /// </summary>
        private class SqliteProviderFactoryResolver : System.Data.Entity.Infrastructure.IDbProviderFactoryResolver
        {
            public System.Data.Common.DbProviderFactory ResolveProviderFactory(System.Data.Common.DbConnection connection)
            {
                if (connection is SQLiteConnection)
                {
                    return SQLiteFactory.Instance;
                }
                if (connection is EntityConnection)
                {
                    return EntityProviderFactory.Instance;
                }
                return null;
            }
        }
    }
}
