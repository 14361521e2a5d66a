using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.DB;

namespace DG.Controls
{
    /// <summary>
    /// Field-level security: a control names the right it needs (a bit of the form's right field);
    /// the user holds it when one of the user's groups (CoUserGroups) was granted it for the form
    /// (SHGroupDialogRights on the form's SHInterfaceObjects row). Forms whose interface object is
    /// not enabled for field-level security are not restricted.
    /// </summary>
    public static class FieldLevelSecurity
    {
        private static readonly Dictionary<string, long?> _dctRights = new Dictionary<string, long?>(StringComparer.OrdinalIgnoreCase);

        public static bool IsUserAuthorized(long lRight, Form frm)
        {
            if (lRight == FieldLevelSecurityValues.Ignore || lRight == FieldLevelSecurityValues.NotSet || frm == null)
                return true;
            long? lGranted = GetFormRights(frm.GetType().Name);
            return lGranted == null || (lGranted.Value & lRight) == lRight;
        }

        /// <summary>The rights the current user holds on the form; null when the form is not secured.</summary>
        private static long? GetFormRights(string sFormName)
        {
            string sUser = DG.Environment.Common.AppUserName;
            string sKey = sUser + "|" + sFormName;
            long? lRights;
            lock (_dctRights)
                if (_dctRights.TryGetValue(sKey, out lRights))
                    return lRights;

            SQLString sql = new SQLString("SELECT o.InterfaceObjectID, r.Rights FROM SHInterfaceObjects o " +
                "LEFT JOIN SHGroupDialogRights r ON r.InterfaceObjectID = o.InterfaceObjectID " +
                "AND r.GroupID IN (SELECT GroupID FROM CoUserGroups WHERE UserID = [@UserID]) " +
                "WHERE o.FormName = [@FormName] AND o.IsFieldLevelSecurityEnabled = 1");
            sql.addString("@UserID", sUser);
            sql.addString("@FormName", sFormName);
            Results rs;
            lRights = null;
            if (Connection.GetResults(sql, out rs))
            {
                lRights = 0;
                while (rs.HasMoreRecords())
                {
                    if (!rs.FieldValueIsNull("Rights"))
                        lRights |= Convert.ToInt64(rs.FieldValue("Rights"));
                    rs.MoveNext();
                }
            }
            Connection.CloseResults(rs);
            lock (_dctRights)
                _dctRights[sKey] = lRights;
            return lRights;
        }
    }
}
