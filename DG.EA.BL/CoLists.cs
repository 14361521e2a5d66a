/*
 * Maintains CoUsers rows and the records tied to them: permissions, group memberships, the
 * SHAgents link and the stored password. Insert and update both build the CoUsers columns with
 * UserStatement and write the rest with SaveDetails. Update first clears the old details with
 * DeleteDetails so SaveDetails can rewrite them. Each public method trims the user ID first and
 * runs inside its own transaction, rolling back and rethrowing on any failure.
 */
using DG.DB;
using DG.DB.Utils;

namespace DG.EA.BL
{
    /// <summary>Saves and deletes users (CoUser) with their rights, groups, employee link and password.</summary>
    public static class CoLists
    {
        /// <summary>Adds a user with its rights, employee link and password, and its groups when bIncludeGroups.</summary>
        public static void Co_InsertUser(CoUser usr, bool bIncludeGroups)
        {
            // Passes false for bExistingGroupsOnly, so each group is inserted with the ID given.
            Co_InsertUser(usr, bIncludeGroups, false);
        }

        /// <summary>
        /// Adds a user; bExistingGroupsOnly (an import from another company) keeps only the groups of the same
        /// name that this company has.
        /// </summary>
        public static void Co_InsertUser(CoUser usr, bool bIncludeGroups, bool bExistingGroupsOnly)
        {
            // The object itself is trimmed, so the insert and every detail row use the same
            // trimmed ID.
            usr.UserID = usr.UserID.Trim();
            bool bStarted = false;
            Connection.BeginTrans("Co_InsertUser", ref bStarted);
            try
            {
                SQLStatement st = UserStatement(usr);
                // UserStatement leaves UserID out so the update can put it in the WHERE clause
                // instead; inserts add it here.
                st.addString("UserID", usr.UserID);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
                SaveDetails(usr, bIncludeGroups, bExistingGroupsOnly);
                Connection.CommitTrans("Co_InsertUser", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("Co_InsertUser", bStarted);
                throw;
            }
        }

        /// <summary>Saves a user's settings, rights, groups, employee link and (when set) new password.</summary>
        public static void Co_UpdateUser(CoUser usr)
        {
            usr.UserID = usr.UserID.Trim();
            bool bStarted = false;
            Connection.BeginTrans("Co_UpdateUser", ref bStarted);
            try
            {
                SQLStatement st = UserStatement(usr);
                st.Where.Append("UserID = [@UserID]");
                st.Where.addString("@UserID", usr.UserID);
                Connection.ExecuteStatement(st, SQLStatement.StatementType.Update);
                // Old rights, groups and agent link are cleared and rewritten in full, with groups
                // always included and never filtered. The stored password is left alone unless
                // SaveDetails sets a new one.
                DeleteDetails(usr.UserID);
                SaveDetails(usr, true, false);
                Connection.CommitTrans("Co_UpdateUser", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("Co_UpdateUser", bStarted);
                throw;
            }
        }

        /// <summary>Deletes a user with its rights, groups, employee link and stored password.</summary>
        public static void Co_DeleteUser(string sUserID)
        {
            // A null ID is treated as empty rather than throwing at Trim.
            sUserID = (sUserID ?? "").Trim();
            bool bStarted = false;
            Connection.BeginTrans("Co_DeleteUser", ref bStarted);
            try
            {
                // Dependent rows go first, then the password entry under the UserPass category
                // named by the user ID, and the CoUsers row last.
                DeleteDetails(sUserID);
                var sql = new SQLString("DELETE FROM ProtectedData WHERE Category = [@Category] AND Name = [@UserID]");
                sql.addInt("@Category", (int)DGProtectedDataValue.enmCategory.UserPass);
                sql.addString("@UserID", sUserID);
                Connection.Execute(sql);
                sql = new SQLString("DELETE FROM CoUsers WHERE UserID = [@UserID]");
                sql.addString("@UserID", sUserID);
                Connection.Execute(sql);
                Connection.CommitTrans("Co_DeleteUser", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("Co_DeleteUser", bStarted);
                throw;
            }
        }

        private static SQLStatement UserStatement(CoUser usr)
        {
            var st = new SQLStatement("CoUsers");
            st.addString("UserName", usr.UserName);
            st.addBool("Active", usr.Active);
            st.addBool("RequireStrongPassword", usr.RequireStrongPassword);
            st.addBool("RequireLoginPasswordChange", usr.RequireLoginPasswordChange);
            st.addInt("PasswordAgeLimitDays", usr.PasswordAgeLimitDays);
            st.addDateTime("PasswordExpirationDate", usr.PasswordExpirationDate);
            return st;
        }

        /// <summary>Removes the user's rights, group memberships and employee link (saved again after).</summary>
        private static void DeleteDetails(string sUserID)
        {
            foreach (string s in new[] { "DELETE FROM CoUserPermissions WHERE UserID = [@UserID]",
                                         "DELETE FROM CoUserGroups WHERE UserID = [@UserID]",
                                         "UPDATE SHAgents SET UserID = NULL WHERE UserID = [@UserID]" })
            {
                var sql = new SQLString(s);
                sql.addString("@UserID", sUserID);
                Connection.Execute(sql);
            }
        }

        private static void SaveDetails(CoUser usr, bool bIncludeGroups, bool bExistingGroupsOnly)
        {
            SQLString sql;
            // A null permission or group collection counts as empty.
            foreach (CoPermission p in usr.Permissions ?? new CoPermissions())
            {
                sql = new SQLString("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights, Denials) VALUES ([@UserID], [@ID], [@Rights], [@Denials])");
                sql.addString("@UserID", usr.UserID);
                // SecuredObjectID is held as a string and parsed to an int here. A non-numeric
                // value throws, and the calling method's transaction rolls back.
                sql.addInt("@ID", int.Parse(p.SecuredObjectID));
                sql.addInt("@Rights", p.Rights);
                sql.addInt("@Denials", p.Denials);
                Connection.Execute(sql);
            }
            if (bIncludeGroups)
                foreach (CoGroupType g in usr.Groups ?? new CoGroupTypes())
                {
                    // The INSERT ... SELECT form adds a row only when CoGroups has that GroupID,
                    // so an unknown group is skipped without error. The VALUES form inserts it
                    // regardless.
                    sql = new SQLString(bExistingGroupsOnly
                        ? "INSERT INTO CoUserGroups (UserID, GroupID) SELECT [@UserID], GroupID FROM CoGroups WHERE GroupID = [@GroupID]"
                        : "INSERT INTO CoUserGroups (UserID, GroupID) VALUES ([@UserID], [@GroupID])");
                    sql.addString("@UserID", usr.UserID);
                    sql.addString("@GroupID", g.GroupID.Trim());
                    Connection.Execute(sql);
                }
            // Only a positive AgentID links an agent. On insert, any user already linked to that
            // agent is replaced.
            if (usr.AgentID > 0)
            {
                sql = new SQLString("UPDATE SHAgents SET UserID = [@UserID] WHERE AgentID = [@AgentID]");
                sql.addString("@UserID", usr.UserID);
                sql.addInt("@AgentID", usr.AgentID);
                Connection.Execute(sql);
            }
            // A new password wins over an imported one. With both null, the existing stored
            // password is kept.
            if (usr.NewPassword != null)
                DGProtectedData.Instance.Set(DGProtectedDataValue.enmCategory.UserPass, usr.UserID, usr.NewPassword);
            else if (usr.ImportedPassword != null)
                DGProtectedData.Instance.Set(DGProtectedDataValue.enmCategory.UserPass, usr.UserID, usr.ImportedPassword);
        }
    }
}
