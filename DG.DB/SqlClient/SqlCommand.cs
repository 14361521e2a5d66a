/*
 * Wraps a provider DbCommand made by the wrapped connection and keeps the wrapper's transaction
 * and the inner command's transaction in step. Parameters added through Parameters go straight
 * onto the inner command, and execution and disposal pass through to it.
 */
using System;
using System.Data.Common;

namespace DG.DB.SqlClient
{
    /// <summary>A command on a DG.DB.SqlClient.SqlConnection.</summary>
    public class SqlCommand : IDisposable
    {
        internal readonly DbCommand Inner;

        public SqlCommand(string sSQL, SqlConnection oConnection)
        {
            Inner = oConnection.Inner.CreateCommand();
            Inner.CommandText = sSQL;
            Parameters = new SqlParameterCollection(Inner);
        }

        public SqlCommand(string sSQL, SqlConnection oConnection, SqlTransaction oTransaction) : this(sSQL, oConnection)
        {
            Transaction = oTransaction;
        }

        private SqlTransaction m_oTransaction;
        public SqlTransaction Transaction
        {
            get { return m_oTransaction; }
            // Setting null also clears the inner command's transaction, so the command then runs
            // outside any transaction.
            set { m_oTransaction = value; Inner.Transaction = value == null ? null : value.Inner; }
        }

        public SqlParameterCollection Parameters { get; private set; }
        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }
        public object ExecuteScalar() { return Inner.ExecuteScalar(); }
        public void Dispose() { Inner.Dispose(); }
    }
}
