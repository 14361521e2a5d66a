using System.Data;

namespace seller.importexport.vendorconnector.eautomate.db
{
    /// <summary>
    /// Connections to the database the host named (the decrypted connection string of the module's
    /// configuration), through the ADO.NET provider the settings name (DG.DB).
    /// </summary>
    public class DbConnectionFactory : IDbConnectionFactory
    {
        private EautoRepositoryConfiguration _Configuration { get; }

        public DbConnectionFactory(EautoRepositoryConfiguration configuration)
        {
            _Configuration = configuration;
        }

        public IDbConnection GetConnection()
        {
            return DG.DB.Connection.CreateProviderConnection(_Configuration.ConnectionString);
        }
    }
}
