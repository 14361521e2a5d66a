using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;

namespace eaAddIns.Tests
{
    /// <summary>What the test classes share: rows they seed, keys that keep their rows apart, a form's control by name.</summary>
    static class TestUtils
    {
        /// <summary>Runs the INSERT and gives the ID it made.</summary>
        internal static int Seed(string sSQL) { Connection.Execute(sSQL); return Connection.GetSingleDBValueInt("SELECT LAST_INSERT_ID()"); }

        internal static string Key() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>Gives the user the rights (bits) on a secured object, in place of what the user held.</summary>
        internal static void Grant(string sUser, string sObject, int iRights)
        {
            Connection.Execute("DELETE FROM CoUserPermissions WHERE UserID = '" + sUser + "' AND SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "')");
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT '" + sUser + "', SecuredObjectID, " + iRights + " FROM CoSecuredObjects WHERE ObjectName = '" + sObject + "'");
            DG.DB.Utils.Core.Cache.Clear();
        }

        internal static C Find<C>(Form frm, string sName) where C : Control { return (C)frm.Controls.Find(sName, true).First(); }
    }
}
