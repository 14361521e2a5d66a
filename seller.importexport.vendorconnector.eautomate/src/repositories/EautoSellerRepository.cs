/*
 * Looks up a seller through one of two stored procedures, keyed either by vendor id or by purchase
 * order id, and builds a Seller from the first row's seller_id column. Both methods open their own
 * connection from the factory inherited from EautoRepository and pass the string id parsed as an
 * int. When no row comes back they return Seller.Empty, so callers never receive null from them.
 */
namespace seller.importexport.vendorconnector.eautomate.repositories
{
    using System;
    using System.Data;
    using seller.importexport.core;
    using seller.importexport.core.interfaces;
    using seller.importexport.vendorconnector.eautomate.db;

    public class EautoSellerRepository : EautoRepository, ISellerRepository
    {
        public EautoSellerRepository(IDbConnectionFactory connectionfactory) : base(connectionfactory)
        {
        }

        /// <summary>
        /// The id must parse as an Int32. int.Parse runs after the connection is opened, so text
        /// such as "abc" or an out-of-range value throws there, and the using blocks still dispose
        /// the command and the connection.
        /// </summary>
        public Seller GetSeller(String id)
        {
            Seller seller = null;

            using (var connection = _Connectionfactory.GetConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();

                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "vendorexport.Seller_Get_ByVendorid";

                var parameter = command.CreateParameter();
                parameter.ParameterName = "@vendorid";
                parameter.Value = int.Parse(id);
                command.Parameters.Clear();
                command.Parameters.Add(parameter);

                // SingleRow means only the first row is read, so any further rows the procedure
                // returns are ignored.
                using (var reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        seller = new Seller(reader.GetString(reader.GetOrdinal("seller_id")));
                    }
                }
            }

            // seller is still null only when the reader had no row.
            return seller ?? Seller.Empty;
        }

        public Seller GetSellerForOrder(String id)
        {
            Seller seller = null;

            using (var connection = _Connectionfactory.GetConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();

                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "vendorexport.Seller_Get_ByPoid";

                var parameter = command.CreateParameter();
                parameter.ParameterName = "@poid";
                parameter.Value = int.Parse(id);
                command.Parameters.Clear();
                command.Parameters.Add(parameter);

                using (var reader = command.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (reader.Read())
                    {
                        seller = new Seller(reader.GetString(reader.GetOrdinal("seller_id")));
                    }
                }
            }

            return seller ?? Seller.Empty;
        }
    }
}
