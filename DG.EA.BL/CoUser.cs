using System;
using DG.DB;
using DG.DB.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A user of the company (CoUsers): password policy, the employee linked to it (SHAgents.UserID), its groups
    /// (CoUserGroups) and its own rights and denials (CoUserPermissions). Saved through CoLists.
    /// </summary>
    public class CoUser
    {
        public string UserID = "";
        public string UserName = "";
        /// <summary>The linked employee; -1 when none.</summary>
        public int AgentID = -1;
        public bool Active = true;
        public CoPermissions Permissions = new CoPermissions();
        public CoGroupTypes Groups = new CoGroupTypes();
        public bool RequireStrongPassword;
        public bool RequireLoginPasswordChange;
        /// <summary>Days a password stays valid; 0: no limit.</summary>
        public int PasswordAgeLimitDays;
        internal DateTime PasswordExpirationDate = Basic.DateNull;
        /// <summary>A password set since the load (null: unchanged), and the stored one of an imported user.</summary>
        internal string NewPassword;
        internal DGProtectedDataValue ImportedPassword;

        /// <summary>Loads the user of the open company.</summary>
        public void Load(string sUserID)
        {
            Load(sUserID, "");
        }

        /// <summary>
        /// Loads a user of another company's database for import: its rights are matched to this company's
        /// secured objects by name, its stored password comes along, the employee link does not.
        /// </summary>
        public void LoadForeign(string sUserID, string sDBName)
        {
            Load(sUserID, sDBName);
        }

        private void Load(string sUserID, string sDBName)
        {
            sUserID = (sUserID ?? "").Trim();
            var sql = new SQLString("SELECT * FROM " + CoPermissions.Table(sDBName, "CoUsers") + " WHERE UserID = [@UserID]");
            sql.addString("@UserID", sUserID);
            Results rs;
            if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                Connection.CloseResults(rs);
                throw new DG.Exceptions.InformationalException("User '" + sUserID + "' does not exist.");
            }
            UserID = rs.FieldValueString("UserID").Trim();
            UserName = rs.FieldValueString("UserName");
            Active = rs.FieldValueBool("Active");
            RequireStrongPassword = rs.FieldValueBool("RequireStrongPassword");
            RequireLoginPasswordChange = rs.FieldValueBool("RequireLoginPasswordChange");
            PasswordAgeLimitDays = rs.FieldValueInt("PasswordAgeLimitDays");
            PasswordExpirationDate = rs.FieldValueDateTime("PasswordExpirationDate");
            Connection.CloseResults(rs);
            NewPassword = null;

            AgentID = -1;
            ImportedPassword = null;
            if (string.IsNullOrEmpty(sDBName))
            {
                sql = new SQLString("SELECT AgentID FROM SHAgents WHERE UserID = [@UserID]");
                sql.addString("@UserID", UserID);
                object o = Connection.GetSingleDBValue(sql);
                if (o != null && !(o is DBNull)) AgentID = Convert.ToInt32(o);

                sql = new SQLString("SELECT SecuredObjectID, Rights, Denials FROM CoUserPermissions WHERE UserID = [@UserID]");
            }
            else
            {
                sql = new SQLString("SELECT Salt, Hash FROM " + CoPermissions.Table(sDBName, "ProtectedData") + " WHERE Category = [@Category] AND Name = [@UserID]");
                sql.addInt("@Category", (int)DGProtectedDataValue.enmCategory.UserPass);
                sql.addString("@UserID", UserID);
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                    ImportedPassword = new DGProtectedDataValue { Salt = rs.FieldValueString("Salt"), Hash = rs.FieldValueString("Hash") };
                Connection.CloseResults(rs);

                sql = new SQLString("SELECT o.SecuredObjectID, p.Rights, p.Denials FROM " + CoPermissions.Table(sDBName, "CoUserPermissions") + " p " +
                    "INNER JOIN " + CoPermissions.Table(sDBName, "CoSecuredObjects") + " f ON f.SecuredObjectID = p.SecuredObjectID " +
                    "INNER JOIN CoSecuredObjects o ON o.ObjectName = f.ObjectName WHERE p.UserID = [@UserID]");
            }
            sql.addString("@UserID", UserID);
            Permissions = CoPermissions.Read(sql);

            Groups = new CoGroupTypes();
            sql = new SQLString("SELECT GroupID FROM " + CoPermissions.Table(sDBName, "CoUserGroups") + " WHERE UserID = [@UserID] ORDER BY GroupID");
            sql.addString("@UserID", UserID);
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    Groups.Add(new CoGroupType { GroupID = rs.FieldValueString("GroupID").Trim(), GroupType = "U" });
            Connection.CloseResults(rs);
        }

        /// <summary>
        /// Sets a new password, saved with the user. Where the user or the system requires strong passwords, a
        /// password that is not strong (DG.Utils.PasswordUtils) is refused.
        /// </summary>
        public void PasswordSetAndValidate(string sPassword)
        {
            sPassword = sPassword ?? "";
            if ((RequireStrongPassword || Core.SystemRequiresStrongPassword) && !DG.Utils.PasswordUtils.ValidatePwd(sPassword))
                throw new DG.Exceptions.ValidationFieldValueException("The password is not strong enough. A strong password has at least " +
                    DG.Utils.PasswordUtils.MIN_STRONG_LENGTH + " characters, with upper-case and lower-case letters and a digit.");
            NewPassword = sPassword;
        }

        /// <summary>Sets the password age limit; bRestart starts it again from today (when a password is set).</summary>
        public void PasswordAgeLimitDaysSet(int iDays, bool bRestart)
        {
            PasswordAgeLimitDays = Math.Max(iDays, 0);
            if (bRestart)
                PasswordExpirationDate = PasswordAgeLimitDays > 0 ? DateTime.Now.Date.AddDays(PasswordAgeLimitDays) : Basic.DateNull;
        }
    }
}
