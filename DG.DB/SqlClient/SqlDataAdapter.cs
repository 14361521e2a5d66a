/*
 * Fills DataSets and DataTables through a private subclass of the abstract DbDataAdapter. The
 * select command is a wrapper SqlCommand, and its inner provider command is handed to that
 * adapter.
 */
using System;
using System.Data;
using System.Data.Common;

namespace DG.DB.SqlClient
{
    /// <summary>Fills DataSets from a DG.DB.SqlClient.SqlCommand (opening the connection when closed).</summary>
    public class SqlDataAdapter : IDisposable
    {
        private class Filler : DbDataAdapter { }

        private readonly Filler m_oAdapter = new Filler();

        public SqlDataAdapter(string sSQL, SqlConnection oConnection)
        {
            SelectCommand = new SqlCommand(sSQL, oConnection);
            m_oAdapter.SelectCommand = SelectCommand.Inner;
        }

        public SqlCommand SelectCommand { get; private set; }
        /// <summary>
        /// Returns the number of rows added or refreshed, as DbDataAdapter does.
        /// </summary>
        public int Fill(DataSet ds) { return m_oAdapter.Fill(ds); }
        public int Fill(DataSet ds, string sTable) { return m_oAdapter.Fill(ds, sTable); }
        public int Fill(DataTable dt) { return m_oAdapter.Fill(dt); }
        public void Dispose() { m_oAdapter.Dispose(); }
    }
}
