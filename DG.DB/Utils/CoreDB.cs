/*
 * Keeps name/value settings as text in the system database's CoSystemRegValues table and reads
 * company values from a named database's CoRegValues table. Writing and reading both use the
 * invariant culture, so a value stored by SetCoSystemRegValue converts back to the default's type
 * in GetCoSystemRegValue. Setting updates first and inserts only when no row changed.
 */
using System;
using System.Globalization;

namespace DG.DB.Utils.CoreDB
{
    /// <summary>Registry values of the system database (CoSystem..CoSystemRegValues: Name, Value) and of a named company database.</summary>
    public static class Methods
    {
        /// <summary>A system value in the type of the default given; the default when it is not set.</summary>
        public static object GetCoSystemRegValue(string sName, object oDefault)
        {
            var sql = new SQLString("SELECT Value FROM " + Connection.DefaultSystemDatabase + "..CoSystemRegValues WHERE Name = [@Name]");
            sql.addString("@Name", sName);
            object o = Connection.GetSingleDBValue(sql);
            // A DBNull result gives back the default unchanged.
            if (o is DBNull) return oDefault;
            if (oDefault == null || oDefault is string) return Results.ToStr(o);
            // The text is trimmed and converted to the default's type, e.g. a default of 0 with a
            // stored " 42 " gives the int 42; text that does not convert makes ChangeType throw.
            return Convert.ChangeType(Results.ToStr(o).Trim(), oDefault.GetType(), CultureInfo.InvariantCulture);
        }

        public static void SetCoSystemRegValue(string sName, object oValue)
        {
            string sDb = Connection.DefaultSystemDatabase;
            var upd = new SQLString("UPDATE " + sDb + "..CoSystemRegValues SET Value = [@Value] WHERE Name = [@Name]");
            upd.addString("@Name", sName);
            upd.addString("@Value", Convert.ToString(oValue, CultureInfo.InvariantCulture));
            // A nonzero row count means the name already existed, so no insert is needed.
            if (Connection.ExecuteSQLString(upd) > 0) return;
            var ins = new SQLStatement(sDb + "..CoSystemRegValues");
            ins.addString("Name", sName);
            ins.addString("Value", Convert.ToString(oValue, CultureInfo.InvariantCulture));
            // When the insert fails but the name is counted afterwards, another writer added it in
            // between and the error is swallowed; otherwise it is rethrown.
            try { Connection.ExecuteStatement(ins, SQLStatement.StatementType.Insert, false); }
            catch (Exception) { if (Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM " + sDb + "..CoSystemRegValues WHERE Name = " + Basic.SQLQuotedString(sName)) == 0) throw; }
        }

        /// <summary>A registry value of the company database sCompanyDB (CoRegValues), as text; DBNull when absent.</summary>
        public static object GetRegValue(string sCompanyDB, int iParentID, string sSubKey, string sName)
        {
            var sql = new SQLString("SELECT Value FROM [@DB]..CoRegValues WHERE ParentID = [@ParentID] AND SubKey = [@SubKey] AND Name = [@Name]");
            sql.addPreparedString("@DB", sCompanyDB);
            sql.addInt("@ParentID", iParentID);
            sql.addString("@SubKey", sSubKey);
            sql.addString("@Name", sName);
            object o = Connection.GetSingleDBValue(sql);
            // Unlike the system value, a found value is returned as text, not converted.
            return o is DBNull ? o : Results.ToStr(o);
        }
    }
}
