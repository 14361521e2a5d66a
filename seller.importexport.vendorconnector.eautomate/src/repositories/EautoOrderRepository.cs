/*
 * Reads a purchase order and its lines from the external database, and writes confirmation and
 * communication state back to it. Each call uses its own connection and stored procedure. The
 * order procedure returns one row per order line, with the header columns repeated on every row.
 * The first row builds the order header and its billing, buyer, consumer and ship-to parts, and
 * every row, the first included, adds one line item. The id strings passed in must parse as
 * integers.
 */
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate.db;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    public class EautoOrderRepository : EautoRepository, IOrderRepository
    {
        public EautoOrderRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        public EautoOrder GetOrder(string id)
        {
            EautoOrder order = null;
            // Marks whether the header has been read yet. The header columns repeat on each line
            // row, so they are read only once.
            bool first = true;

            // Collects every line across all rows; the list is assigned to the order only after
            // all rows are read.
            List<Item> items = new List<Item>();

            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
            
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Order_Get";

                // int.Parse throws FormatException for a non-numeric id before the procedure runs.
                var idparam = cmd.CreateParameter(); idparam.ParameterName = "@orderid"; idparam.Value = int.Parse(id);
                cmd.Parameters.Clear(); cmd.Parameters.Add(idparam);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (first == true)
                        {
                            // POID becomes the database id and PONumber the order number. The
                            // constructor also copies the number into Reference.BuyerReference.
                            order = new EautoOrder(reader.GetInt32(reader.GetOrdinal("POID")), reader.GetString(reader.GetOrdinal("PONumber")));
                            
                            order.Reference.DocumentReference = reader.GetString(reader.GetOrdinal("BuyerSONumber"));
                            order.Reference.BuyerReference = reader.GetString(reader.GetOrdinal("PONumber"));

                            // BillTo and ShipTo are plain contacts, while Buyer and Consumer also
                            // get their own Reference, email, tax number and remarks.
                            order.BillTo = new Contact();
                            order.BillTo.Name = reader.GetString(reader.GetOrdinal("BillToName"));
                            order.BillTo.Address = new Address();
                            order.BillTo.Address.Street = reader.GetString(reader.GetOrdinal("BillToAddress"));
                            order.BillTo.Address.City = reader.GetString(reader.GetOrdinal("BillToCity"));
                            order.BillTo.Address.State = reader.GetString(reader.GetOrdinal("BillToState"));
                            order.BillTo.Address.Zip = reader.GetString(reader.GetOrdinal("BillToZip"));
                            order.BillTo.Address.Country = reader.GetString(reader.GetOrdinal("BillToCountry"));
                            order.BillTo.Phone = reader.GetString(reader.GetOrdinal("BillToPhone"));
                            
                            order.Buyer = new Buyer();
                            order.Buyer.Reference = new Reference();
                            order.Buyer.Reference.SellerReference = reader.GetString(reader.GetOrdinal("BuyerSellerReference"));
                            order.Buyer.Name = reader.GetString(reader.GetOrdinal("BuyerName"));
                            order.Buyer.Address = new Address();
                            order.Buyer.Address.Street = reader.GetString(reader.GetOrdinal("BuyerAddress"));
                            order.Buyer.Address.City = reader.GetString(reader.GetOrdinal("BuyerCity"));
                            order.Buyer.Address.State = reader.GetString(reader.GetOrdinal("BuyerState"));
                            order.Buyer.Address.Zip = reader.GetString(reader.GetOrdinal("BuyerZip"));
                            order.Buyer.Address.Country = reader.GetString(reader.GetOrdinal("BuyerCountry"));
                            order.Buyer.Email = reader.GetString(reader.GetOrdinal("BuyerEmail"));
                            order.Buyer.Phone = reader.GetString(reader.GetOrdinal("BuyerPhone"));
                            order.Buyer.TaxNumber = reader.GetString(reader.GetOrdinal("BuyerTaxNumber"));
                            order.Buyer.Remarks = reader.GetString(reader.GetOrdinal("BuyerRemarks"));

                            order.Consumer = new Consumer();
                            order.Consumer.Reference = new Reference();
                            order.Consumer.Reference.BuyerReference = reader.GetString(reader.GetOrdinal("ConsumerBuyerReference"));
                            order.Consumer.Name = reader.GetString(reader.GetOrdinal("ConsumerName"));
                            order.Consumer.Address = new Address();
                            order.Consumer.Address.Street = reader.GetString(reader.GetOrdinal("ConsumerAddress"));
                            order.Consumer.Address.City = reader.GetString(reader.GetOrdinal("ConsumerCity"));
                            order.Consumer.Address.State = reader.GetString(reader.GetOrdinal("ConsumerState"));
                            order.Consumer.Address.Zip = reader.GetString(reader.GetOrdinal("ConsumerZip"));
                            order.Consumer.Address.Country = reader.GetString(reader.GetOrdinal("ConsumerCountry"));
                            order.Consumer.Email = reader.GetString(reader.GetOrdinal("ConsumerEmail"));
                            order.Consumer.Phone = reader.GetString(reader.GetOrdinal("ConsumerPhone"));
                            order.Consumer.TaxNumber = reader.GetString(reader.GetOrdinal("ConsumerTaxNumber"));
                            order.Consumer.Remarks = reader.GetString(reader.GetOrdinal("ConsumerRemarks"));

                            order.Date = reader.GetDateTime(reader.GetOrdinal("Date"));
                            order.ExpectedDate = reader.GetDateTime(reader.GetOrdinal("ExpectedDate"));
                            order.OptionAllowBackorder = reader.GetBoolean(reader.GetOrdinal("AllowBackorder"));
                            order.OptionAllowCostChanges = reader.GetBoolean(reader.GetOrdinal("AllowCostChanges"));
                            order.OptionAllowPartialShipments = reader.GetBoolean(reader.GetOrdinal("AllowPartialShipments"));
                            order.OptionAllowSubstitutions = reader.GetBoolean(reader.GetOrdinal("AllowSubstitutions"));
                            order.OptionDropShip = reader.GetBoolean(reader.GetOrdinal("Dropship"));
                            order.ShipTo = new Contact();
                            order.ShipTo.Name = reader.GetString(reader.GetOrdinal("ShipToName"));
                            order.ShipTo.Address = new Address();
                            order.ShipTo.Address.Attention = reader.GetString(reader.GetOrdinal("ShipToATTN"));
                            order.ShipTo.Address.Street = reader.GetString(reader.GetOrdinal("ShipToAddress"));
                            order.ShipTo.Address.AlternateLocation = reader.GetString(reader.GetOrdinal("ShipToAlternate"));
                            order.ShipTo.Address.City = reader.GetString(reader.GetOrdinal("ShipToCity"));
                            order.ShipTo.Address.State = reader.GetString(reader.GetOrdinal("ShipToState"));
                            order.ShipTo.Address.Zip = reader.GetString(reader.GetOrdinal("ShipToZip"));
                            order.ShipTo.Address.Country = reader.GetString(reader.GetOrdinal("ShipToCountry"));
                            order.ShipTo.Phone = reader.GetString(reader.GetOrdinal("ShipToPhone"));
                            // CountEmbedded comes from the ItemCount column, independent of the
                            // number of line rows collected below.
                            order.CountEmbedded = reader.GetInt32(reader.GetOrdinal("ItemCount"));
                            order.Remarks = reader.GetString(reader.GetOrdinal("OrderRemarks"));
                            
                            // Only the ShipVia code is set on the carrier; the second argument is
                            // left empty.
                            order.Carrier = new ShippingCarrier(reader.GetString(reader.GetOrdinal("ShipVia")), "");

                            first = false;
                        }

                        // The UOM columns go through the indexer with "as string" because a
                        // database null comes back as DBNull. The cast turns DBNull into null, and
                        // ?? turns that into an empty string. The quantity decimal is converted
                        // with Convert.ToInt32, which rounds halves to even: 2.5 becomes 2 and 3.5
                        // becomes 4.
                        UnitMeasure measure = new UnitMeasure(reader["OrderItemUOMTextID"] as string ?? "", Convert.ToInt32(reader.GetDecimal(reader.GetOrdinal("OrderItemUOMQuantity"))))
                        {
                            Description = reader["OrderItemUOMDescription"] as string ?? ""
                        };

                        // Line items are plain core Items with an empty vendor id. Each line's
                        // references, description and numbers are set after construction.
                        Item orderitem = new Item("", measure);
                        orderitem.Reference = new Reference();
                        orderitem.Reference.BuyerReference = reader.GetString(reader.GetOrdinal("OrderItemBuyerReference"));
                        orderitem.Reference.SellerReference = reader.GetString(reader.GetOrdinal("OrderItemSellerReference"));
                        orderitem.Description = reader.GetString(reader.GetOrdinal("OrderItemDescription"));
                        orderitem.LineNumber = reader.GetInt32(reader.GetOrdinal("OrderItemLineId"));
                        orderitem.Make = reader.GetString(reader.GetOrdinal("OrderItemMake"));
                        orderitem.Model = reader.GetString(reader.GetOrdinal("OrderItemModel"));
                        orderitem.Quantity = reader.GetDecimal(reader.GetOrdinal("OrderItemQuantity"));
                        orderitem.Remarks = reader.GetString(reader.GetOrdinal("OrderItemRemarks"));
                        // Cost is always recorded in the default currency.
                        orderitem.UnitCost = new money(reader.GetDecimal(reader.GetOrdinal("OrderItemCost")), currency.Default);
                        
                        items.Add(orderitem);
                    }
                    // With no rows, order stays null and the collected items are discarded.
                    if (order != null)
                    {
                        order.Items = items.ToArray();
                    }
                }
            }

            // A missing order yields a default EautoOrder (database id 0, empty number) rather
            // than null.
            return order ?? new EautoOrder();
        }
        /// <summary>
        /// Interface callers get the same lookup typed as the core Order.
        /// </summary>
        Order IOrderRepository.GetOrder(string id)
        {
            return GetOrder(id);
        }

        /// <summary>
        /// Records the confirmation number for the order through dbo.WS_POUpdateSent; the id must
        /// parse as an integer.
        /// </summary>
        public void ConfirmOrder(string id, string confirmationNumber)
        {
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.WS_POUpdateSent";

                var id_p = cmd.CreateParameter(); id_p.ParameterName = "@POID"; id_p.Value = int.Parse(id);
                var conf_p = cmd.CreateParameter(); conf_p.ParameterName = "@ConfirmationNr"; conf_p.Value = confirmationNumber;
                cmd.Parameters.Clear(); cmd.Parameters.Add(id_p); cmd.Parameters.Add(conf_p);

                // The procedure runs through ExecuteReader, and its result is never read.
                cmd.ExecuteReader();
            }
        }

        /// <summary>
        /// Stores the communication state for an order. The enum value is passed directly as the
        /// parameter value, so how it maps to the database type is left to the provider.
        /// </summary>
        public void SetPOState(string id, PSNCommunicationState state)
        {
            using(var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Order_Set_State";

                var id_param = cmd.CreateParameter(); id_param.ParameterName = "@orderid"; id_param.Value = int.Parse(id);
                var state_param = cmd.CreateParameter(); state_param.ParameterName = "@state"; state_param.Value = state;
                cmd.Parameters.Clear(); cmd.Parameters.Add(id_param); cmd.Parameters.Add(state_param);

                // As in ConfirmOrder, the procedure runs through ExecuteReader and its result is
                // left unread.
                cmd.ExecuteReader();
            }
        }
    }
}
