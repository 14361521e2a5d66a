// MariaDbAdapter: stands in for SQL Server's ADO.NET provider (System.Data.SqlClient) on machines where SQL Server
// does not run. It wraps MySqlConnector, takes SQL Server style connection strings and rewrites the T-SQL forms
// MariaDB lacks (SqlRewriter) before a command is sent.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace MariaDbAdapter
{
    /// <summary>
    /// Wraps MySqlConnector's connection, transaction and command in the ADO.NET base classes. A
    /// connection maps its SQL Server style string as soon as that string is set. A command keeps
    /// its T-SQL text as given and rewrites it only when it is executed.
    /// </summary>
    public sealed class MariaDbAdapterFactory : DbProviderFactory
    {
        public static readonly MariaDbAdapterFactory Instance = new MariaDbAdapterFactory();

        public override DbConnection CreateConnection() { return new MariaDbConnection(); }
        public override DbCommand CreateCommand() { return new MariaDbCommand(new MySqlCommand(), null); }
        public override DbParameter CreateParameter() { return new MySqlParameter(); }
        /// <summary>
        /// This stub returns a plain DbConnectionStringBuilder, unlike SqlClient's factory, which
        /// returns a SqlConnectionStringBuilder with its own keys and checks.
        /// </summary>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
        public override DbDataAdapter CreateDataAdapter() { return new MariaDbDataAdapter(); }

        /// <summary>
        /// Maps a SQL Server connection string (Data Source=host[,port]; Initial Catalog; User ID; Password;
        /// Integrated Security; Application Name) to MySqlConnector's.
        /// </summary>
        public static string MapConnectionString(string sConnectionString)
        {
            var src = new DbConnectionStringBuilder { ConnectionString = sConnectionString ?? "" };
            var dst = new MySqlConnectionStringBuilder();
            foreach (string key in src.Keys)
            {
                string v = Convert.ToString(src[key]);
                switch (key.ToLowerInvariant().Replace(" ", ""))
                {
                    case "datasource": case "server": case "address": case "addr": case "networkaddress":
                    {
                        string host = v; int comma = v.LastIndexOf(',');
                        if (comma >= 0) { host = v.Substring(0, comma).Trim(); dst.Port = uint.Parse(v.Substring(comma + 1).Trim()); }
                        if (host.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) host = host.Substring(4);
                        if (host == "(local)" || host == "." || host.Length == 0) host = "127.0.0.1";
                        dst.Server = host; break;
                    }
                    case "port": dst.Port = uint.Parse(v); break;
                    case "initialcatalog": case "database": dst.Database = v; break;
                    case "userid": case "uid": case "user": case "username": dst.UserID = v; break;
                    case "password": case "pwd": dst.Password = v; break;
                    case "applicationname": case "app": dst.ApplicationName = v; break;
                    case "connecttimeout": case "connectiontimeout": case "timeout": dst.ConnectionTimeout = uint.Parse(v); break;
                    default: break;   // Integrated Security, Persist Security Info, MARS, Pooling...: no MariaDB meaning
                }
            }
            dst.AllowUserVariables = true;
            dst.IgnoreCommandTransaction = true;
            dst.ConvertZeroDateTime = true;
            dst.AllowZeroDateTime = false;
            dst.SslMode = MySqlSslMode.None;
            dst.CharacterSet = "utf8mb4";
            return dst.ConnectionString;
        }
    }

    public sealed class MariaDbConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();
        private string _cs = "";

        public override string ConnectionString
        {
            // The string comes back exactly as it was set, password included, even after Open.
            // SqlConnection drops the password once open unless Persist Security Info is true.
            get { return _cs; }
            set { _cs = value ?? ""; Inner.ConnectionString = MariaDbAdapterFactory.MapConnectionString(_cs); }
        }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Close() { Inner.Close(); }

        public override void Open()
        {
            Inner.Open();
            // A pooled session keeps the database a ChangeDatabase left it on: go back to the one asked for.
            string sDb = new MySqlConnectionStringBuilder(Inner.ConnectionString).Database;
            if (!string.IsNullOrEmpty(sDb)) Inner.ChangeDatabase(sDb);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new MariaDbTransaction(this, Inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel));
        }

        protected override DbCommand CreateDbCommand() { return new MariaDbCommand(Inner.CreateCommand(), this); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class MariaDbTransaction : DbTransaction
    {
        internal readonly MySqlTransaction Inner;
        private readonly MariaDbConnection _cn;
        internal MariaDbTransaction(MariaDbConnection cn, MySqlTransaction tx) { _cn = cn; Inner = tx; }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return _cn; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class MariaDbCommand : DbCommand
    {
        internal readonly MySqlCommand Inner;
        private MariaDbConnection _cn;
        private MariaDbTransaction _tx;
        private string _text = "";

        internal MariaDbCommand(MySqlCommand inner, MariaDbConnection cn) { Inner = inner; _cn = cn; }

        public override string CommandText { get { return _text; } set { _text = value ?? ""; } }
        public override int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return Inner.UpdatedRowSource; } set { Inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return Inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return _cn; }
            set { _cn = (MariaDbConnection)value; Inner.Connection = _cn == null ? null : _cn.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _tx; }
            set { _tx = (MariaDbTransaction)value; Inner.Transaction = _tx == null ? null : _tx.Inner; }
        }

        /// <summary>
        /// Puts the rewritten text on the inner command; a procedure name loses its "dbo." part, and a procedure of
        /// another schema (schema.proc) is the procedure schema_proc of the current database.
        /// </summary>
        private void Rewrite()
        {
            if (Inner.CommandType == CommandType.StoredProcedure)
            {
                string s = _text.Trim().Replace("[", "").Replace("]", "");
                int i = s.LastIndexOf(".dbo.", StringComparison.OrdinalIgnoreCase);
                if (i >= 0) s = s.Substring(0, i) + "." + s.Substring(i + 5);
                else if (s.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) s = s.Substring(4);
                else if (s.IndexOf('.') > 0 && s.IndexOf('.') == s.LastIndexOf('.')) s = s.Replace('.', '_');
                Inner.CommandText = s;
                // A SQL Server procedure parameter with a default may be left out; MariaDB has no defaults: send NULL.
                var probe = new MySqlCommand(s, Inner.Connection) { CommandType = CommandType.StoredProcedure, Transaction = Inner.Transaction };
                MySqlCommandBuilder.DeriveParameters(probe);
                foreach (MySqlParameter dp in probe.Parameters)
                {
                    string n = dp.ParameterName.TrimStart('@', '?');
                    if (dp.Direction == ParameterDirection.ReturnValue || Inner.Parameters.Contains(n) || Inner.Parameters.Contains("@" + n)) continue;
                    Inner.Parameters.Add(new MySqlParameter("@" + n, DBNull.Value) { Direction = dp.Direction });
                }
            }
            else Inner.CommandText = SqlRewriter.PadCalls(SqlRewriter.Rewrite(_text), ProcParamCount);
        }

        /// <summary>The number of parameters of the procedure sName (of database sDb, else the current one).</summary>
        private int ProcParamCount(string sName, string sDb)
        {
            var probe = new MySqlCommand("SELECT COUNT(*) FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = IFNULL(@db, DATABASE()) " +
                "AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE'", Inner.Connection) { Transaction = Inner.Transaction };
            probe.Parameters.AddWithValue("@db", (object)sDb ?? DBNull.Value);
            probe.Parameters.AddWithValue("@name", sName);
            return Convert.ToInt32(probe.ExecuteScalar());
        }

        public override void Cancel() { Inner.Cancel(); }
        public override int ExecuteNonQuery() { Rewrite(); return Inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { Rewrite(); return Inner.ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // Text calling xp_fixeddrives or xp_dirtree is answered from this machine's filesystem
            // and never reaches the server, where SqlClient would send it.
            if (Inner.CommandType == CommandType.Text) { DbDataReader xp = ExtendedProcedures.Answer(_text); if (xp != null) return xp; }
            Rewrite(); return Inner.ExecuteReader(behavior);
        }
        /// <summary>
        /// This empty body does nothing, unlike SqlCommand.Prepare, which prepares the command on
        /// the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return Inner.CreateParameter(); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class MariaDbDataAdapter : DbDataAdapter
    {
    }
}
