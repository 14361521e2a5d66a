// Settings (appSettings of the program's or the tests' app.config) read by DG.DB:
//   DBProvider         ADO.NET provider: an invariant name registered under <system.data><DbProviderFactories>,
//                      or the (assembly-qualified) type name / assembly name of a DbProviderFactory.
//                      Default "System.Data.SqlClient". On this machine: "MariaDbAdapter".
//   DBServer           server name; "host" or "host,port" (SQL Server style). Used when a caller passes no server.
//   DBPort             port, appended as "host,port" when the server carries none (optional).
//   DBCompanyDatabase  the company database (default "EATest").
//   DBSystemDatabase   the system database (default "CoSystem").
//   DBUser, DBPassword the SQL login of this machine: when set, every connection uses it (the product's own SQL
//                      logins and their stored passwords do not exist here); unset: the caller's login, or
//                      Integrated Security when none.
// Connection strings are built SQL Server style: Data Source=host[,port];Initial Catalog=db;User ID=..;Password=..
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace DG.DB
{
    /// <summary>
    /// The data access entry point: one open connection per thread context (the process-wide one unless a
    /// DBConnectionContext or a DBThread worker gives the thread its own), results read into memory.
    /// </summary>
    public class Connection
    {
        #region Settings
        // Read once: on Mono the first use of System.Web (a SOAP client proxy, for one) replaces the
        // configuration system, after which the program's appSettings read as empty.
        private static System.Collections.Specialized.NameValueCollection s_settings;

        /// <summary>
        /// Returns the setting's value, or sDefault when the key is missing or empty. The settings
        /// are copied on the first successful read. Any exception while reading is swallowed and
        /// yields the default, and the copy is tried again on the next call.
        /// </summary>
        internal static string Setting(string sKey, string sDefault)
        {
            string s = null;
            try
            {
                if (s_settings == null) s_settings = new System.Collections.Specialized.NameValueCollection(ConfigurationManager.AppSettings);
                s = s_settings[sKey];
            }
            catch { }
            return string.IsNullOrEmpty(s) ? sDefault : s;
        }

        public static string DefaultServer
        {
            get
            {
                string s = Setting("DBServer", "(local)");
                string p = Setting("DBPort", "");
                // The port is added only when the server names none. Example: DBServer "db1" with
                // DBPort "1433" gives "db1,1433", while "db1,1500" stays as it is.
                return (p.Length > 0 && s.IndexOf(',') < 0) ? s + "," + p : s;
            }
        }
        public static string DefaultCompanyDatabase { get { return Setting("DBCompanyDatabase", "EATest"); } }
        public static string DefaultSystemDatabase { get { return Setting("DBSystemDatabase", "CoSystem"); } }
        public static string DefaultUser { get { return Setting("DBUser", ""); } }
        public static string DefaultPassword { get { return Setting("DBPassword", ""); } }

        private static DbProviderFactory s_factory;
        internal static DbProviderFactory Factory
        {
            get
            {
                // Resolved on first use and cached for the life of the process, so a changed
                // DBProvider takes effect only after a restart.
                if (s_factory == null) s_factory = ResolveFactory(Setting("DBProvider", "System.Data.SqlClient"));
                return s_factory;
            }
        }

        /// <summary>A new, closed connection of the configured provider for a connection string the caller holds.</summary>
        public static DbConnection CreateProviderConnection(string sConnectionString)
        {
            // The connection is not opened and is not the one Current uses; the caller owns it and
            // disposes it.
            DbConnection cn = Factory.CreateConnection();
            cn.ConnectionString = sConnectionString;
            return cn;
        }

        /// <summary>
        /// Tries three lookups in order: a registered provider name, then a type name Type.GetType
        /// can load, then the assembly named before the first comma. From that assembly it takes
        /// the first concrete DbProviderFactory subclass. Assembly.Load throws when the assembly
        /// cannot be found, so the error below covers only an assembly with no such type. The
        /// factory comes from the public static Instance field when the type has one, else from a
        /// new instance.
        /// </summary>
        private static DbProviderFactory ResolveFactory(string sName)
        {
            try { return DbProviderFactories.GetFactory(sName); } catch { }
            Type t = Type.GetType(sName, false);
            if (t == null)
            {
                Assembly a = Assembly.Load(sName.Split(',')[0].Trim());
                t = a.GetTypes().FirstOrDefault(x => typeof(DbProviderFactory).IsAssignableFrom(x) && !x.IsAbstract);
            }
            if (t == null) throw new InvalidOperationException("DG.DB: no ADO.NET provider '" + sName + "'");
            FieldInfo f = t.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            return (DbProviderFactory)(f != null ? f.GetValue(null) : Activator.CreateInstance(t));
        }
        #endregion

        #region Instance state
        /// <summary>
        /// Each thread sees its own value. Null means the thread works on s_main, the connection
        /// shared by all such threads.
        /// </summary>
        [ThreadStatic] private static Connection t_current;
        private static Connection s_main = new Connection();

        internal DbConnection _cn;
        internal DbTransaction _tx;
        /// <summary>
        /// Nesting depth of BeginTrans calls on the open transaction; the transaction is committed
        /// only when it drops to 0.
        /// </summary>
        internal int _txDepth;
        internal string _server, _database, _user, _password, _app;
        /// <summary>
        /// Serialises command execution and transaction changes on this connection, since several
        /// threads can share s_main.
        /// </summary>
        internal readonly object _lock = new object();

        /// <summary>The connection the calling thread works on.</summary>
        internal static Connection Current
        {
            get { return t_current ?? s_main; }
            // Setting affects only the calling thread; null returns it to s_main.
            set { t_current = value; }
        }

        public static Connection GetInstance() { return Current; }

        internal Connection CloneSettings()
        {
            // Copies only the server, database and login, with no connection or transaction. The
            // copy opens its own connection on first use through Cn.
            return new Connection { _server = _server, _database = _database, _user = _user, _password = _password, _app = _app };
        }

        public string GetConnectionString(string sServer, string sDatabase, string sUser, string sPassword, string sApp)
        {
            // Each value comes from the argument, then from what this connection last recorded,
            // then from the settings. Example: with DBPort "1433" and no DBUser, DBCompanyDatabase
            // or recorded values, server "db1" and no login give Data Source db1,1433, Initial
            // Catalog EATest, Integrated Security SSPI and Application Name DG.
            sServer = string.IsNullOrEmpty(sServer) ? (_server ?? DefaultServer) : sServer;
            sDatabase = string.IsNullOrEmpty(sDatabase) ? (_database ?? DefaultCompanyDatabase) : sDatabase;
            if (DefaultUser.Length > 0) { sUser = DefaultUser; sPassword = DefaultPassword; }   // the login this machine has
            else { sUser = string.IsNullOrEmpty(sUser) ? (_user ?? "") : sUser; sPassword = sPassword ?? _password ?? ""; }
            sApp = string.IsNullOrEmpty(sApp) ? (_app ?? "DG") : sApp;
            // The port is appended here as well, so a server passed by a caller gets DBPort just
            // as the default one does.
            if (sServer.IndexOf(',') < 0 && Setting("DBPort", "").Length > 0) sServer += "," + Setting("DBPort", "");
            var b = new DbConnectionStringBuilder();
            b["Data Source"] = sServer;
            b["Initial Catalog"] = sDatabase;
            // With no user, the login is Windows authentication through Integrated Security.
            if (string.IsNullOrEmpty(sUser)) b["Integrated Security"] = "SSPI";
            else { b["User ID"] = sUser; b["Password"] = sPassword; }
            b["Application Name"] = sApp;
            return b.ConnectionString;
        }

        internal DbConnection Cn
        {
            get
            {
                // Reopens whenever the connection is missing or not Open, for example after Close
                // or when Broken. With no server or database recorded it opens with null
                // arguments, which GetConnectionString fills in. Reopening goes through Open,
                // which first rolls back any transaction still pending.
                if (_cn == null || _cn.State != ConnectionState.Open)
                {
                    if (_server == null && _database == null) Open(null, null, null, null, null);
                    else Open(_server, _database, _user, _password, _app);
                }
                return _cn;
            }
        }

        internal void Open(string sServer, string sDatabase, string sUser, string sPassword, string sApp)
        {
            // Close rolls back any pending transaction and drops the old connection, so opening
            // again never carries over earlier work.
            Close();
            var cn = Factory.CreateConnection();
            cn.ConnectionString = GetConnectionString(sServer, sDatabase, sUser, sPassword, sApp);
            cn.Open();
            _cn = cn;
            // The server recorded is the one asked for and the database is the one the provider
            // reports after opening. The login and application are recorded exactly as passed, so
            // null values are filled in again on a reopen.
            _server = string.IsNullOrEmpty(sServer) ? DefaultServer : sServer;
            _database = cn.Database;
            _user = sUser;
            _password = sPassword;
            _app = sApp;
        }

        internal void Close()
        {
            // A pending transaction is rolled back, ignoring errors, and the nesting depth reset
            // before the connection closes, so no transaction outlives its connection.
            if (_tx != null) { try { _tx.Rollback(); } catch { } _tx = null; _txDepth = 0; }
            if (_cn != null) { try { _cn.Close(); } catch { } _cn.Dispose(); _cn = null; }
        }

        internal DbCommand NewCommand(string sSQL)
        {
            var c = Cn.CreateCommand();
            c.CommandText = sSQL;
            // A timeout of 0 lets commands run without a time limit. Setting Transaction enlists
            // each command in the transaction open on this connection, if any.
            c.CommandTimeout = 0;
            c.Transaction = _tx;
            return c;
        }
        #endregion

        #region Events
        /// <summary>
        /// Static events, raised for whichever thread's connection is closed or changes database,
        /// with a null sender.
        /// </summary>
        public static event EventHandler ConnectionSuspending;
        public static event EventHandler ConnectionRefreshed;
        #endregion

        #region Open / close
        public static bool OpenConnection(string sServer, string sDatabase, string sUser, string sPassword, string sApplicationName)
        {
            // Opens on the calling thread's connection, replacing any open one. Failures surface
            // as exceptions from the provider, so the result is always true.
            Current.Open(sServer, sDatabase, sUser, sPassword, sApplicationName);
            return true;
        }

        public static bool OpenConnection(string sServer, string sDatabase, string sUser, string sPassword)
        {
            return OpenConnection(sServer, sDatabase, sUser, sPassword, null);
        }

        /// <summary>Opens the connection named by the settings (server, company database, user).</summary>
        public static bool OpenConnection()
        {
            // With DBUser set, that login is used. Without it, the empty user falls back to the
            // login recorded on this connection, or to Integrated Security when none is recorded.
            return OpenConnection(DefaultServer, DefaultCompanyDatabase, DefaultUser, DefaultPassword, null);
        }

        /// <summary>Records the server and login for connections opened later (worker threads, contexts).</summary>
        public static void PrepConnections(string sServer, string sDatabase, string sUser, string sPassword, string sApplicationName)
        {
            Connection c = Current;
            // Nothing is opened here. The values are used when Cn next opens this thread's
            // connection, or copied by CloneSettings.
            c._server = sServer; c._database = sDatabase; c._user = sUser; c._password = sPassword; c._app = sApplicationName;
        }

        public static bool IsOpen()
        {
            Connection c = Current;
            // Reports the state without opening anything.
            return c._cn != null && c._cn.State == ConnectionState.Open;
        }

        public static void CloseConnection()
        {
            // The event is raised even when nothing is open.
            if (ConnectionSuspending != null) ConnectionSuspending(null, EventArgs.Empty);
            Current.Close();
        }

        public static void CloseConnections()
        {
            CloseConnection();
            // A thread with its own connection also closes the shared one. Connections owned by
            // other threads are left open.
            if (t_current != null && t_current != s_main) s_main.Close();
        }

        /// <summary>Switches the connection to another database; returns the database it was on.</summary>
        public static string ChangeDatabase(string sDatabase)
        {
            // Returns the name recorded before the switch, so a caller can switch back. An empty
            // name changes nothing and just returns the current name, which is null before the
            // first open.
            Connection c = Current;
            string sOld = c._database;
            if (!string.IsNullOrEmpty(sDatabase))
            {
                // Cn opens the connection first if it is closed.
                c.Cn.ChangeDatabase(sDatabase);
                c._database = sDatabase;
                if (ConnectionRefreshed != null) ConnectionRefreshed(null, EventArgs.Empty);
            }
            return sOld;
        }

        public static string ChangeDatabase(string sDatabase, bool bRefresh)
        {
            // bRefresh is not used; ConnectionRefreshed is raised whenever the database changes.
            return ChangeDatabase(sDatabase);
        }

        public static string DatabaseName { get { return Current._database; } }
        #endregion

        #region Transactions
        public static void BeginTrans(string sName)
        {
            Connection c = Current;
            lock (c._lock)
            {
                // Only the first call starts a transaction, opening the connection if needed.
                // Later calls only deepen the nesting, and the name is not used. Example: Begin,
                // Begin, Commit leaves depth 1 with nothing committed; the second Commit commits.
                if (c._tx == null) { c._tx = c.Cn.BeginTransaction(); c._txDepth = 0; }
                c._txDepth++;
            }
        }

        /// <summary>Begins a transaction unless one is open; bStarted tells whether this call began it.</summary>
        public static void BeginTrans(string sName, ref bool bStarted)
        {
            // A caller that did not start the transaction adds no depth, so it must not commit;
            // the ref flag records which case applies.
            bStarted = Current._tx == null;
            if (bStarted) BeginTrans(sName);
        }

        public static void CommitTrans(string sName)
        {
            Connection c = Current;
            lock (c._lock)
            {
                if (c._tx == null) return;
                // Inner commits only count down. Without an open transaction the call does
                // nothing.
                if (--c._txDepth > 0) return;
                c._tx.Commit(); c._tx.Dispose(); c._tx = null; c._txDepth = 0;
            }
        }

        public static void CommitTrans(string sName, ref bool bStarted)
        {
            // Resetting bStarted makes a second commit or rollback by the same caller do nothing.
            if (bStarted) { CommitTrans(sName); bStarted = false; }
        }

        public static void CommitTrans(string sName, bool bStarted)
        {
            if (bStarted) CommitTrans(sName);
        }

        public static void RollbackTrans(string sName)
        {
            Connection c = Current;
            lock (c._lock)
            {
                // A rollback at any depth ends the whole transaction and resets the depth. Outer
                // CommitTrans calls then find no transaction and return.
                if (c._tx == null) return;
                try { c._tx.Rollback(); } catch { }
                c._tx.Dispose(); c._tx = null; c._txDepth = 0;
            }
        }

        public static void RollbackTrans(string sName, bool bStarted)
        {
            if (bStarted) RollbackTrans(sName);
        }

        public static void RollbackTrans(string sName, ref bool bStarted)
        {
            if (bStarted) { RollbackTrans(sName); bStarted = false; }
        }

        #endregion

        #region Execution core
        /// <summary>
        /// The command is built inside the lock through the callback, so it is made on this
        /// thread's connection and its open transaction. The reader and command are disposed when
        /// this returns, so everything Results keeps must be read inside Results.Read.
        /// </summary>
        internal static Results RunResults(Func<Connection, DbCommand> make)
        {
            Connection c = Current;
            lock (c._lock)
            {
                using (DbCommand cmd = make(c))
                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    return Results.Read(rd);
                }
            }
        }

        internal static int RunExecute(Func<Connection, DbCommand> make)
        {
            Connection c = Current;
            lock (c._lock)
            {
                // Returns the provider's count of affected rows.
                using (DbCommand cmd = make(c)) return cmd.ExecuteNonQuery();
            }
        }

        internal static object RunScalar(Func<Connection, DbCommand> make)
        {
            Connection c = Current;
            lock (c._lock)
            {
                using (DbCommand cmd = make(c))
                using (DbDataReader rd = cmd.ExecuteReader())
                {
                    // Result sets with no columns are skipped. The first set that has columns
                    // decides, giving the first value of its first row, or null when it has no
                    // rows. With no such set the result is also null.
                    do
                    {
                        if (rd.FieldCount > 0)
                            return rd.Read() ? rd.GetValue(0) : null;
                    } while (rd.NextResult());
                    return null;
                }
            }
        }
        #endregion

        #region Execute
        /// <summary>Runs SQL that returns no rows; gives the rows affected.</summary>
        public static int Execute(string sSQL)
        {
            return RunExecute(c => c.NewCommand(sSQL));
        }

        public static int Execute(SQLString sql)
        {
            return ExecuteSQLString(sql);
        }

        public static int ExecuteSQLString(SQLString sql)
        {
            return RunExecute(c => sql.CreateCommand(c));
        }

        public static int ExecuteSQLString(string sSQL)
        {
            return Execute(sSQL);
        }

        /// <summary>Runs a query; true when a result set has rows. rs is never null.</summary>
        public static bool GetResults(string sSQL, out Results rs)
        {
            rs = RunResults(c => c.NewCommand(sSQL));
            return rs.DoAnyRemainingResultsHaveRecords();
        }

        public static bool GetResults(SQLString sql, out Results rs)
        {
            return ExecuteSQLStringWithRs(sql, out rs);
        }

        /// <summary>
        /// The nested forms run exactly like the plain ones, on the same connection.
        /// </summary>
        public static bool GetNestedResults(string sSQL, out Results rs) { return GetResults(sSQL, out rs); }
        public static bool GetNestedResults(SQLString sql, out Results rs) { return ExecuteSQLStringWithRs(sql, out rs); }

        public static bool ExecuteSQLStringWithRs(SQLString sql, out Results rs)
        {
            rs = RunResults(c => sql.CreateCommand(c));
            return rs.DoAnyRemainingResultsHaveRecords();
        }

        public static bool ExecuteSQLStringWithRs(string sSQL, out Results rs) { return GetResults(sSQL, out rs); }
        public static bool ExecuteNestedSQLStringWithRs(SQLString sql, out Results rs) { return ExecuteSQLStringWithRs(sql, out rs); }

        public static int ExecuteCommand(Command cmd)
        {
            Connection c = Current;
            lock (c._lock)
            {
                using (DbCommand dc = cmd.CreateCommand(c))
                {
                    // Output parameters are copied back before the command is disposed, while the
                    // lock is still held.
                    int n = dc.ExecuteNonQuery();
                    cmd.ReadOutputs(dc);
                    return n;
                }
            }
        }

        public static bool ExecuteCommandWithRs(Command cmd, out Results rs)
        {
            Connection c = Current;
            lock (c._lock)
            {
                using (DbCommand dc = cmd.CreateCommand(c))
                {
                    // The reader is closed before ReadOutputs, because output and return values
                    // are filled in only after the reader is closed.
                    using (DbDataReader rd = dc.ExecuteReader()) rs = Results.Read(rd);
                    cmd.ReadOutputs(dc);
                }
            }
            return rs.DoAnyRemainingResultsHaveRecords();
        }

        public static bool ExecuteNestedCommandWithRs(Command cmd, out Results rs) { return ExecuteCommandWithRs(cmd, out rs); }

        /// <summary>Finishes a query run on a worker: hands back its Results, or throws what it threw.</summary>
        public static void EndExecuteSQLStringWithRS(Dictionary<string, object> lstState, ref Results rs)
        {
            object o;
            // The checks run in a fixed order: a cancel flag wins, then a stored exception is
            // rethrown, then stored Results are handed back. Only when none of these is present is
            // the stored SQLString run, now, on the calling thread's connection. With none of
            // these keys, rs is left as it was.
            if (lstState.TryGetValue("Canceled", out o) && o is bool && (bool)o)
                throw new DG.Exceptions.OperationCanceledException();
            if (lstState.TryGetValue("Exception", out o) && o is Exception) throw (Exception)o;
            // A stored value that is not a Results gives null.
            if (lstState.TryGetValue("Results", out o)) { rs = o as Results; return; }
            if (lstState.TryGetValue("SQLString", out o)) ExecuteSQLStringWithRs((SQLString)o, out rs);
        }

        public static void CloseResults(Results rs)
        {
            if (rs != null) rs.Close();
        }

        public static void CloseResults(ref Results rs)
        {
            // Also clears the caller's variable.
            if (rs != null) rs.Close();
            rs = null;
        }
        #endregion

        #region Statements
        /// <summary>Runs an insert/update/delete built by SQLStatement; for an insert with bReturnID gives the new identity.</summary>
        public static int ExecuteStatement(SQLStatement stmt, SQLStatement.StatementType type, bool bReturnID)
        {
            // Only an insert with bReturnID gives the identity; every other call gives the
            // affected-row count.
            if (type == SQLStatement.StatementType.Insert && bReturnID)
            {
                // One batch: SCOPE_IDENTITY() sees the insert only within it.
                object o = RunScalar(c =>
                {
                    DbCommand dc = stmt.CreateCommand(c, type);
                    dc.CommandText += "; SELECT SCOPE_IDENTITY()";
                    return dc;
                });
                return Results.ToInt(o);
            }
            return RunExecute(c => stmt.CreateCommand(c, type));
        }

        public static int ExecuteStatement(SQLStatement stmt, SQLStatement.StatementType type)
        {
            // Inserts return the new identity by default.
            return ExecuteStatement(stmt, type, type == SQLStatement.StatementType.Insert);
        }

        /// <summary>With no type: an update when a Where clause is set, else an insert.</summary>
        public static int ExecuteStatement(SQLStatement stmt)
        {
            // This overload never chooses a Delete.
            return ExecuteStatement(stmt, stmt.Where.IsEmpty ? SQLStatement.StatementType.Insert : SQLStatement.StatementType.Update);
        }
        #endregion

        #region Single values
        private static string SingleSQL(string sField, string sTable, string sWhere)
        {
            // WHERE is added only for a non-empty condition. Example: ("Name", "Cust", "ID = 5")
            // gives SELECT Name FROM Cust WHERE ID = 5.
            return "SELECT " + sField + " FROM " + sTable + (string.IsNullOrEmpty(sWhere) ? "" : " WHERE " + sWhere);
        }

        public static object GetSingleDBValue(string sSQL)
        {
            object o = RunScalar(c => c.NewCommand(sSQL));
            // No row and a NULL value both come back as DBNull, so callers cannot tell them apart.
            return o ?? DBNull.Value;
        }

        public static object GetSingleDBValue(SQLString sql)
        {
            object o = RunScalar(c => sql.CreateCommand(c));
            return o ?? DBNull.Value;
        }

        public static object GetSingleDBValue(string sField, string sTable, string sWhere) { return GetSingleDBValue(SingleSQL(sField, sTable, sWhere)); }

        /// <summary>
        /// Also true when the query returns no row.
        /// </summary>
        public static bool GetSingleDBValueIsNull(string sSQL) { return GetSingleDBValue(sSQL) is DBNull; }
        public static bool GetSingleDBValueIsNull(string sField, string sTable, string sWhere) { return GetSingleDBValueIsNull(SingleSQL(sField, sTable, sWhere)); }

        /// <summary>
        /// Converting DBNull is left to Results.ToInt, and likewise to ToStr, ToBool and ToDate
        /// below.
        /// </summary>
        public static int GetSingleDBValueInt(string sSQL) { return Results.ToInt(GetSingleDBValue(sSQL)); }
        public static int GetSingleDBValueInt(string sField, string sTable, string sWhere) { return GetSingleDBValueInt(SingleSQL(sField, sTable, sWhere)); }
        public static int GetSingleDBValueInt(SQLString sql) { return Results.ToInt(GetSingleDBValue(sql)); }
        public static int GetSingleDBValueNZInt(string sSQL) { return Results.ToInt(GetSingleDBValue(sSQL)); }
        public static int GetSingleDBValueNZInt(string sField, string sTable, string sWhere) { return GetSingleDBValueNZInt(SingleSQL(sField, sTable, sWhere)); }
        public static int GetSingleDBValueNZInt(SQLString sql) { return Results.ToInt(GetSingleDBValue(sql)); }

        public static string GetSingleDBValueString(string sSQL) { return Results.ToStr(GetSingleDBValue(sSQL)); }
        public static string GetSingleDBValueString(string sField, string sTable, string sWhere) { return GetSingleDBValueString(SingleSQL(sField, sTable, sWhere)); }
        public static string GetSingleDBValueString(SQLString sql) { return Results.ToStr(GetSingleDBValue(sql)); }
        public static string GetSingleDBValueNZString(string sSQL) { return Results.ToStr(GetSingleDBValue(sSQL)); }
        public static string GetSingleDBValueNZString(string sField, string sTable, string sWhere) { return GetSingleDBValueNZString(SingleSQL(sField, sTable, sWhere)); }
        public static string GetSingleDBValueNZString(SQLString sql) { return Results.ToStr(GetSingleDBValue(sql)); }

        public static bool GetSingleDBValueBool(string sSQL) { return Results.ToBool(GetSingleDBValue(sSQL)); }
        public static bool GetSingleDBValueBool(string sField, string sTable, string sWhere) { return GetSingleDBValueBool(SingleSQL(sField, sTable, sWhere)); }
        public static bool GetSingleDBValueBool(SQLString sql) { return Results.ToBool(GetSingleDBValue(sql)); }
        public static bool GetSingleDBValueNZBool(string sSQL) { return Results.ToBool(GetSingleDBValue(sSQL)); }
        public static bool GetSingleDBValueNZBool(string sField, string sTable, string sWhere) { return GetSingleDBValueNZBool(SingleSQL(sField, sTable, sWhere)); }

        public static DateTime GetSingleDBValueDateTime(string sSQL) { return Results.ToDate(GetSingleDBValue(sSQL)); }

        /// <summary>Reads a binary column and gives it as a hex string ("" when null).</summary>
        public static string LoadBinaryToHex(string sSQL)
        {
            object o = GetSingleDBValue(sSQL);
            byte[] b = o as byte[];
            // Anything but a byte array, including DBNull for no row or a NULL value, gives "".
            // Example: the bytes 0x0A and 0xFF give "0A-FF" from BitConverter and "0AFF" once the
            // dashes are removed.
            if (b == null) return "";
            return BitConverter.ToString(b).Replace("-", "");
        }
        #endregion
    }
}
