/*
 * Writes shipping receipts to the database as one header row per order on each receipt, followed
 * by one item row per item of that order, and returns the summed count of item rows affected. A
 * single connection and command are reused for everything. The command switches between the header
 * and item stored procedures, and its parameter list is cleared and refilled before every
 * execution. The header procedure's scalar result is the new header's id, which links the item
 * rows to it; when no id comes back, that order's items are skipped.
 */
namespace seller.importexport.vendorconnector.eautomate.repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using seller.importexport.core;
    using seller.importexport.core.interfaces;
    using seller.importexport.vendorconnector.eautomate.db;

    public class EautoShippingReceiptRepository : EautoRepository, IShippingReceiptRepository
    {
        public EautoShippingReceiptRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        public Int32 SaveShippingReceipts(IEnumerable<ShippingReceipt> shippingreceipts)
        {
            // A null sequence returns 0 without opening a connection.
            if (shippingreceipts == null)
            {
                return 0;
            }

            Int32 records = 0;

            using (var connection = _Connectionfactory.GetConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();

                // A receipt with two orders of three items each makes two header calls and six
                // item calls.
                foreach (var shippingreceipt in shippingreceipts)
                {
                    foreach (var order in shippingreceipt.Orders)
                    {
                        // These must be set again for each order, because the previous order's
                        // item step left the command pointing at the item procedure.
                        command.CommandText = "vendorexport.ShippingReceipt_Save_Header";
                        command.CommandType = CommandType.StoredProcedure;

                        var vendorparameter = command.CreateParameter();
                        vendorparameter.ParameterName = "@vendor";
                        vendorparameter.Value = shippingreceipt.Seller.Id;
                        var shippingreceiptnumberparameter = command.CreateParameter();
                        shippingreceiptnumberparameter.ParameterName = "@shippingreceiptnumber";
                        shippingreceiptnumberparameter.Value = shippingreceipt.Id;
                        var ponumberparameter = command.CreateParameter();
                        ponumberparameter.ParameterName = "@ponumber";
                        ponumberparameter.Value = order.BuyerReference;
                        var shippingreceiptdateparameter = command.CreateParameter();
                        shippingreceiptdateparameter.ParameterName = "@shippingreceiptdate";
                        shippingreceiptdateparameter.Value = shippingreceipt.Date;

                        // Clear drops the previous item's parameters. The Add order differs from
                        // the creation order, but the parameters are matched by name.
                        command.Parameters.Clear();
                        command.Parameters.Add(vendorparameter);
                        command.Parameters.Add(shippingreceiptnumberparameter);
                        command.Parameters.Add(shippingreceiptdateparameter);
                        command.Parameters.Add(ponumberparameter);

                        // ExecuteScalar gives null when there is no row and DBNull when the first
                        // column is null. Mapping null to DBNull lets one check cover both cases.
                        var id = command.ExecuteScalar() ?? DBNull.Value;

                        if (id != DBNull.Value)
                        {
                            command.CommandText = "vendorexport.ShippingReceipt_Save_Item";
                            command.CommandType = CommandType.StoredProcedure;

                            var idparameter = command.CreateParameter();
                            idparameter.ParameterName = "@shippingreceiptid";
                            // The unboxing cast only succeeds if the scalar is a boxed Int32; any
                            // other numeric type, such as decimal, throws InvalidCastException.
                            // The same parameter object is re-added for every item of the order.
                            idparameter.Value = (Int32)id;

                            foreach (var item in order.Items)
                            {
                                var itemnumberparameter = command.CreateParameter();
                                itemnumberparameter.ParameterName = "@itemnumber";
                                itemnumberparameter.Value = item.Id;
                                var quantityparameter = command.CreateParameter();
                                quantityparameter.ParameterName = "@quantity";
                                quantityparameter.Value = item.Quantity;

                                command.Parameters.Clear();
                                command.Parameters.Add(idparameter);
                                command.Parameters.Add(itemnumberparameter);
                                command.Parameters.Add(quantityparameter);

                                // ExecuteNonQuery returns -1 when row counts are not reported, and
                                // Math.Max turns that into 0. For example, results of 1, -1 and 1
                                // add up to 2.
                                records += Math.Max(0, command.ExecuteNonQuery());
                            }
                        }
                    }
                }
            }

            // Only item rows are counted; header saves add nothing to the total.
            return records;
        }
    }
}
