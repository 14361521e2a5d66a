/*
 * Provides company-wide services on the current database, built on Connection, SQLString and
 * Results. Registry values are found by parent, subkey text and name, and are stored as text with
 * a type letter; writes try an UPDATE before an INSERT. Counters are read and raised in one
 * transaction, begun and ended through Connection with a shared started flag. Rights are OR-ed bit
 * masks, read once per user and object into Cache and then tested by HasRights and CheckRights.
 * Saved list filters and check-out rows belong to the program's user, and GL account checks
 * compare an account's type with a column's allowed types.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DG.DB.Utils
{
    /// <summary>
    /// The company's own services on its database: registry values (table CoRegValues: ParentID, SubKey, Name,
    /// Type, Value), counters (CoCounters), rights checks (CoSecuredObjects, CoUserGroups, CoGroupPermissions,
    /// CoUserPermissions; rights bits Read 1, Insert 2, Update 4, Delete 8, Approve 16), record check-out
    /// (CoCheckedOut) and saved list filters (CoListFilters).
    /// </summary>
    public static class Core
    {
        #region Enums
        /// <summary>Registry subkeys; aliases share the key they mean (see SubKey for the text of each).</summary>
        public enum REG_SUBKEY_ENUM
        {
            /// <summary>
            /// Several names share one number, so SubKey switches on the number: COMPANY, cCORE and
            /// the other names on this line all give the same text as CO_CONFIG.
            /// </summary>
            CO_CONFIG = 1, COMPANY = 1, cCORE = 1, Settings_General = 1, ServiceCore = 1,
            CO_CONFIG_EAGENT = 2, REG_E_AGENT = 2, eAgent = 2, REG_SUBKEY_SMTP = 2,
            RSK_ADDINS = 3, EA_ADDINS = 3, eAddIns = 3,
            INVOICING = 4,
            APVOUCHER_KEY = 5, AP = 5,
            PERIOD_END = 6,
            POINT_OF_SALE = 7,
            PROFILE = 8,
            PURCHASEORDERS = 9,
            SALESORDERS = 10,
            SCService = 11, SCSCQContract = 11,
            REG_METER_ESTIMATES = 12,
            REG_GLOBAL = 13, EA = 13,
            LOCAL_MACHINE = 14, Local = 14,
            REG_SUBKEY_ENUM_PLATFORM = 16,
            Settings_LocIDav = 17,
            POLICIES = 18,
            cGL = 19,
            EZManufacturing = 20
        }

        /// <summary>Registry roots for InsertRegKey.</summary>
        public enum REG_KEY { HKLM = 1, HKCU = 2 }

        /// <summary>Rights on a secured object (bits); aliases share the right they mean.</summary>
        [Flags]
        public enum CO_RIGHTS_ENUM
        {
            /// <summary>
            /// Each line groups aliases of one right bit. Code can pass whichever name it uses,
            /// because HasRights tests only the bits.
            /// </summary>
            READ = 1, VIEW = 1, CO_RIGHTS_READ = 1, coAccRead = 1, coRIGHTS_VIEW = 1,
            INSERT = 2, Create = 2, CREATE = 2, NEW = 2, Add = 2, CO_ADD = 2, CO_RIGHTS_NEW = 2, CO_RIGHTS_ADD = 2,
            coCanInsert = 2, cgAddCommand = 2, adding = 2,
            UPDATE = 4, Update = 4, EDIT = 4, Edit = 4, Alter = 4, coCanUpdate = 4, CO_RIGHTS_UPDATE = 4,
            coRIGHTS_UPDATE = 4, CO_RIGHTS_LOCK = 4,
            DELETE = 8, Delete = 8, cgDeleteCommand = 8,
            APPROVE = 16,
            /// <summary>
            /// Not a single right but READ plus UPDATE (1 | 4), so HasRights needs both bits held.
            /// </summary>
            CO_READ_WRITE = 5
        }

        /// <summary>Tables whose records are checked out (the TableID of CoCheckedOut).</summary>
        public enum CHECKEDOUT_ENUM { CONTRACTS = 4 }

        /// <summary>
        /// CONTRACTS is 4 here and in CHECKEDOUT_ENUM, so either enum gives the same CoCheckedOut
        /// TableID.
        /// </summary>
        public enum CO_TABLE_ENUM { CONTRACTS = 4, SO_ORDERS = 10 }

        /// <summary>SHDocSendMethods.DocSendMethodID.</summary>
        public enum DOC_SEND_METHOD_ENUM { Print = 1, Email = 2, Fax = 3 }
        #endregion

        /// <summary>The client's build revision sent to the application server.</summary>
        public const int SyncUpdateRevision = 1;

        #region Registry
        /// <summary>The CoRegValues.SubKey text of a subkey.</summary>
        public static string SubKey(REG_SUBKEY_ENUM e)
        {
            // There is one case per distinct number. An alias such as AP reaches the APVOUCHER_KEY
            // case because it has the same value.
            switch (e)
            {
                case REG_SUBKEY_ENUM.CO_CONFIG: return "Config";
                case REG_SUBKEY_ENUM.CO_CONFIG_EAGENT: return @"Config\e-Agent";
                case REG_SUBKEY_ENUM.RSK_ADDINS: return @"Config\AddIns";
                case REG_SUBKEY_ENUM.INVOICING: return @"Config\Invoicing";
                case REG_SUBKEY_ENUM.APVOUCHER_KEY: return @"Config\A/P";
                case REG_SUBKEY_ENUM.PERIOD_END: return @"Config\Period End";
                case REG_SUBKEY_ENUM.POINT_OF_SALE: return @"Config\POS";
                case REG_SUBKEY_ENUM.PROFILE: return "Profile";
                case REG_SUBKEY_ENUM.PURCHASEORDERS: return @"Config\P/O";
                case REG_SUBKEY_ENUM.SALESORDERS: return @"Config\S/O";
                case REG_SUBKEY_ENUM.SCService: return @"Config\S/C";
                case REG_SUBKEY_ENUM.REG_METER_ESTIMATES: return @"Config\Meter Estimates";
                case REG_SUBKEY_ENUM.REG_GLOBAL: return "Global";
                case REG_SUBKEY_ENUM.LOCAL_MACHINE: return "Local";
                case REG_SUBKEY_ENUM.REG_SUBKEY_ENUM_PLATFORM: return "Platform";
                case REG_SUBKEY_ENUM.Settings_LocIDav: return @"Settings\LocIDav";
                case REG_SUBKEY_ENUM.POLICIES: return "Policies";
                case REG_SUBKEY_ENUM.cGL: return @"Config\G/L";
                case REG_SUBKEY_ENUM.EZManufacturing: return @"Config\EZManufacturing";
            }
            // Only a number with no case lands here, and its text is then the number itself, such
            // as "15" for (REG_SUBKEY_ENUM)15.
            return e.ToString();
        }

        /// <summary>
        /// A registry value is identified by ParentID, SubKey and Name together. A null subkey or
        /// name is matched as empty text, the same way SetRegValue stores it.
        /// </summary>
        private static SQLString RegWhere(string sSQL, int iParentID, string sSubKey, string sName)
        {
            var sql = new SQLString(sSQL);
            sql.Append("WHERE ParentID = [@ParentID] AND SubKey = [@SubKey] AND Name = [@Name]");
            sql.addInt("@ParentID", iParentID);
            sql.addString("@SubKey", sSubKey ?? "");
            sql.addString("@Name", sName ?? "");
            return sql;
        }

        /// <summary>A registry value in its type (Type I int, B bool, D double, else text); DBNull when absent.</summary>
        public static object GetRegValue(int iParentID, string sSubKey, string sName)
        {
            Results rs;
            // No row means the value was never set, so DBNull is returned before the Value column
            // is read.
            if (!Connection.ExecuteSQLStringWithRs(RegWhere("SELECT Type, Value FROM CoRegValues", iParentID, sSubKey, sName), out rs))
                return DBNull.Value;
            // Type is trimmed and upper-cased, so a stored "i " reads as an int just like "I".
            string sType = rs.FieldValueString("Type").Trim().ToUpperInvariant();
            object o = rs.FieldValue("Value");
            Connection.CloseResults(rs);
            // A row whose Value is NULL, such as a key row written by InsertKey, also gives DBNull
            // whatever its type.
            if (o is DBNull) return o;
            string s = Results.ToStr(o);
            switch (sType)
            {
                case "I": int i; return int.TryParse(s, out i) ? (object)i : 0;
                case "B": return Results.ToBool(s);
                // Invariant-culture parsing with NumberStyles.Any reads "2.5" as 2.5 whatever the
                // machine culture; text that fails to parse gives 0.0.
                case "D": double d; return double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? (object)d : 0d;
                default: return s;
            }
        }

        /// <summary>
        /// This overload uses parent 0 and the subkey text from SubKey.
        /// </summary>
        public static object GetRegValue(REG_SUBKEY_ENUM eSubKey, string sName) { return GetRegValue(0, SubKey(eSubKey), sName); }

        /// <summary>Writes a registry value (inserted when absent).</summary>
        public static void SetRegValue(int iParentID, string sSubKey, string sName, string sType, object oValue)
        {
            // Values are stored as text: null and DBNull become NULL, a bool becomes "1" or "0",
            // and anything else becomes its invariant-culture text, so 2.5 is stored as "2.5".
            string sValue = oValue == null || oValue is DBNull ? null
                : oValue is bool ? ((bool)oValue ? "1" : "0")
                : Convert.ToString(oValue, System.Globalization.CultureInfo.InvariantCulture);
            // The UPDATE runs first so an existing value keeps its row. Only when the UPDATE
            // changes nothing does the code check for a row before inserting.
            SQLString upd = RegWhere("UPDATE CoRegValues SET Type = [@Type], Value = [@Value]", iParentID, sSubKey, sName);
            upd.addString("@Type", sType);
            if (sValue == null) upd.addNull("@Value"); else upd.addString("@Value", sValue);
            if (Connection.ExecuteSQLString(upd) > 0) return;
            if (Connection.GetSingleDBValueInt(RegWhere("SELECT COUNT(*) FROM CoRegValues", iParentID, sSubKey, sName)) > 0) return;  // same value
            var st = new SQLStatement("CoRegValues");
            st.addInt("ParentID", iParentID);
            st.addString("SubKey", sSubKey ?? "");
            st.addString("Name", sName ?? "");
            st.addString("Type", sType);
            // With a null value the Value column is left out of the INSERT.
            if (sValue != null) st.addString("Value", sValue);
            Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
        }

        public static string GetRegValueEZString(REG_SUBKEY_ENUM eSubKey, string sName) { return Results.ToStr(GetRegValue(eSubKey, sName)); }
        public static string NZGetRegValueEZString(REG_SUBKEY_ENUM eSubKey, string sName) { return Results.ToStr(GetRegValue(eSubKey, sName)); }
        /// <summary>
        /// A value held as text (any Type but I, B or D) is trimmed and parsed here, giving 0 for
        /// text that is not a whole number.
        /// </summary>
        public static int GetRegValueEZInt(REG_SUBKEY_ENUM eSubKey, string sName) { object o = GetRegValue(eSubKey, sName); return o is string ? ParseInt((string)o) : Results.ToInt(o); }
        public static bool GetRegValueEZBool(REG_SUBKEY_ENUM eSubKey, string sName) { return Results.ToBool(GetRegValue(eSubKey, sName)); }
        public static double GetRegValueEZDouble(REG_SUBKEY_ENUM eSubKey, string sName)
        {
            object o = GetRegValue(eSubKey, sName);
            double d;
            // Text values get the same fallback: invariant-culture parsing, and 0 when the text is
            // not a number.
            if (o is string) return double.TryParse((string)o, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
            return Results.ToDouble(o);
        }

        /// <summary>
        /// Trims before parsing, so " 12 " gives 12; anything that is not a whole number gives 0.
        /// </summary>
        private static int ParseInt(string s) { int i; return int.TryParse(s.Trim(), out i) ? i : 0; }

        /// <summary>
        /// String settings are written with type S, and null becomes empty text, so reading the
        /// value back gives a string rather than DBNull.
        /// </summary>
        public static void SetRegValueEZString(REG_SUBKEY_ENUM eSubKey, string sName, string sValue) { SetRegValue(0, SubKey(eSubKey), sName, "S", sValue ?? ""); }
        public static void SetRegValueEZInt(REG_SUBKEY_ENUM eSubKey, string sName, int iValue) { SetRegValue(0, SubKey(eSubKey), sName, "I", iValue); }
        public static void SetRegValueEZBool(REG_SUBKEY_ENUM eSubKey, string sName, bool bValue) { SetRegValue(0, SubKey(eSubKey), sName, "B", bValue); }

        /// <summary>Makes a registry key (a key row with an empty name) under a subkey; sKey is a path below it.</summary>
        public static void InsertRegKey(REG_SUBKEY_ENUM eParent, string sKey)
        {
            // The subkey text is put in front unless sKey already starts with it, compared without
            // case. With INVOICING, both "Templates" and "Config\Invoicing\Templates" give
            // "Config\Invoicing\Templates".
            string sSub = sKey != null && sKey.StartsWith(SubKey(eParent) + @"\", StringComparison.OrdinalIgnoreCase) ? sKey : SubKey(eParent) + @"\" + sKey;
            InsertKey(sSub);
        }

        public static void InsertRegKey(REG_KEY eRoot, string sKey) { InsertKey(sKey); }

        private static void InsertKey(string sSubKey)
        {
            // A key is a row with an empty Name under parent 0. It is written with a NULL value,
            // and only when no such row exists yet.
            if (Connection.GetSingleDBValueInt(RegWhere("SELECT COUNT(*) FROM CoRegValues", 0, sSubKey, "")) == 0)
                SetRegValue(0, sSubKey, "", "S", null);
        }

        /// <summary>Raises a numeric registry value by one and gives the new value (1 for a value not yet set).</summary>
        public static string GetRegCounterEZ(REG_SUBKEY_ENUM eSubKey, string sName)
        {
            string sSub = SubKey(eSubKey);
            bool bStarted = false;
            // The same bStarted flag is passed to CommitTrans or RollbackTrans, so the end of the
            // transaction pairs with this BeginTrans.
            Connection.BeginTrans("GetRegCounterEZ", ref bStarted);
            try
            {
                // Touching the row first locks it until the transaction ends.
                SQLString touch = RegWhere("UPDATE CoRegValues SET Value = Value", 0, sSub, sName);
                Connection.ExecuteSQLString(touch);
                // The value is read inside the transaction, after the touch. Non-numeric text
                // counts as 0 and gives 1, and a stored 41 gives 42.
                int iNext = ParseInt(Results.ToStr(GetRegValue(0, sSub, sName))) + 1;
                // Stored with type I, so later GetRegValue calls read it back as an int.
                SetRegValue(0, sSub, sName, "I", iNext);
                Connection.CommitTrans("GetRegCounterEZ", ref bStarted);
                return iNext.ToString();
            }
            catch
            {
                // Any failure undoes both the touch and the write, then rethrows to the caller.
                Connection.RollbackTrans("GetRegCounterEZ", bStarted);
                throw;
            }
        }

        /// <summary>The system-wide "users need strong passwords" switch.</summary>
        public static bool SystemRequiresStrongPassword
        {
            // Stored under parent 0 with the subkey text Config\Security, which has no
            // REG_SUBKEY_ENUM member, and written with type B.
            get { return Results.ToBool(GetRegValue(0, @"Config\Security", "RequireStrongPassword")); }
            set { SetRegValue(0, @"Config\Security", "RequireStrongPassword", "B", value); }
        }
        #endregion

        #region Counters
        /// <summary>
        /// The next number for a table's column: CoCounters keeps the last one given; a table not yet counted
        /// starts after the highest value in the column.
        /// </summary>
        public static int GetCounter(string sTable, string sColumn)
        {
            bool bStarted = false;
            Connection.BeginTrans("GetCounter", ref bStarted);
            try
            {
                // Raises the counter first and reads it back inside the same transaction, so the
                // number returned is the one this call wrote.
                var upd = new SQLString("UPDATE CoCounters SET Counter = Counter + 1 WHERE TableName = [@Table] AND ColumnName = [@Column]");
                upd.addString("@Table", sTable);
                upd.addString("@Column", sColumn);
                // When no row changed, the table and column are not counted yet. A row is inserted
                // one past the column's current maximum, so with MAX 57 this call returns 58 and
                // the next call returns 59.
                if (Connection.ExecuteSQLString(upd) == 0)
                {
                    int iMax = Connection.GetSingleDBValueNZInt("SELECT MAX(" + sColumn + ") FROM " + sTable);
                    var ins = new SQLStatement("CoCounters");
                    ins.addString("TableName", sTable);
                    ins.addString("ColumnName", sColumn);
                    ins.addInt("Counter", iMax + 1);
                    Connection.ExecuteStatement(ins, SQLStatement.StatementType.Insert, false);
                }
                var sel = new SQLString("SELECT Counter FROM CoCounters WHERE TableName = [@Table] AND ColumnName = [@Column]");
                sel.addString("@Table", sTable);
                sel.addString("@Column", sColumn);
                int iCounter = Connection.GetSingleDBValueInt(sel);
                Connection.CommitTrans("GetCounter", ref bStarted);
                return iCounter;
            }
            catch
            {
                // As in GetRegCounterEZ, a failure rolls back and rethrows.
                Connection.RollbackTrans("GetCounter", bStarted);
                throw;
            }
        }
        #endregion

        #region Rights
        /// <summary>Rights checks made and rights read, per user and object.</summary>
        public static class Cache
        {
            /// <summary>
            /// Rights are held by "user|object", compared without case, so each pair is read from
            /// the database once until Clear is called.
            /// </summary>
            private static readonly Dictionary<string, int> s_rights = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Counts every Rights call, cache hits included.
            /// </summary>
            public static int RightsCheckCount;

            internal static int Rights(string sUser, string sObject)
            {
                string sKey = sUser + "|" + sObject;
                int i;
                lock (s_rights)
                {
                    RightsCheckCount++;
                    if (s_rights.TryGetValue(sKey, out i)) return i;
                }
                // The database read runs outside the lock, so the lock is not held during the
                // query. Two callers missing the same key may both read and store it.
                i = ReadRights(sUser, sObject);
                lock (s_rights) s_rights[sKey] = i;
                return i;
            }

            public static void Clear() { lock (s_rights) s_rights.Clear(); }

            /// <summary>Loaded definitions kept for the session, by name.</summary>
            public static readonly CacheTable LookupCtrlTypes = new CacheTable();
            /// <summary>
            /// There is one table per kind of definition, each filled by its own callers;
            /// Cache.Clear does not empty these tables.
            /// </summary>
            public static readonly CacheTable ListDialogs = new CacheTable();
            public static readonly CacheTable LookupFilters = new CacheTable();
            /// <summary>Add-in objects already created (DLL add-ins are made and initialised once).</summary>
            public static readonly CacheTable AddInDLLs = new CacheTable();

            /// <summary>The user's branches as "id,id,...", for lists and lookups that show only those.</summary>
            public static string BranchIDList
            {
                // Queried from CoUserBranches for the program's user on every get, not cached.
                // Branches 3 and 7 give "3,7".
                get
                {
                    var sql = new SQLString("SELECT BranchID FROM CoUserBranches WHERE UserID = [@User] ORDER BY BranchID");
                    sql.addString("@User", DG.Environment.Common.AppUserName);
                    Results rs;
                    var ids = new List<string>();
                    if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                        for (; rs.HasMoreRecords(); rs.MoveNext()) ids.Add(rs.FieldValueInt(0).ToString());
                    Connection.CloseResults(rs);
                    return string.Join(",", ids.ToArray());
                }
            }
        }

        /// <summary>The rights a user holds on an object (his own and his groups', less the ones denied to him): -1 (all)
        /// when the object is not secured.</summary>
        private static int ReadRights(string sUser, string sObject)
        {
            // An object with no CoSecuredObjects row is unsecured and gets -1, with all bits set,
            // which passes any rights test.
            var sql = new SQLString("SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = [@Object]");
            sql.addString("@Object", sObject);
            Results rs;
            if (!Connection.ExecuteSQLStringWithRs(sql, out rs)) return -1;
            int iObjectID = rs.FieldValueInt(0);
            Connection.CloseResults(rs);

            // The user's own row contributes both rights and denials. Each group row contributes
            // rights only, with denials 0.
            sql = new SQLString("SELECT Rights, Denials FROM CoUserPermissions WHERE UserID = [@User] AND SecuredObjectID = [@ID] " +
                "UNION ALL SELECT p.Rights, 0 FROM CoGroupPermissions p INNER JOIN CoUserGroups ug ON ug.GroupID = p.GroupID " +
                "WHERE ug.UserID = [@User] AND p.SecuredObjectID = [@ID]");
            sql.addString("@User", sUser);
            sql.addInt("@ID", iObjectID);
            int iRights = 0, iDenials = 0;
            Connection.ExecuteSQLStringWithRs(sql, out rs);
            for (; rs.HasMoreRecords(); rs.MoveNext()) { iRights |= rs.FieldValueInt(0); iDenials |= rs.NZFieldValueInt(1); }
            Connection.CloseResults(rs);
            // Bits are OR-ed over all rows, then the denials are removed. Own rights 1, a group's
            // 6 and own denials 4 give 7 & ~4 = 3, which is read and insert.
            return iRights & ~iDenials;
        }

        /// <summary>
        /// True when the user (the program's user when none is given) holds every bit of the right on the object.
        /// The Admin user holds every right (its rights cannot be edited).
        /// </summary>
        public static bool HasRights(string sObject, CO_RIGHTS_ENUM eRights, string sUser)
        {
            // An empty user means the program's user; the ?? below covers a program user that is
            // not set.
            if (string.IsNullOrEmpty(sUser)) sUser = DG.Environment.Common.AppUserName;
            // Admin is matched without case and returns before any rights lookup, so it needs no
            // permission rows.
            if (string.Equals(sUser, "Admin", StringComparison.OrdinalIgnoreCase)) return true;
            int iHeld = Cache.Rights(sUser ?? "", sObject);
            // Every requested bit must be held. With CO_READ_WRITE (5) and held rights 1, 1 & 5 is
            // 1, not 5, so the check fails.
            return (iHeld & (int)eRights) == (int)eRights;
        }

        public static bool HasRights(string sObject, CO_RIGHTS_ENUM eRights) { return HasRights(sObject, eRights, null); }

        /// <summary>Throws when the user lacks the right on the object.</summary>
        public static void CheckRights(string sObject, CO_RIGHTS_ENUM eRights, string sUser)
        {
            // The message names the right only for a single bit; combined rights read "the
            // required".
            if (!HasRights(sObject, eRights, sUser))
                throw new DG.Exceptions.InformationalException("You do not have " + RightName(eRights) + " rights to " + sObject + ".");
        }

        public static void CheckRights(string sObject, CO_RIGHTS_ENUM eRights) { CheckRights(sObject, eRights, null); }

        private static string RightName(CO_RIGHTS_ENUM e)
        {
            // Only single-bit values have names here, so CO_READ_WRITE and other combinations fall
            // to the default.
            switch ((int)e)
            {
                case 1: return "view";
                case 2: return "create";
                case 4: return "update";
                case 8: return "delete";
                case 16: return "approve";
                default: return "the required";
            }
        }
        #endregion

        #region Company, branches, list filters
        /// <summary>Loads the company's row of CoSystem..CoCompanies into the program's environment.</summary>
        public static void SetCompanyEnvironmentInformation(string sCompany)
        {
            // The company tables live in the system database and are reached by database-qualified
            // names. The LEFT JOIN keeps a company whose type has no CoDBTypes row.
            var sql = new SQLString("SELECT c.CompanyName, c.DBName, c.DBTypeID, t.DBType FROM " + Connection.DefaultSystemDatabase + "..CoCompanies c " +
                "LEFT JOIN " + Connection.DefaultSystemDatabase + "..CoDBTypes t ON t.DBTypeID = c.DBTypeID WHERE c.CompanyID = [@Company]");
            sql.addString("@Company", sCompany);
            Results rs;
            // A missing company throws before any environment value is set, so the environment
            // keeps its previous company.
            if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
                throw new DG.Exceptions.InvalidCompanyException("Company '" + sCompany + "' was not found.");
            DG.Environment.Common.Company = sCompany;
            DG.Environment.Common.CompanyName = rs.FieldValueString("CompanyName");
            DG.Environment.Common.CompanyDatabase = rs.FieldValueString("DBName");
            DG.Environment.Common.CompanyDatabaseTypeID = rs.FieldValueInt("DBTypeID");
            DG.Environment.Common.CompanyDatabaseType = rs.FieldValueString("DBType");
            Connection.CloseResults(rs);
        }

        /// <summary>Lists and lookups show only the user's branches when the company uses branches and filters by them.</summary>
        public static bool FilterByBranches
        {
            // Both G/L settings must be true, and the second is not read when UseBranches is
            // false.
            get { return GetRegValueEZBool(REG_SUBKEY_ENUM.cGL, "UseBranches") && GetRegValueEZBool(REG_SUBKEY_ENUM.cGL, "FilterBranchData"); }
        }

        /// <summary>The branch a record takes from its customer: none for a customer shown in all branches.</summary>
        public static int ResolveBranchID(int iBranchID, bool bShowInAllBranches)
        {
            // With bShowInAllBranches set, branch 5 gives IDNull (0); otherwise 5 stays 5.
            return bShowInAllBranches ? Basic.IDNull : iBranchID;
        }

        /// <summary>True when the database holds an ActivityLog table.</summary>
        public static bool ActivityLogExists
        {
            // Looks only at the table name, in any schema of the current database.
            get { return Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ActivityLog'") > 0; }
        }

        /// <summary>Ends the program's use of the database.</summary>
        public static void EAShutDown()
        {
            // Clears the rights dictionary before the connections close; this call does not empty
            // the CacheTable members.
            Cache.Clear();
            Connection.CloseConnections();
        }

        /// <summary>
        /// Every filter statement is bound to the same three key values. The dialog type goes
        /// through Convert.ToString, so an enum is stored by its name and a number by its digits.
        /// </summary>
        private static SQLString FilterSQL(string sSQL, object oDialogType, string sName)
        {
            var sql = new SQLString(sSQL);
            sql.addString("@DialogType", Convert.ToString(oDialogType));
            sql.addString("@UserID", DG.Environment.Common.AppUserName ?? "");
            sql.addString("@FilterName", sName);
            return sql;
        }

        /// <summary>
        /// A saved filter is identified by dialog type, the program's user and filter name, so each
        /// user keeps separate filters.
        /// </summary>
        private const string FILTER_KEY = "WHERE DialogType = [@DialogType] AND UserID = [@UserID] AND FilterName = [@FilterName]";

        /// <summary>Saves a named filter of a list (CoListFilters) for the program's user.</summary>
        public static void AddListFilter(object oDialogType, string sName, string sWhere, string sFilterXML)
        {
            // Both forms of the filter are kept: the ready WHERE text and the XML.
            var sql = FilterSQL("INSERT INTO CoListFilters (DialogType, UserID, FilterName, WhereClause, FilterXML) " +
                "VALUES ([@DialogType], [@UserID], [@FilterName], [@Where], [@Filter])", oDialogType, sName);
            sql.addString("@Where", sWhere);
            sql.addString("@Filter", sFilterXML);
            Connection.ExecuteSQLString(sql);
        }

        public static void UpdateListFilter(object oDialogType, string sName, string sWhere, string sFilterXML)
        {
            // Renaming to the same name, so only the WHERE text and the XML change.
            UpdateFilterName(oDialogType, sName, sName, sWhere, sFilterXML);
        }

        public static void UpdateFilterName(object oDialogType, string sOldName, string sNewName, string sWhere, string sFilterXML)
        {
            // The old name selects the row, and the new name replaces it in the same statement.
            var sql = FilterSQL("UPDATE CoListFilters SET FilterName = [@NewName], WhereClause = [@Where], FilterXML = [@Filter] " + FILTER_KEY, oDialogType, sOldName);
            sql.addString("@NewName", sNewName);
            sql.addString("@Where", sWhere);
            sql.addString("@Filter", sFilterXML);
            Connection.ExecuteSQLString(sql);
        }

        public static void DeleteListFilter(object oDialogType, string sName)
        {
            // Removes only the program's user's filter of that name for that dialog type.
            Connection.ExecuteSQLString(FilterSQL("DELETE FROM CoListFilters " + FILTER_KEY, oDialogType, sName));
        }
        #endregion

        #region GL account protection
        /// <summary>
        /// Which GL account types a table's account column accepts (GLAcctProtections: TableName, ColumnName,
        /// AcctProtectionTypeID, Prompt; GLAcctProtectionAccountTypes: AcctProtectionTypeID, AccountTypeID;
        /// GLAccountTypes: AccountTypeID, AccountType; GLAccounts: GLAccountID, AccountTypeID).
        /// </summary>
        public class CoGLAcctProtection
        {
            public class AccountTypeInfo
            {
                public int AccountTypeID;
                public string AccountType = "";
            }

            /// <summary>
            /// IDNull after Load means the column is not protected, and AccountTypes is then empty.
            /// </summary>
            public int AcctProtectionTypeID = Basic.IDNull;
            /// <summary>How a wrong account is met: 1 refuse, 2 warn and let the user go on.</summary>
            public int Prompt = 1;
            public string TableName = "", ColumnName = "";
            public List<AccountTypeInfo> AccountTypes = new List<AccountTypeInfo>();

            public void Load(string sTable, string sColumn) { Load(sTable, sColumn, 0, null); }
            public void Load(string sTable, string sColumn, int iForm) { Load(sTable, sColumn, iForm, null); }

            public void Load(string sTable, string sColumn, int iForm, string sProtection)
            {
                // Resets the key and the type list before querying, so a reused instance drops the
                // previous column's types.
                TableName = sTable ?? ""; ColumnName = sColumn ?? "";
                AccountTypes.Clear();
                AcctProtectionTypeID = Basic.IDNull;
                var sql = new SQLString("SELECT AcctProtectionTypeID, Prompt FROM GLAcctProtections WHERE TableName = [@Table] AND ColumnName = [@Column]");
                sql.addString("@Table", TableName);
                sql.addString("@Column", ColumnName);
                Results rs;
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    AcctProtectionTypeID = rs.FieldValueInt("AcctProtectionTypeID");
                    Prompt = rs.FieldValueInt("Prompt");
                }
                Connection.CloseResults(rs);
                // With no protection row, Load stops with an empty list, which makes Validate
                // accept any account.
                if (AcctProtectionTypeID == Basic.IDNull) return;
                // The allowed types are kept sorted by name, which is the order Validate lists
                // them in its message.
                sql = new SQLString("SELECT t.AccountTypeID, t.AccountType FROM GLAcctProtectionAccountTypes p " +
                    "INNER JOIN GLAccountTypes t ON t.AccountTypeID = p.AccountTypeID WHERE p.AcctProtectionTypeID = [@ID] ORDER BY t.AccountType");
                sql.addInt("@ID", AcctProtectionTypeID);
                Connection.ExecuteSQLStringWithRs(sql, out rs);
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    AccountTypes.Add(new AccountTypeInfo { AccountTypeID = rs.FieldValueInt(0), AccountType = rs.FieldValueString(1) });
                Connection.CloseResults(rs);
            }

            /// <summary>True when the account's type is one the column accepts (or the column is not protected).</summary>
            public bool Validate(int iGLAccountID, ref string sMsg, ref int iPrompt, int iFormID)
            {
                // An unprotected column, or an account of IDNull, is accepted without a query.
                if (AccountTypes.Count == 0 || iGLAccountID == Basic.IDNull) return true;
                var sql = new SQLString("SELECT AccountTypeID FROM GLAccounts WHERE GLAccountID = [@ID]");
                sql.addInt("@ID", iGLAccountID);
                int iType = Connection.GetSingleDBValueNZInt(sql);
                // The account is accepted when its type matches any allowed type. Otherwise the
                // message lists every allowed name, such as "(Asset, Expense)", and iPrompt gets
                // this protection's Prompt.
                if (AccountTypes.Exists(t => t.AccountTypeID == iType)) return true;
                sMsg = "The account is not one of the account types allowed here (" +
                    string.Join(", ", AccountTypes.ConvertAll(t => t.AccountType).ToArray()) + ").";
                iPrompt = Prompt;
                return false;
            }
        }
        #endregion

        #region Check-out
        /// <summary>
        /// Checks a record out to the program's user. False when someone else holds it: sCheckedOutBy and
        /// dtCheckOutDate then tell who and since when.
        /// </summary>
        public static bool CheckOut(int iTableID, int iRecordID, ref string sCheckedOutBy, ref DateTime dtCheckOutDate)
        {
            // The program's user, or empty text when none is set, is both the holder checked
            // against and the one written.
            string sUser = DG.Environment.Common.AppUserName ?? "";
            var sel = new SQLString("SELECT UserID, CheckOutDate FROM CoCheckedOut WHERE TableID = [@Table] AND RecordID = [@ID]");
            sel.addInt("@Table", iTableID);
            sel.addInt("@ID", iRecordID);
            Results rs;
            if (Connection.ExecuteSQLStringWithRs(sel, out rs))
            {
                string sBy = rs.FieldValueString("UserID");
                DateTime dt = rs.FieldValueDateTime("CheckOutDate");
                Connection.CloseResults(rs);
                // A hold by the same user, compared without case, counts as success and leaves its
                // check-out date as it is.
                if (string.Equals(sBy, sUser, StringComparison.OrdinalIgnoreCase)) return true;
                sCheckedOutBy = sBy; dtCheckOutDate = dt;
                return false;
            }
            var ins = new SQLStatement("CoCheckedOut");
            ins.addInt("TableID", iTableID);
            ins.addInt("RecordID", iRecordID);
            ins.addString("UserID", sUser);
            // The date comes from the database server's clock through GETDATE(), not the client's.
            ins.addPreparedString("CheckOutDate", "GETDATE()");
            try { Connection.ExecuteStatement(ins, SQLStatement.StatementType.Insert, false); }
            catch (Exception)
            {
                // Another session checked it out between the read and the insert.
                if (Connection.ExecuteSQLStringWithRs(sel, out rs))
                {
                    // The outputs are filled only when the winner's row can be read again; false
                    // is returned either way.
                    sCheckedOutBy = rs.FieldValueString("UserID"); dtCheckOutDate = rs.FieldValueDateTime("CheckOutDate");
                    Connection.CloseResults(rs);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes the enum's number as the TableID, so CONTRACTS is 4.
        /// </summary>
        public static bool CheckOut(CHECKEDOUT_ENUM eTable, int iRecordID, ref string sCheckedOutBy, ref DateTime dtCheckOutDate)
        {
            return CheckOut((int)eTable, iRecordID, ref sCheckedOutBy, ref dtCheckOutDate);
        }

        /// <summary>Releases a record the program's user checked out (any user's hold when bOwnOnly is false).</summary>
        public static void CheckIn(int iTableID, int iRecordID, bool bOwnOnly)
        {
            var del = new SQLString("DELETE FROM CoCheckedOut WHERE TableID = [@Table] AND RecordID = [@ID]");
            del.addInt("@Table", iTableID);
            del.addInt("@ID", iRecordID);
            // With bOwnOnly, a hold by another user is left in place and the delete changes
            // nothing.
            if (bOwnOnly) { del.Append("AND UserID = [@User]"); del.addString("@User", DG.Environment.Common.AppUserName ?? ""); }
            Connection.ExecuteSQLString(del);
        }

        /// <summary>
        /// The short overloads release only the program's user's own hold.
        /// </summary>
        public static void CheckIn(int iTableID, int iRecordID) { CheckIn(iTableID, iRecordID, true); }
        public static void CheckIn(CHECKEDOUT_ENUM eTable, int iRecordID) { CheckIn((int)eTable, iRecordID, true); }
        public static void CheckIn(CHECKEDOUT_ENUM eTable, int iRecordID, bool bOwnOnly) { CheckIn((int)eTable, iRecordID, bOwnOnly); }

        /// <summary>True when another user holds the record.</summary>
        public static bool DBCCheckedOut(int iTableID, int iRecordID)
        {
            // A hold by the program's user itself does not count, so this is false for the user's
            // own check-out.
            var sel = new SQLString("SELECT COUNT(*) FROM CoCheckedOut WHERE TableID = [@Table] AND RecordID = [@ID] AND UserID <> [@User]");
            sel.addInt("@Table", iTableID);
            sel.addInt("@ID", iRecordID);
            sel.addString("@User", DG.Environment.Common.AppUserName ?? "");
            return Connection.GetSingleDBValueInt(sel) > 0;
        }
        #endregion
    }
}
