using System;
using System.Data;
using System.Data.Common;

namespace DG.DB.SqlClient
{
    /// <summary>
    /// The SqlClient-shaped classes (SqlConnection, SqlCommand, SqlDataAdapter) that modules which
    /// open their own connection from a host connection string use. They run on the ADO.NET
    /// provider named in the settings (DBProvider), as the rest of DG.DB does.
    /// </summary>
    public class SqlConnection : IDisposable
    {
        internal readonly DbConnection Inner;

        public SqlConnection(string sConnectionString)
        {
            Inner = Connection.Factory.CreateConnection();
            Inner.ConnectionString = sConnectionString;
        }

        public ConnectionState State { get { return Inner.State; } }
        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public SqlTransaction BeginTransaction() { return new SqlTransaction(Inner.BeginTransaction()); }
        public void Dispose() { Inner.Dispose(); }
    }
}
