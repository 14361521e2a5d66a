/*
 * Adds named parameters to the wrapped command through the command's own CreateParameter, so each
 * parameter is of the provider's type.
 */
using System;
using System.Data.Common;

namespace DG.DB.SqlClient
{
    /// <summary>The parameters of a DG.DB.SqlClient.SqlCommand.</summary>
    public class SqlParameterCollection
    {
        private readonly DbCommand m_oCommand;

        internal SqlParameterCollection(DbCommand oCommand) { m_oCommand = oCommand; }

        public DbParameter AddWithValue(string sName, object oValue)
        {
            DbParameter p = m_oCommand.CreateParameter();
            p.ParameterName = sName;
            // A null value goes in as DBNull, which the provider sends as SQL NULL.
            p.Value = oValue ?? DBNull.Value;
            m_oCommand.Parameters.Add(p);
            return p;
        }
    }
}
