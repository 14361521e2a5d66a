/*
 * Collects a procedure name and typed parameters in memory. Connection turns them into a provider
 * DbCommand when it runs the call, and output values are copied back afterwards so they can be
 * read by name. Parameters are kept under an "@" name compared without regard to case, and a
 * repeated name replaces the earlier one. The call order is: set the procedure, add parameters,
 * execute through Connection, then read outputs with ParameterString or ParameterInt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace DG.DB
{
    /// <summary>A stored procedure call with its parameters (input and output).</summary>
    public class Command
    {
        /// <summary>
        /// The numbers match System.Data.ParameterDirection, into which CreateCommand casts them.
        /// The extra names share those numbers and must keep them.
        /// </summary>
        public enum ParameterDirection
        {
            Input = 1, pdInput = 1, In = 1,
            Output = 2, pdOutput = 2, Out = 2,
            InputOutput = 3, pdInputOutput = 3, InOut = 3,
            ReturnValue = 6, pdReturnValue = 6
        }

        internal class Param
        {
            public string Name;
            public object Value;
            public DbType Type;
            public int Size;
            public ParameterDirection Direction;
        }

        private string _procedure;
        private readonly List<Param> _params = new List<Param>();

        public Command() { }
        public Command(string sProcedure) { SetProcedure(sProcedure); }


        public void SetProcedure(string sProcedure) { _procedure = sProcedure; _params.Clear(); }
        /// <summary>
        /// The parameter count is not used.
        /// </summary>
        public void SetProcedure(string sProcedure, int iParamCount) { SetProcedure(sProcedure); }
        /// <summary>The mode is kept for the call; the database runs it at the session's isolation level.</summary>
        public void SetProcedure(string sProcedure, TransactionMode mode) { SetProcedure(sProcedure); Mode = mode; }
        public TransactionMode Mode { get; set; }
        public void ClearParameters() { _params.Clear(); }

        #region Parameters
        private static string Key(string sName) { return "@" + (sName ?? "").TrimStart('@'); }

        private void Add(string sName, object oValue, DbType type, int iSize, ParameterDirection dir)
        {
            string k = Key(sName);
            // Removing any earlier parameter of that name first keeps names unique. The new one
            // goes to the end of the list, and a null value is sent as DBNull.
            _params.RemoveAll(p => string.Equals(p.Name, k, StringComparison.OrdinalIgnoreCase));
            _params.Add(new Param { Name = k, Value = oValue ?? DBNull.Value, Type = type, Size = iSize, Direction = dir });
        }

        public void AddString(string sName, string sValue) { Add(sName, sValue ?? "", DbType.String, 0, ParameterDirection.Input); }
        public void AddString(string sName, string sValue, int iSize) { Add(sName, SQLString.Truncate(sValue, iSize), DbType.String, iSize, ParameterDirection.Input); }
        public void AddString(string sName, string sValue, int iSize, ParameterDirection dir) { Add(sName, SQLString.Truncate(sValue, iSize), DbType.String, iSize, dir); }
        /// <summary>
        /// Without a size, an output string gets 8000, so the provider has room for the value it
        /// returns.
        /// </summary>
        public void AddString(string sName, string sValue, ParameterDirection dir) { Add(sName, sValue ?? "", DbType.String, 8000, dir); }
        public void AddString(string sName, string sValue, StringParamLengths len)
        {
            // With Exact_Nullable a null or empty string is sent as NULL; in the other modes null
            // goes out as an empty string.
            bool bNull = len == StringParamLengths.Exact_Nullable && string.IsNullOrEmpty(sValue);
            Add(sName, bNull ? (object)DBNull.Value : (sValue ?? ""), DbType.String, 0, ParameterDirection.Input);
        }
        public void AddInt(string sName, int iValue) { Add(sName, iValue, DbType.Int32, 0, ParameterDirection.Input); }
        public void AddInt(string sName, int iValue, ParameterDirection dir) { Add(sName, iValue, DbType.Int32, 0, dir); }
        /// <summary>An ID: Basic.IDNull (0) is sent as NULL.</summary>
        public void AddID(string sName, int iValue) { Add(sName, iValue == Utils.Basic.IDNull ? (object)DBNull.Value : iValue, DbType.Int32, 0, ParameterDirection.Input); }
        /// <summary>
        /// IDNull becomes NULL only for Input; output and in-out IDs are sent as the number.
        /// </summary>
        public void AddID(string sName, int iValue, ParameterDirection dir) { Add(sName, iValue == Utils.Basic.IDNull && dir == ParameterDirection.Input ? (object)DBNull.Value : iValue, DbType.Int32, 0, dir); }
        public void AddBool(string sName, bool bValue) { Add(sName, bValue, DbType.Boolean, 0, ParameterDirection.Input); }
        public void AddBool(string sName, bool bValue, ParameterDirection dir) { Add(sName, bValue, DbType.Boolean, 0, dir); }
        public void AddDouble(string sName, double dValue) { Add(sName, dValue, DbType.Double, 0, ParameterDirection.Input); }
        public void AddDouble(string sName, double dValue, ParameterDirection dir) { Add(sName, dValue, DbType.Double, 0, dir); }
        public void AddCurrency(string sName, currency cValue) { Add(sName, (decimal)cValue, DbType.Decimal, 0, ParameterDirection.Input); }
        public void AddCurrency(string sName, decimal dValue) { Add(sName, dValue, DbType.Decimal, 0, ParameterDirection.Input); }
        public void AddCurrency(string sName, currency cValue, ParameterDirection dir) { Add(sName, (decimal)cValue, DbType.Decimal, 0, dir); }
        /// <summary>
        /// AddDate drops the time part and AddDateTime keeps it. A date that IsDateNull accepts
        /// goes out as NULL.
        /// </summary>
        public void AddDate(string sName, DateTime dtValue) { Add(sName, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue.Date, DbType.DateTime, 0, ParameterDirection.Input); }
        public void AddDateTime(string sName, DateTime dtValue) { Add(sName, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue, DbType.DateTime, 0, ParameterDirection.Input); }
        public void AddDateTime(string sName, DateTime dtValue, ParameterDirection dir) { Add(sName, Utils.Basic.IsDateNull(dtValue) ? (object)DBNull.Value : dtValue, DbType.DateTime, 0, dir); }

        private Param Find(string sName)
        {
            string k = Key(sName);
            Param p = _params.Find(x => string.Equals(x.Name, k, StringComparison.OrdinalIgnoreCase));
            if (p == null) throw new ArgumentException("Command: no parameter '" + sName + "'");
            return p;
        }

        /// <summary>
        /// Values come from the stored list, so outputs are there only after Connection has called
        /// ReadOutputs. Before that, these give back the values that were sent.
        /// </summary>
        public string ParameterString(string sName) { return Results.ToStr(Find(sName).Value); }
        public string NZParameterString(string sName) { return Results.ToStr(Find(sName).Value); }
        public int ParameterInt(string sName) { return Results.ToInt(Find(sName).Value); }
        #endregion

        #region Execution
        internal DbCommand CreateCommand(Connection c)
        {
            DbCommand cmd = c.NewCommand(_procedure);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (Param p in _params)
            {
                DbParameter dp = cmd.CreateParameter();
                dp.ParameterName = p.Name;
                dp.DbType = p.Type;
                // A size of 0 leaves the size to the provider.
                if (p.Size > 0) dp.Size = p.Size;
                dp.Direction = (System.Data.ParameterDirection)(int)p.Direction;
                dp.Value = p.Value;
                cmd.Parameters.Add(dp);
            }
            return cmd;
        }

        /// <summary>
        /// Called by Connection after execution; copies the value of every non-input parameter back
        /// into its Param.
        /// </summary>
        internal void ReadOutputs(DbCommand cmd)
        {
            foreach (DbParameter dp in cmd.Parameters)
            {
                if (dp.Direction == System.Data.ParameterDirection.Input) continue;
                // The reported name is tried as stored and with "@" added, so a name given back
                // without its prefix still finds its Param. Names that match nothing are ignored.
                Param p = _params.Find(x => string.Equals(x.Name, dp.ParameterName, StringComparison.OrdinalIgnoreCase)
                                         || string.Equals(x.Name, "@" + dp.ParameterName, StringComparison.OrdinalIgnoreCase));
                if (p != null) p.Value = dp.Value;
            }
        }
        #endregion
    }
}
