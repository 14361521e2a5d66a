using System;

namespace DG.DB.Utils
{
    /// <summary>Database helpers shared by the screens.</summary>
    public static class General
    {
        /// <summary>The database server's clock.</summary>
        public static DateTime GetServerDate()
        {
            return Connection.GetSingleDBValueDateTime("SELECT GETDATE()");
        }

        /// <summary>
        /// True when no row of sTable matching sWhere other than the record with ID iOwnID (sField = iOwnID) exists.
        /// Pass Basic.IDNull for a record not yet saved.
        /// </summary>
        public static bool ValidateUnique(string sField, string sTable, string sWhere, int iOwnID)
        {
            Results rs;
            Connection.GetResults("SELECT " + sField + " FROM " + sTable + " WHERE " + sWhere, out rs);
            try
            {
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    if (rs.FieldValueString(0).Trim() != iOwnID.ToString()) return false;   // the field may hold text
                return true;
            }
            finally { Connection.CloseResults(rs); }
        }

        /// <summary>
        /// False when a row of sTable matching sWhere holds sValue in sField (compared as SQL Server compares
        /// text: without case and without trailing blanks).
        /// </summary>
        public static bool ValidateUnique(string sField, string sTable, string sWhere, string sValue)
        {
            Results rs;
            Connection.GetResults("SELECT " + sField + " FROM " + sTable + " WHERE " + sWhere, out rs);
            try
            {
                string sWanted = (sValue ?? "").TrimEnd();
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    if (string.Equals(rs.FieldValueString(0).TrimEnd(), sWanted, StringComparison.OrdinalIgnoreCase)) return false;
                return true;
            }
            finally { Connection.CloseResults(rs); }
        }
    }
}
