using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>The rights of a user, group or template, one entry per secured object.</summary>
    public class CoPermissions : List<CoPermission>
    {
        /// <summary>The rows of sql (SecuredObjectID, Rights and, when selected, Denials).</summary>
        internal static CoPermissions Read(SQLString sql)
        {
            var ps = new CoPermissions();
            Results rs;
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                bool bDenials = rs.ColumnCount() > 2;
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    ps.Add(new CoPermission
                    {
                        SecuredObjectID = rs.FieldValueString("SecuredObjectID"),
                        Rights = rs.FieldValueInt("Rights"),
                        Denials = bDenials ? rs.FieldValueInt("Denials") : 0
                    });
            }
            Connection.CloseResults(rs);
            return ps;
        }

        /// <summary>A table of the open company ("") or of another company's database.</summary>
        internal static string Table(string sDBName, string sTable)
        {
            return string.IsNullOrEmpty(sDBName) ? sTable : "[" + sDBName.Replace("]", "]]") + "].." + sTable;
        }
    }
}
