/*
 * Reads and replaces the mapping between ERP vendors and sellers through stored procedures, in the
 * same pattern as the ship-method repository. Each call opens its own connection, and read rows
 * are mapped to domain objects. Saving resets and rewrites all mappings in one transaction. Only
 * the vendor list is filtered, by the export module id taken from the configuration.
 */
using seller.importexport.core;
using seller.importexport.vendorconnector.eautomate.db;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    public class EautoErpVendorRepository : EautoRepository, IErpVendorRepository
    {
        int _ExportModuleId { get; }

        public EautoErpVendorRepository(IDbConnectionFactory connectionfactory, EautoRepositoryConfiguration eaconfiguration) : base(connectionfactory)
        {
            // The configuration is needed only for its export module id, which is captured once
            // here.
            if (eaconfiguration == null) throw new ArgumentNullException("eaconfiguration");

            _ExportModuleId = eaconfiguration.ExportModuleId;
        }

        public IEnumerable<ErpVendor> GetErpVendors()
        {
            List<ErpVendor> vendors = new List<ErpVendor>();

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.ErpVendor_Get";

                // Limits the vendors to those of this repository's export module; the mapping
                // query below takes no such filter.
                var param = cmd.CreateParameter(); param.ParameterName = "@exportmoduleid"; param.Value = _ExportModuleId;
                cmd.Parameters.Clear(); cmd.Parameters.Add(param);

                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        var vendor = new ErpVendor(reader.GetInt32(reader.GetOrdinal("vendor_id")).ToString()
                            , reader.GetString(reader.GetOrdinal("vendor_name"))
                            , reader.GetString(reader.GetOrdinal("vendor_description")));

                        vendors.Add(vendor);
                    }
                }
            }

            return vendors.AsEnumerable();
        }

        public IEnumerable<ErpVendorToSellerMapping> GetErpVendorToSellerMappings()
        {
            List<ErpVendorToSellerMapping> mappings = new List<ErpVendorToSellerMapping>();

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.VendorMapping_Get";

                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        var erpvendor = new ErpVendor(reader.GetInt32(reader.GetOrdinal("vendor_id")).ToString()
                            , reader.GetString(reader.GetOrdinal("vendor_name"))
                            , reader.GetString(reader.GetOrdinal("vendor_description")));

                        // Each row joins a vendor with the seller id it is mapped to, giving one
                        // mapping per row.
                        var seller = new Seller(reader.GetString(reader.GetOrdinal("seller_id")));

                        mappings.Add(new ErpVendorToSellerMapping(erpvendor, seller));
                    }
                }
            }

            return mappings.AsEnumerable();
        }

        public void SaveErpVendorToSellerMappings(IEnumerable<ErpVendorToSellerMapping> mappings)
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                // The reset and every save run under this one transaction, so nothing from this
                // call is committed unless the loop finishes.
                var tx = db.BeginTransaction();
                cmd.Transaction = tx;

                // Must run before CommandText is set to the save procedure, because it overwrites
                // CommandText on the shared command.
                Reset_Internal(cmd);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.VendorMapping_Save";

                foreach (var mapping in mappings)
                {
                    var eaparam = cmd.CreateParameter();
                    eaparam.ParameterName = "@eautomateVendorid";
                    // ErpVendor ids come from integer columns as strings. A non-numeric id throws
                    // FormatException here, and the transaction is never committed.
                    eaparam.Value = Int32.Parse(mapping.ErpVendor.Id);

                    var poparam = cmd.CreateParameter();
                    poparam.ParameterName = "@poProcessorVendor";
                    poparam.Value = mapping.Seller.Id;

                    // The command is reused for each mapping, so the previous row's parameters are
                    // removed first.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(eaparam);
                    cmd.Parameters.Add(poparam);

                    cmd.ExecuteNonQuery();
                }

                // An empty mappings sequence still commits, which leaves no mappings at all.
                tx.Commit();
            }
        }

        /// <summary>
        /// Clears all mappings as a standalone call without a transaction.
        /// </summary>
        public void Reset()
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                Reset_Internal(cmd);
            }
        }

        /// <summary>
        /// Shares the caller's command and transaction; the caller sets its own CommandText
        /// afterwards.
        /// </summary>
        void Reset_Internal(IDbCommand command)
        {
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "vendorexport.VendorMapping_Reset";
            command.ExecuteNonQuery();
        }
    }
}
