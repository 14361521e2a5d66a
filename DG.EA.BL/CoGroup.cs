/*
 * Reads, writes and deletes a user group together with its permission rights, its member users and
 * its per-dialog rights. Load fills the public fields from the open company's tables or, given a
 * database name, from another company's. In that case it maps the other company's secured objects
 * to this one by ObjectName. Save and Delete run inside one transaction each, clearing the group's
 * detail rows before rewriting or dropping them. ReadDialogRights unpacks each stored rights
 * bitmask into one flag per right, and Save folds those flags back into a single mask per dialog.
 */
using System.Collections;
using System.Collections.Generic;
using DG.DB;
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>
    /// A user group (CoGroups) with its rights (CoGroupPermissions), its users (CoUserGroups) and its field-level
    /// security rights per dialog (SHGroupDialogRights). Loaded and saved through CoConnection.
    /// </summary>
    public class CoGroup
    {
        /// <summary>The group type of a document line (SOOrderDetails.GroupTypeID): Line is a shipped item line.</summary>
        public enum Type : byte
        {
            Line = 1
        }

        public string Description = "";
        public bool Active = true;
        /// <summary>
        /// Load replaces this list wholesale. Save writes one CoGroupPermissions row per entry, and
        /// a null list saves none.
        /// </summary>
        public CoPermissions Permissions = new CoPermissions();
        public CoStrings Users = new CoStrings();
        /// <summary>
        /// Per secured dialog (SHInterfaceObjects.InterfaceObjectID): its rights (SHInterfaceObjectRights.RightValue,
        /// a long) and whether the group holds each (bool).
        /// </summary>
        public Dictionary<int, SortedList> DialogRights = new Dictionary<int, SortedList>();

        /// <summary>Loads a group of the open company ("") or of another company's database.</summary>
        internal void Load(string sGroupID, string sDBName)
        {
            // Trimmed so that padded IDs match the stored key. A null ID is treated as empty.
            sGroupID = (sGroupID ?? "").Trim();
            var sql = new SQLString("SELECT Description, Active FROM " + CoPermissions.Table(sDBName, "CoGroups") + " WHERE GroupID = [@GroupID]");
            sql.addString("@GroupID", sGroupID);
            Results rs;
            // No row means the group does not exist in that database. The results are closed
            // before the throw.
            if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                Connection.CloseResults(rs);
                throw new DG.Exceptions.InformationalException("Group '" + sGroupID + "' does not exist.");
            }
            Description = rs.FieldValueString("Description");
            Active = rs.FieldValueBool("Active");
            Connection.CloseResults(rs);

            // Another company's rights are matched to this company's secured objects by name.
            sql = new SQLString(string.IsNullOrEmpty(sDBName)
                ? "SELECT SecuredObjectID, Rights FROM CoGroupPermissions WHERE GroupID = [@GroupID]"
                : "SELECT o.SecuredObjectID, p.Rights FROM " + CoPermissions.Table(sDBName, "CoGroupPermissions") + " p " +
                  "INNER JOIN " + CoPermissions.Table(sDBName, "CoSecuredObjects") + " f ON f.SecuredObjectID = p.SecuredObjectID " +
                  "INNER JOIN CoSecuredObjects o ON o.ObjectName = f.ObjectName WHERE p.GroupID = [@GroupID]");
            sql.addString("@GroupID", sGroupID);
            // Secured objects of the other company that have no same-named object here drop out of
            // the inner join, so their rights are not loaded.
            Permissions = CoPermissions.Read(sql);

            // A fresh list, so members of a group loaded earlier do not linger. IDs are trimmed
            // and arrive in UserID order.
            Users = new CoStrings();
            sql = new SQLString("SELECT UserID FROM " + CoPermissions.Table(sDBName, "CoUserGroups") + " WHERE GroupID = [@GroupID] ORDER BY UserID");
            sql.addString("@GroupID", sGroupID);
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    Users.Add(rs.FieldValueString("UserID").Trim());
            Connection.CloseResults(rs);

            // Like Permissions and Users, the dialog rights are replaced wholesale rather than
            // merged.
            DialogRights = ReadDialogRights(sGroupID, sDBName);
        }

        /// <summary>
        /// The rights of every secured dialog: those the group holds, or (sGroupID null) those a new group gets.
        /// </summary>
        internal static Dictionary<int, SortedList> ReadDialogRights(string sGroupID, string sDBName)
        {
            var dr = new Dictionary<int, SortedList>();
            Results rs;
            // Every dialog with field-level security gets an entry first, even one that has no
            // rights rows, so the result covers all such dialogs.
            if (Connection.GetResults("SELECT InterfaceObjectID FROM SHInterfaceObjects WHERE IsFieldLevelSecurityEnabled = 1", out rs))
                for (; rs.HasMoreRecords(); rs.MoveNext())
                    dr[rs.FieldValueInt("InterfaceObjectID")] = new SortedList();
            Connection.CloseResults(rs);

            // The LEFT JOIN keeps every right even when the group has no row for its dialog;
            // Rights is then null.
            var sql = new SQLString("SELECT r.InterfaceObjectID, r.RightValue, r.IsDefault, g.Rights FROM SHInterfaceObjectRights r " +
                "LEFT JOIN " + CoPermissions.Table(sDBName, "SHGroupDialogRights") + " g ON g.InterfaceObjectID = r.InterfaceObjectID AND g.GroupID = [@GroupID]");
            sql.addString("@GroupID", sGroupID ?? "");
            if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                for (; rs.HasMoreRecords(); rs.MoveNext())
                {
                    SortedList sl;
                    // Rights of dialogs without field-level security are skipped, because they
                    // have no entry in dr.
                    if (!dr.TryGetValue(rs.FieldValueInt("InterfaceObjectID"), out sl)) continue;
                    long lRight = System.Convert.ToInt64(rs.FieldValue("RightValue"));
                    // For an existing group, a right is held only when all of its bits are set.
                    // Rights 6 with RightValue 4 gives 6 & 4 = 4, so it is held; with RightValue 1
                    // it gives 0, so it is not. A null Rights means not held.
                    sl[lRight] = sGroupID == null ? rs.FieldValueBool("IsDefault")
                        : !rs.FieldValueIsNull("Rights") && (System.Convert.ToInt64(rs.FieldValue("Rights")) & lRight) == lRight;
                }
            Connection.CloseResults(rs);
            return dr;
        }

        /// <summary>Saves the group under sGroupID (new when bInsert); its users only when bIncludeUsers.</summary>
        internal void Save(string sGroupID, bool bInsert, bool bIncludeUsers)
        {
            sGroupID = (sGroupID ?? "").Trim();
            bool bStarted = false;
            // One transaction covers the header and every detail row. If any step fails,
            // everything is rolled back and the exception is rethrown.
            Connection.BeginTrans("CoGroup.Save", ref bStarted);
            try
            {
                var st = new SQLStatement("CoGroups");
                st.addString("Description", Description);
                st.addBool("Active", Active);
                if (bInsert)
                {
                    st.addString("GroupID", sGroupID);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
                }
                else
                {
                    st.Where.Append("GroupID = [@GroupID]");
                    st.Where.addString("@GroupID", sGroupID);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Update);
                    // On update, the old detail rows are deleted before the inserts below, which
                    // would otherwise add duplicate rows. Memberships are removed only when
                    // bIncludeUsers is set.
                    DeleteDetails(sGroupID, bIncludeUsers);
                }
                SQLString sql;
                foreach (CoPermission p in Permissions ?? new CoPermissions())
                {
                    sql = new SQLString("INSERT INTO CoGroupPermissions (GroupID, SecuredObjectID, Rights) VALUES ([@GroupID], [@ID], [@Rights])");
                    sql.addString("@GroupID", sGroupID);
                    // SecuredObjectID is held as text and must parse as an integer. A non-numeric
                    // value throws, which rolls the whole save back.
                    sql.addInt("@ID", int.Parse(p.SecuredObjectID));
                    sql.addInt("@Rights", p.Rights);
                    Connection.Execute(sql);
                }
                // Without bIncludeUsers the Users list is ignored, and on update the existing
                // memberships stay as they were.
                if (bIncludeUsers)
                    foreach (string sUser in Users ?? new CoStrings())
                    {
                        sql = new SQLString("INSERT INTO CoUserGroups (UserID, GroupID) VALUES ([@UserID], [@GroupID])");
                        sql.addString("@UserID", sUser.Trim());
                        sql.addString("@GroupID", sGroupID);
                        Connection.Execute(sql);
                    }
                foreach (KeyValuePair<int, SortedList> kv in DialogRights ?? new Dictionary<int, SortedList>())
                {
                    // The flags fold back into one bitmask: rights 1 and 4 held and 2 not held
                    // give 1 | 4 = 5. A dialog with no rights held is still written, with 0.
                    long lRights = 0;
                    foreach (DictionaryEntry de in kv.Value)
                        if ((bool)de.Value) lRights |= (long)de.Key;
                    sql = new SQLString("INSERT INTO SHGroupDialogRights (GroupID, InterfaceObjectID, Rights) VALUES ([@GroupID], [@ID], [@Rights])");
                    sql.addString("@GroupID", sGroupID);
                    sql.addInt("@ID", kv.Key);
                    sql.addPreparedString("@Rights", lRights.ToString());
                    Connection.Execute(sql);
                }
                Connection.CommitTrans("CoGroup.Save", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("CoGroup.Save", bStarted);
                throw;
            }
        }

        /// <summary>Deletes a group with its rights, memberships and dialog rights.</summary>
        internal static void Delete(string sGroupID)
        {
            sGroupID = (sGroupID ?? "").Trim();
            bool bStarted = false;
            Connection.BeginTrans("CoGroup.Delete", ref bStarted);
            try
            {
                // Detail rows are deleted before the CoGroups row, all in one transaction, so a
                // failure leaves the group and its rows in place.
                DeleteDetails(sGroupID, true);
                var sql = new SQLString("DELETE FROM CoGroups WHERE GroupID = [@GroupID]");
                sql.addString("@GroupID", sGroupID);
                Connection.Execute(sql);
                Connection.CommitTrans("CoGroup.Delete", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("CoGroup.Delete", bStarted);
                throw;
            }
        }

        private static void DeleteDetails(string sGroupID, bool bUsers)
        {
            // Memberships are deleted only when bUsers is set. Save passes bIncludeUsers here, so
            // an update that does not save users keeps them.
            foreach (string sTable in bUsers ? new[] { "CoGroupPermissions", "SHGroupDialogRights", "CoUserGroups" } : new[] { "CoGroupPermissions", "SHGroupDialogRights" })
            {
                var sql = new SQLString("DELETE FROM " + sTable + " WHERE GroupID = [@GroupID]");
                sql.addString("@GroupID", sGroupID);
                Connection.Execute(sql);
            }
        }
    }
}
