/*
 * Reads, saves and resets the vendor-service settings of one export module through three stored
 * procedures, keyed by the module id taken at construction. Each method takes a fresh connection
 * from the base class's factory, opens it, runs one command and disposes everything before
 * returning, so calls share no connection or transaction and need no set order. GetConfiguration
 * layers its values: the object's own defaults, then the program setting for the address, then the
 * stored row when one exists.
 */
using System;
using System.Configuration;
using System.Data;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate.db;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    /// <summary>
    /// The VendorConnector settings of one export module (service address, dealer credentials, default
    /// items), one row per module. Without a row the defaults apply; the default address is the setting
    /// VendorConnectorUrl when the program's settings have one.
    /// </summary>
    public class EautoVendorConnectorServiceConfigurationRepository : EautoRepository, IVendorConnectorServiceConfigurationRepository
    {
        // Read once: on Mono the first use of System.Web (the service proxy) hides the program's appSettings.
        static readonly string s_DefaultUrl = ConfigurationManager.AppSettings["VendorConnectorUrl"];

        /// <summary>
        /// Fixed for the instance's lifetime; every procedure call is scoped by it, so one instance
        /// serves exactly one module.
        /// </summary>
        int _ExportModuleId { get; }

        /// <summary>
        /// The base constructor runs first, so a null factory is reported before a null
        /// eaconfiguration.
        /// </summary>
        public EautoVendorConnectorServiceConfigurationRepository(IDbConnectionFactory connectionfactory, EautoRepositoryConfiguration eaconfiguration) : base(connectionfactory)
        {
            if (eaconfiguration == null) throw new ArgumentNullException("eaconfiguration");

            _ExportModuleId = eaconfiguration.ExportModuleId;
        }

        public VendorConnectorServiceConfiguration GetConfiguration()
        {
            var configuration = new VendorConnectorServiceConfiguration();
            // A missing or empty setting leaves whatever address the new
            // VendorConnectorServiceConfiguration starts with.
            if (!string.IsNullOrEmpty(s_DefaultUrl))
            {
                configuration.VendorConnectorUrl = s_DefaultUrl;
            }

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Configuration_Get";
                AddParameter(cmd, "@exportmoduleid", _ExportModuleId);

                // SingleRow tells the provider only one row is wanted; no row means the defaults
                // built above are returned unchanged.
                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        // A row replaces every field, including the address: with the setting
                        // present and a stored empty address, the result's address is empty.
                        // SaveConfiguration writes empty strings for nulls, so rows it writes
                        // never hand GetString a DBNull.
                        configuration.VendorConnectorUrl = reader.GetString(reader.GetOrdinal("VendorConnectorUrl"));
                        configuration.DealerAuthToken = reader.GetString(reader.GetOrdinal("DealerAuthToken"));
                        configuration.DealerPassKey = reader.GetString(reader.GetOrdinal("DealerPassKey"));
                        configuration.DefaultFreightItem = reader.GetString(reader.GetOrdinal("DefaultFreightItem"));
                        configuration.DefaultMiscItem = reader.GetString(reader.GetOrdinal("DefaultMiscItem"));
                    }
                }
            }

            return configuration;
        }

        public void SaveConfiguration(VendorConnectorServiceConfiguration configuration)
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Configuration_Save";
                AddParameter(cmd, "@exportmoduleid", _ExportModuleId);
                // Null fields are stored as empty strings, which GetConfiguration then reads back
                // as empty rather than null.
                AddParameter(cmd, "@vendorconnectorurl", configuration.VendorConnectorUrl ?? "");
                AddParameter(cmd, "@dealerauthtoken", configuration.DealerAuthToken ?? "");
                AddParameter(cmd, "@dealerpasskey", configuration.DealerPassKey ?? "");
                AddParameter(cmd, "@defaultfreightitem", configuration.DefaultFreightItem ?? "");
                AddParameter(cmd, "@defaultmiscitem", configuration.DefaultMiscItem ?? "");
                cmd.ExecuteNonQuery();
            }
        }

        public void Reset()
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Configuration_Reset";
                // Only the module id is sent; whatever the procedure leaves in the table is what
                // the next GetConfiguration reads.
                AddParameter(cmd, "@exportmoduleid", _ExportModuleId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No DbType is set, so the parameter's database type is left to the provider to derive
        /// from the value.
        /// </summary>
        private static void AddParameter(IDbCommand cmd, string name, object value)
        {
            var param = cmd.CreateParameter(); param.ParameterName = name; param.Value = value;
            cmd.Parameters.Add(param);
        }
    }
}
