/*
 * Loads a seller's items from the external database through stored procedures. Each row is mapped
 * to an item that keeps the external database id and number. A single-item lookup returns an empty
 * item instead of null when nothing matches. The explicit interface method exposes that lookup as
 * the core Item type.
 */
using seller.importexport.core;
using seller.importexport.core.interfaces;
using seller.importexport.vendorconnector.eautomate.db;
using System.Collections.Generic;
using System.Data;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    public class EautoItemRepository : EautoRepository, IItemRepository
    {
        public EautoItemRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        public IEnumerable<Item> GetItems(Seller seller)
        {
            // Built as a list of the derived type; IEnumerable covariance lets it be returned as
            // IEnumerable<Item>.
            List<EautoVendorItem> items = new List<EautoVendorItem>();
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Item_Get_All";

                var param = cmd.CreateParameter(); param.ParameterName = "@sellerid"; param.Value = seller.Id;
                cmd.Parameters.Clear(); cmd.Parameters.Add(param);

                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        // Constructor order is vendor id, unit of measure, database id, number.
                        // The number here is filled from item_name.
                        items.Add(new EautoVendorItem(reader.GetString(reader.GetOrdinal("item_id"))
                            , new core.UnitMeasure(reader.GetString(reader.GetOrdinal("item_unit")), reader.GetInt32(reader.GetOrdinal("item_unitquantity")))
                            {
                                Description = reader.GetString(reader.GetOrdinal("item_unitdescription"))
                            }
                            , reader.GetInt32(reader.GetOrdinal("item_dbid"))
                            , reader.GetString(reader.GetOrdinal("item_name"))));
                    }
                }
            }

            return items;
        }

        public EautoVendorItem GetItem(string id, Seller seller)
        {
            EautoVendorItem item = null;
            using (var db = _Connectionfactory.GetConnection())
            using (var cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "vendorexport.Item_Get";

                // The id must be an integer string; otherwise int.Parse throws FormatException.
                var idparam = cmd.CreateParameter(); idparam.ParameterName = "@itemid"; idparam.Value = int.Parse(id);
                var selleridparam = cmd.CreateParameter(); selleridparam.ParameterName = "@sellerid"; selleridparam.Value = seller.Id;
                cmd.Parameters.Clear(); cmd.Parameters.Add(idparam); cmd.Parameters.Add(selleridparam);

                // SingleRow asks for at most one row, and only the first row is read in any case.
                using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        item = new EautoVendorItem(reader.GetString(reader.GetOrdinal("item_id"))
                            , new core.UnitMeasure(reader.GetString(reader.GetOrdinal("item_unit")), reader.GetInt32(reader.GetOrdinal("item_unitquantity")))
                            {
                                Description = reader.GetString(reader.GetOrdinal("item_unitdescription"))
                            }
                            , reader.GetInt32(reader.GetOrdinal("item_dbid"))
                            , reader.GetString(reader.GetOrdinal("item_name")));
                    }
                }
            }

            // A miss yields a default item (database id 0, empty number), so callers never get
            // null.
            return item ?? new EautoVendorItem();
        }
        /// <summary>
        /// Interface callers get the same lookup typed as the core Item; class callers keep the
        /// EautoVendorItem return type.
        /// </summary>
        Item IItemRepository.GetItem(string id, Seller seller)
        {
            return GetItem(id, seller);
        }
    }
}
