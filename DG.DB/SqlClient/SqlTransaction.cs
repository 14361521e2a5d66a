using System;
using System.Data.Common;

namespace DG.DB.SqlClient
{
    /// <summary>A transaction on a DG.DB.SqlClient.SqlConnection; disposing it uncommitted rolls it back.</summary>
    public class SqlTransaction : IDisposable
    {
        internal readonly DbTransaction Inner;

        internal SqlTransaction(DbTransaction oTransaction) { Inner = oTransaction; }

        public void Commit() { Inner.Commit(); }
        public void Rollback() { Inner.Rollback(); }
        public void Dispose() { Inner.Dispose(); }
    }
}
