/*
 * Reads and replaces the mapping between the ERP's ship methods and vendor ship methods through
 * stored procedures. Each public method opens its own connection from the factory. The read
 * methods turn each result row into domain objects. The save method clears all existing mappings
 * and writes the new set inside one transaction, and it shares Reset_Internal with the standalone
 * Reset.
 */
using seller.importexport.vendorconnector.eautomate.db;
using seller.importexport.vendorconnector.interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    public class EautoErpShipMethodRepository : EautoRepository, IErpShipMethodRepository
    {
        public EautoErpShipMethodRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        public IEnumerable<ErpShipMethod> GetErpShipMethods()
        {
            List<ErpShipMethod> shipmethods = new List<ErpShipMethod>();

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.ErpShipmethod_Get";

                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        // The integer id column becomes a string here. The save path parses it
                        // back with Int32.Parse, so ids must stay numeric.
                        var shipmethod = new ErpShipMethod(reader.GetInt32(reader.GetOrdinal("shipmethod_id")).ToString()
                            , reader.GetString(reader.GetOrdinal("shipmethod_name"))
                            , reader.GetString(reader.GetOrdinal("shipmethod_description")));

                        shipmethods.Add(shipmethod);
                    }
                }
            }

            return shipmethods.AsEnumerable();
        }

        public IEnumerable<ErpShipMethodToVendorShipMethodMapping> GetErpShipMethodToVendorShipMethodMappings()
        {
            List<ErpShipMethodToVendorShipMethodMapping> mappings = new List<ErpShipMethodToVendorShipMethodMapping>();

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.ShipmethodMapping_Get";

                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        // Each mapping row carries both the ERP ship method columns and the vendor
                        // ship method columns, so one row yields one pair.
                        var erpshipmethod = new ErpShipMethod(reader.GetInt32(reader.GetOrdinal("shipmethod_id")).ToString()
                            , reader.GetString(reader.GetOrdinal("shipmethod_name"))
                            , reader.GetString(reader.GetOrdinal("shipmethod_description")));

                        var vendorshipmethod = new VendorShipMethod(reader.GetString(reader.GetOrdinal("vendorshipmethod_vendor"))
                            , reader.GetString(reader.GetOrdinal("vendorshipmethod_carrier"))
                            , reader.GetString(reader.GetOrdinal("vendorshipmethod_shipvia")));

                        mappings.Add(new ErpShipMethodToVendorShipMethodMapping(erpshipmethod, vendorshipmethod));
                    }
                }
            }

            return mappings.AsEnumerable();
        }

        public void SaveErpShipMethodToVendorShipMethodMappings(IEnumerable<ErpShipMethodToVendorShipMethodMapping> mappings)
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                // The reset and every save run under this transaction, so nothing from this call
                // is committed if anything throws before Commit.
                var tx = db.BeginTransaction();
                cmd.Transaction = tx;

                // Runs the reset on the same command so it joins the transaction. The reset
                // overwrites CommandText, which is why the save procedure is set afterwards.
                Reset_Internal(cmd);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.ShipmethodMapping_Save";

                foreach (var mapping in mappings)
                {
                    // Fresh parameter objects are built for each mapping, and the collection is
                    // cleared before adding them, because the one command is reused for every row.
                    var eainteger = cmd.CreateParameter();
                    eainteger.ParameterName = "@eautomateShipMethodID";
                    // Throws FormatException if the id is not an integer string.
                    eainteger.Value = Int32.Parse(mapping.ErpShipMethod.Id);

                    var vendor = cmd.CreateParameter();
                    vendor.ParameterName = "@poProcessorVendor";
                    vendor.Value = mapping.VendorShipMethod.Vendor;
                    var carrier = cmd.CreateParameter();
                    carrier.ParameterName = "@poProcessorCarrier";
                    carrier.Value = mapping.VendorShipMethod.Carrier;
                    var shipvia = cmd.CreateParameter();
                    shipvia.ParameterName = "@poProcessorShipVia";
                    shipvia.Value = mapping.VendorShipMethod.ShipVia;

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(eainteger);
                    cmd.Parameters.Add(vendor);
                    cmd.Parameters.Add(carrier);
                    cmd.Parameters.Add(shipvia);

                    cmd.ExecuteNonQuery();
                }

                // Reached only when every save succeeded. An empty mappings sequence still
                // commits, which leaves the table reset and empty.
                tx.Commit();
            }
        }

        /// <summary>
        /// Clears all mappings with a single procedure call and no transaction.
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
        /// Takes the caller's command so it can run inside an existing transaction. It leaves
        /// CommandType and CommandText set to the reset procedure.
        /// </summary>
        void Reset_Internal(IDbCommand command)
        {
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "vendorexport.ShipmethodMapping_Reset";
            command.ExecuteNonQuery();
        }
    }
}
