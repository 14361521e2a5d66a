/*
 * Loads, saves and deletes one rights template row in CoSystem..CoTemplates, together with its
 * rights in CoSystem..CoTemplatePermissions. Rights are kept there by ObjectName and translated
 * through this company's CoSecuredObjects: Load maps names to SecuredObjectIDs, and Save maps IDs
 * back to names. Every method trims the template name and treats null as empty.
 */
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A system template of rights (CoSystem..CoTemplates), shared by every company: its rights
    /// (CoSystem..CoTemplatePermissions) name the secured objects by ObjectName and are read as this company's
    /// SecuredObjectIDs. Loaded and saved through CoConnection.
    /// </summary>
    public class CoTemplate
    {
        public string Description = "";
        public bool Active = true;
        public bool UserDefined = true;
        public CoPermissions Permissions = new CoPermissions();

        internal void Load(string sTemplateName, bool bIncludePermissions)
        {
            sTemplateName = (sTemplateName ?? "").Trim();
            var sql = new SQLString("SELECT Description, Active, UserDefined FROM CoSystem..CoTemplates WHERE TemplateName = [@Name]");
            sql.addString("@Name", sTemplateName);
            Results rs;
            // No result means there is no template by that name; the results are closed before the
            // throw.
            if (!Connection.ExecuteSQLStringWithRs(sql, out rs))
            {
                Connection.CloseResults(rs);
                throw new DG.Exceptions.InformationalException("Template '" + sTemplateName + "' does not exist.");
            }
            Description = rs.FieldValueString("Description");
            Active = rs.FieldValueBool("Active");
            UserDefined = rs.FieldValueBool("UserDefined");
            Connection.CloseResults(rs);

            // Permissions is replaced even when bIncludePermissions is false, which leaves it
            // empty.
            Permissions = new CoPermissions();
            if (bIncludePermissions)
            {
                // The inner join drops any right whose ObjectName has no secured object in this
                // company.
                sql = new SQLString("SELECT o.SecuredObjectID, p.Rights FROM CoSystem..CoTemplatePermissions p " +
                    "INNER JOIN CoSecuredObjects o ON o.ObjectName = p.ObjectName WHERE p.TemplateName = [@Name]");
                sql.addString("@Name", sTemplateName);
                Permissions = CoPermissions.Read(sql);
            }
        }

        /// <summary>Saves the template under its name (trimmed; new when bInsert) with its rights.</summary>
        internal void Save(ref string sTemplateName, bool bInsert)
        {
            // The trimmed name is passed back to the caller through the ref parameter.
            sTemplateName = (sTemplateName ?? "").Trim();
            bool bStarted = false;
            Connection.BeginTrans("CoTemplate.Save", ref bStarted);
            try
            {
                var st = new SQLStatement("CoSystem..CoTemplates");
                st.addString("Description", Description);
                st.addBool("Active", Active);
                st.addBool("UserDefined", UserDefined);
                if (bInsert)
                {
                    st.addString("TemplateName", sTemplateName);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, false);
                }
                else
                {
                    st.Where.Append("TemplateName = [@Name]");
                    st.Where.addString("@Name", sTemplateName);
                    Connection.ExecuteStatement(st, SQLStatement.StatementType.Update);
                    // On update the old rights are deleted and all of Permissions is inserted
                    // again, so the stored rights end up matching the collection.
                    DeletePermissions(sTemplateName);
                }
                // A null Permissions saves no rights.
                foreach (CoPermission p in Permissions ?? new CoPermissions())
                {
                    // INSERT … SELECT turns the ID back into its ObjectName; an ID with no secured
                    // object inserts no row.
                    var sql = new SQLString("INSERT INTO CoSystem..CoTemplatePermissions (TemplateName, ObjectName, Rights) " +
                        "SELECT [@Name], ObjectName, [@Rights] FROM CoSecuredObjects WHERE SecuredObjectID = [@ID]");
                    sql.addString("@Name", sTemplateName);
                    sql.addInt("@Rights", p.Rights);
                    // int.Parse throws on a non-numeric SecuredObjectID, and that rolls back the
                    // whole save.
                    sql.addInt("@ID", int.Parse(p.SecuredObjectID));
                    Connection.Execute(sql);
                }
                Connection.CommitTrans("CoTemplate.Save", ref bStarted);
            }
            catch
            {
                Connection.RollbackTrans("CoTemplate.Save", bStarted);
                throw;
            }
        }

        internal static void Delete(string sTemplateName)
        {
            sTemplateName = (sTemplateName ?? "").Trim();
            // The rights are deleted before the template row.
            DeletePermissions(sTemplateName);
            var sql = new SQLString("DELETE FROM CoSystem..CoTemplates WHERE TemplateName = [@Name]");
            sql.addString("@Name", sTemplateName);
            Connection.Execute(sql);
        }

        private static void DeletePermissions(string sTemplateName)
        {
            var sql = new SQLString("DELETE FROM CoSystem..CoTemplatePermissions WHERE TemplateName = [@Name]");
            sql.addString("@Name", sTemplateName);
            Connection.Execute(sql);
        }
    }
}
