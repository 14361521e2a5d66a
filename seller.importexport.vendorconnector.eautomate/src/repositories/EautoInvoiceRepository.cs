using System;
using System.Collections.Generic;
using System.Data;
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate.db;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    /// <summary>
    /// Stages the sellers' invoices (header, tax details, lines) for the import screen to turn into AP
    /// vouchers. An invoice already staged for the seller is skipped.
    /// </summary>
    public class EautoInvoiceRepository : EautoRepository, IInvoiceRepository
    {
        public EautoInvoiceRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        /// <summary>Returns the number of invoice lines staged.</summary>
        public int SaveInvoices(IEnumerable<Invoice> invoices)
        {
            if (invoices == null)
            {
                return 0;
            }

            int records = 0;

            using (var connection = _Connectionfactory.GetConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandType = CommandType.StoredProcedure;

                foreach (var invoice in invoices)
                {
                    command.CommandText = "vendorexport.Invoice_Save_Header";
                    SetParameters(command, "@seller", invoice.Seller.Id, "@invoicenumber", invoice.Id, "@invoicedate", invoice.Date);

                    var id = command.ExecuteScalar() ?? DBNull.Value;
                    if (id == DBNull.Value)
                    {
                        continue;
                    }

                    foreach (var tax in invoice.Tax)
                    {
                        command.CommandText = "vendorexport.Invoice_Save_Tax";
                        SetParameters(command, "@invoiceid", id, "@taxcode", tax.Code, "@amount", tax.Amount.Amount);
                        command.ExecuteNonQuery();
                    }

                    foreach (var order in invoice.Orders)
                    {
                        foreach (var item in order.Items)
                        {
                            command.CommandText = "vendorexport.Invoice_Save_Item";
                            SetParameters(command, "@invoiceid", id, "@ponumber", order.BuyerReference, "@linenumber", item.LineNumber,
                                "@itemnumber", item.Id, "@description", item.Description, "@quantity", item.Quantity,
                                "@unitcost", item.UnitCost.Amount, "@freight", item.Freight.Amount, "@taxcode", item.Tax.Code);
                            records += Math.Max(0, command.ExecuteNonQuery());
                        }
                    }
                }
            }

            return records;
        }

        private static void SetParameters(IDbCommand command, params object[] namesAndValues)
        {
            command.Parameters.Clear();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = (string)namesAndValues[i];
                parameter.Value = namesAndValues[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
        }
    }
}
