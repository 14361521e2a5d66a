/*
 * Runs the security dialog, which lists users, groups and system templates on three tabs. From it
 * the operator can add, edit, copy, delete and import entries, unlock locked users and switch a
 * system-wide strong-password rule on or off. Each list is filled by its own Retrieve method from
 * a database query. Each change goes through a properties or import dialog, then a business-layer
 * insert, update or delete, then a reload of that list. Selection survives reloads through
 * RememberSelection or AboutToDelete before the reload and RestoreSelection after it, or by
 * restoring a known name. Button enablement is recomputed by a per-list state method after reloads
 * and on list clicks and selection changes.
 */
using System;
using System.Windows.Forms;
using DG.Utils;
using DG.Utils.UI;
using DG.Utils.Conversion;
using DG.Resources;
using DG.Environment;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;

namespace eadmin
{
    public partial class frmSecurity : DG.Utils.UI.DGFormBase
    {

        /// <summary>
        /// Resource section name passed to the string lookups in this form, so captions and
        /// messages come from the same localized block.
        /// </summary>
        private const string ME_NAME = "frmSecurity";
        /// <summary>
        /// Column positions of the user list as built by FormSetup and filled by RetrieveUserInfo;
        /// index 3 is the Locked column that the right-click unlock check reads.
        /// </summary>
        private const int COL_USER_ID = 0, COL_USER_NAME = 1, COL_USER_ACTIVE = 2, COL_USER_LOCKED = 3;

        /// <summary>
        /// True only while frmSecurity_Load runs. Setting the checkbox there raises CheckedChanged,
        /// and this flag keeps that handler from writing the value it just loaded straight back to
        /// Core.
        /// </summary>
        private bool _bLoading;
        private int SSTab1PreviousTab;

        public frmSecurity()
        {
            InitializeComponent();
            // Captions are localized right after the designer builds the controls, replacing the
            // bracketed placeholder texts that InitializeComponent assigns.
            Localize();
            SSTab1PreviousTab = SSTab1.SelectedIndex;
        }

        public void Init(Form frmParent)
        {
        }

        private void RetrieveTemplateInfo()
        {
            Results results = null;
            string sTemplateName = string.Empty;
            bool isUserDefined = false;

            // The list is emptied first so a reload after an add, edit or delete shows only the
            // current rows, with no duplicates.
            lstTemplates.Rows.Clear();
            // Templates come from the fixed CoSystem database, whereas groups and users are read
            // from the company database named at run time.
            if (Connection.GetResults("SELECT TemplateName, Description, Active, UserDefined FROM CoSystem..CoTemplates", out results))
            {
                while (results.HasMoreRecords())
                {
                    // The trimmed name is both the row key, which RestoreSelection(name) looks up,
                    // and the first visible field.
                    sTemplateName = results.FieldValueString("TemplateName").Trim();
                    isUserDefined = results.FieldValueBool("UserDefined");
                    lstTemplates.RowAdd(sTemplateName);
                    lstTemplates.FieldAdd(sTemplateName);
                    lstTemplates.FieldAdd(results.FieldValueString("Description"));
                    lstTemplates.FieldAdd(results.FieldValueBool("Active"));
                    // Fields are added in the column order set by FormSetup. Index 3 holds
                    // UserDefined, which SetTemplateButtonState and cmdDeleteTemplate_Click
                    // compare against the text Yes.
                    lstTemplates.FieldAdd(isUserDefined);
                    lstTemplates.RowCommit();
                    results.MoveNext();
                }
            }
            // Closed outside the if, so it also runs when the query failed and results may still
            // be null.
            Connection.CloseResults(results);
        }

        private void SetTemplateButtonState()
        {

            // Edit is only offered for exactly one selected row; with none or several it is
            // disabled and its caption is reset to Edit.
            if (lstTemplates.SelectedRows.Count == 1)
            {
                cmdEditTemplate.Enabled = true;
                if (lstTemplates.SelectedRows.Count > 0)
                {
                    if (lstTemplates.Rows[lstTemplates.SelectedRows[0].Index].Selected)
                    {
                        // Fields[3] is the UserDefined column. A row whose text isn't Yes gets the
                        // View caption, which cmdEditTemplate_Click turns into a read-only dialog:
                        // a built-in template shows View, a user-made one shows Edit.
                        if (lstTemplates.Rows[lstTemplates.SelectedRows[0].Index].Fields[3].Text != "Yes")
                        {
                            cmdEditTemplate.Text = DG.Resources.Strings.ControlStringGet("frmSecurity", "View", cmdEditTemplate);
                        }
                        else
                        {
                            cmdEditTemplate.Text = DG.Resources.Strings.ControlStringGet("frmSecurity", "Edit", cmdEditTemplate, Ops.Lower);
                        }
                    }
                    else
                    {
                        cmdEditTemplate.Enabled = false;
                        cmdEditTemplate.Text = DG.Resources.Strings.ControlStringGet("frmSecurity", "Edit", cmdEditTemplate, Ops.Lower);
                    }
                }
            }
            else
            {
                cmdEditTemplate.Enabled = false;
                cmdEditTemplate.Text = DG.Resources.Strings.ControlStringGet("frmSecurity", "Edit", cmdEditTemplate, Ops.Lower);
            }
            // Delete stays enabled for any non-empty selection, built-in templates included;
            // cmdDeleteTemplate_Click checks each row and only removes user-defined ones.
            cmdDeleteTemplate.Enabled = (lstTemplates.SelectedRows.Count > 0);

        }

        private void RetrieveGroupInfo()
        {

            Results results = null;
            string sGroupID = string.Empty;

            lstGroups.Rows.Clear();
            // [@CompanyDB] is a placeholder that addPreparedString replaces with the prepared
            // company database name, so the same query serves whichever company is open.
            SQLString sql = new SQLString("SELECT * FROM [@CompanyDB]..CoGroups");
            sql.addPreparedString("@CompanyDB", Basic.PrepareStringSQL(Common.CompanyDatabase));
            if (Connection.ExecuteSQLStringWithRs(sql, out results))
            {
                while (results.HasMoreRecords())
                {
                    // The trimmed GroupID becomes the row key, which the add and copy handlers
                    // pass to RestoreSelection after inserting.
                    sGroupID = results.FieldValueString("GroupID").Trim();
                    lstGroups.RowAdd(sGroupID);
                    lstGroups.FieldAdd(sGroupID);
                    lstGroups.FieldAdd(results.FieldValueString("Description"));
                    lstGroups.FieldAdd(results.FieldValueBool("Active"));
                    lstGroups.RowCommit();
                    results.MoveNext();
                }
            }
            // Runs whether or not the query succeeded.
            Connection.CloseResults(results);
        }

        private void SetGroupButtonState()
        {

            // Edit and copy work on a single group, so they need exactly one selected row; delete
            // handles any number.
            cmdEditGroup.Enabled = lstGroups.SelectedRows.Count == 1;
            cmdCopy.Enabled = lstGroups.SelectedRows.Count == 1;
            cmdDeleteGroup.Enabled = lstGroups.SelectedRows.Count > 0;

        }

        private void RetrieveUserInfo()
        {

            Results results = null;
            string sUserID = string.Empty;

            lstUsers.Rows.Clear();

            // Locked is derived per user from ProtectedDataFailures. Each failure row counts 1
            // while its EnabledAfter is still ahead of now (DATEDIFF in seconds is positive);
            // counts are summed per Name and any positive sum gives Locked = 1. The LEFT JOIN with
            // COALESCE gives 0 to users with no failure rows. Example: one row that ended an hour
            // ago and one ending in ten minutes sum to 1, so the user shows locked; once both
            // times pass it shows 0.
            SQLString sql = new SQLString(@" 
SELECT u.*, COALESCE(status.Locked, Convert(BIT,0)) AS Locked FROM [@CompanyDB]..CoUsers u
LEFT JOIN (
SELECT Name AS UserID, CONVERT(BIT,CASE WHEN SUM(COALESCE(der.Disabled,0)) > 0 THEN 1 ELSE 0 END) AS Locked FROM
(
	SELECT l.Name, CASE WHEN DATEDIFF(second, GETDATE(), l.EnabledAfter) > 0 THEN 1 ELSE 0 END AS Disabled
	FROM [@CompanyDB]..ProtectedDataFailures l	
) der
GROUP BY der.Name) status ON status.UserID = u.UserID");
            // Same database-name substitution as RetrieveGroupInfo; the placeholder appears twice
            // in the query text.
            sql.addPreparedString("@CompanyDB", Basic.PrepareStringSQL(Common.CompanyDatabase));
            if (Connection.ExecuteSQLStringWithRs(sql, out results))
            {
                while (results.HasMoreRecords())
                {
                    // The row key is the trimmed user ID. lstUsers_Click passes this key to
                    // ReleaseUserLocks, so it has to match the Name stored in
                    // ProtectedDataFailures.
                    sUserID = results.FieldValueString("UserID").Trim();
                    lstUsers.RowAdd(sUserID);
                    lstUsers.FieldAdd(sUserID);
                    lstUsers.FieldAdd(results.FieldValueString("UserName"));
                    lstUsers.FieldAdd(results.FieldValueBool("Active"));
                    lstUsers.FieldAdd(results.FieldValueBool("Locked"));
                    lstUsers.RowCommit();
                    results.MoveNext();
                }
            }
            Connection.CloseResults(results);
        }

        private void ReleaseUserLocks(string sUserID)
        {
            // Builds a DELETE on ProtectedDataFailures; the user ID is supplied through addString
            // instead of being pasted into the condition text.
            SQLStatement stmt = new SQLStatement("ProtectedDataFailures");
            // All rows whose Name equals the user ID are removed, matching how the lock query
            // counts them.
            stmt.Where.Append("Name = [@UserID]");
            stmt.Where.addString("@UserID", sUserID);
            // Deleting every failure row for the name, expired or pending, makes the Locked query
            // return 0 for this user on the next reload.
            Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Delete);
        }

        private void SetUserButtonState()
        {

            // Copy and edit open a dialog for one user, so they need exactly one selected row;
            // delete accepts several.
            cmdCopyUser.Enabled = (lstUsers.SelectedRows.Count == 1);
            cmdEditUser.Enabled = (lstUsers.SelectedRows.Count == 1);
            cmdDeleteUser.Enabled = (lstUsers.SelectedRows.Count > 0);

        }

        private void cmdAddGroup_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmGroupProperties frmTemp = new frmGroupProperties();
                CoGroup objGroup = null;

                frmTemp.InitInsert(this);
                frmTemp.ShowDialog(this);

                // When the dialog was canceled nothing is written; only the button states are
                // refreshed below.
                if (!(FormManager.FormIsCanceled(frmTemp)))
                {
                    objGroup = CoConnection.Instance.CreateGroup();
                    // The dialog fills the group object created just above and returns the chosen
                    // name by ref; InsertGroup then stores it under that name.
                    frmTemp.GetGroup(ref sName, objGroup);
                    CoConnection.Instance.InsertGroup(sName, objGroup, true);

                    FormManager.FormUnload(frmTemp);

                    RetrieveGroupInfo();

                    // Selects the new group by its key, which RetrieveGroupInfo sets to the
                    // trimmed GroupID.
                    lstGroups.RestoreSelection(sName);
                }

                SetGroupButtonState();

            }
            catch (Exception exc)
            {
                // Failures from the dialog or the insert are shown to the user instead of leaving
                // the click handler.
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdAddTemplate_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmTemplateProperties frmTemp = new frmTemplateProperties();
                CoTemplate objTemplate = null;

                frmTemp.InitInsert(this);
                frmTemp.ShowDialog(this);

                if (!(FormManager.FormIsCanceled(frmTemp)))
                {
                    objTemplate = CoConnection.Instance.CreateTemplate();

                    frmTemp.GetTemplate(ref sName, objTemplate);
                    // InsertTemplate takes the name by ref and may change it, so the value after
                    // the call is the one reselected below.
                    CoConnection.Instance.InsertTemplate(ref sName, objTemplate);

                    FormManager.FormUnload(frmTemp);

                    RetrieveTemplateInfo();

                    lstTemplates.RestoreSelection(sName);

                }

                // Refreshed on both the accepted and the canceled path.
                SetTemplateButtonState();

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdAddUser_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmUserProperties frmTemp = new frmUserProperties();
                CoUser objUser = null;

                frmTemp.InitInsert(this);
                frmTemp.ShowDialog(this);

                if (!(FormManager.FormIsCanceled(frmTemp)))
                {
                    // The user object is built here rather than by the connection, and GetUser
                    // copies the dialog values into it.
                    objUser = new CoUser();
                    frmTemp.GetUser(objUser);
                    // The dialog is unloaded before the insert, so all data needed for the insert
                    // must already be in objUser.
                    FormManager.FormUnload(frmTemp);
                    CoLists.Co_InsertUser(objUser, true);

                    RetrieveUserInfo();

                    // Selects the new row by UserID, the same key RetrieveUserInfo assigns.
                    lstUsers.RestoreSelection(objUser.UserID);

                    // Unlike the group and template add handlers, button states are only refreshed
                    // when a user was actually added.
                    SetUserButtonState();

                }

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Hides the form with a Cancel result. The designer makes this button both
                // AcceptButton and CancelButton, so Enter and Esc also end up here.
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void cmdCopy_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmGroupProperties frmTemp = new frmGroupProperties();
                CoGroup objGroup = null;

                // Reached from the button only with one row selected, but the check still guards
                // against reading row 0 of an empty selection.
                if (lstGroups.SelectedRows.Count > 0)
                {
                    // The first selected row's GroupID seeds the dialog as the copy source; the
                    // copy is saved under whatever name the dialog returns.
                    frmTemp.InitCopy(this, lstGroups.SelectedRows[0].Fields[0].Text);
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {
                        objGroup = CoConnection.Instance.CreateGroup();
                        frmTemp.GetGroup(ref sName, objGroup);
                        CoConnection.Instance.InsertGroup(sName, objGroup, true);
                        FormManager.FormUnload(frmTemp);
                        RetrieveGroupInfo();
                        lstGroups.RestoreSelection(sName);
                    }

                }

                SetGroupButtonState();

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdCopyTemplate_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmTemplateProperties frmTemp = new frmTemplateProperties();
                CoTemplate objTemplate = null;

                if (lstTemplates.SelectedRows.Count > 0)
                {
                    // The selected template's name is the copy source; InsertTemplate may adjust
                    // the new name through its ref parameter.
                    frmTemp.InitCopy(this, lstTemplates.SelectedRows[0].Fields[0].Text);
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {
                        objTemplate = CoConnection.Instance.CreateTemplate();
                        frmTemp.GetTemplate(ref sName, objTemplate);
                        CoConnection.Instance.InsertTemplate(ref sName, objTemplate);
                        FormManager.FormUnload(frmTemp);

                        RetrieveTemplateInfo();

                        lstTemplates.RestoreSelection(sName);

                    }

                }

                SetTemplateButtonState();

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdCopyUser_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmUserProperties frmTemp = new frmUserProperties();
                CoUser objUser = null;

                if (lstUsers.SelectedRows.Count > 0)
                {

                    // The selected user's ID seeds the dialog as the copy source.
                    frmTemp.InitCopy(this, lstUsers.SelectedRows[0].Fields[0].Text);
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {
                        objUser = new CoUser();
                        frmTemp.GetUser(objUser);
                        // The insert runs before FormUnload here, the reverse of cmdAddUser_Click;
                        // objUser already holds the dialog data either way.
                        CoLists.Co_InsertUser(objUser, true);
                        FormManager.FormUnload(frmTemp);
                        RetrieveUserInfo();
                        lstUsers.RestoreSelection(objUser.UserID);
                    }

                }

                SetUserButtonState();

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdDeleteGroup_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sSelectedName = string.Empty;
                string sPlural = string.Empty;

                if (lstGroups.SelectedRows.Count > 0)
                {

                    // With several rows the prompt is plural and lists no names. With one row it
                    // appends that row's ID and description: for group ADMIN described as
                    // Administrators it ends with a blank line and "   - ADMIN - Administrators".
                    if (lstGroups.SelectedRows.Count > 1)
                    {
                        sSelectedName = "";
                        sPlural = "s";
                    }
                    else
                    {
                        sSelectedName = "\r\n\r\n   - " + lstGroups.SelectedRows[0].Fields[0].Text + " - " + lstGroups.SelectedRows[0].Fields[1].Text;
                        sPlural = "";
                    }

                    // Only an explicit No stops the delete.
                    if (DGMessagebox.Show(this, "Do you want to delete the selected group" + sPlural + "?" + sSelectedName, Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return;
                    }

                    // Called before any row is removed so that RestoreSelection can use the
                    // recorded selection after the reload.
                    lstGroups.AboutToDelete();
                    foreach (ListRow row in lstGroups.SelectedRows)
                    {
                        // Groups are deleted one at a time by trimmed ID. If one delete throws,
                        // the catch skips the remaining rows and the reload, while the earlier
                        // deletes have already taken effect.
                        CoConnection.Instance.DeleteGroup(row.Fields[0].Text.Trim());
                    }

                    RetrieveGroupInfo();
                    lstGroups.RestoreSelection();

                }

                SetGroupButtonState();

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdDeleteTemplate_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sSelectedName = string.Empty;
                string sPlural = string.Empty;

                if (lstTemplates.SelectedRows.Count > 0)
                {
                    if (lstTemplates.SelectedRows.Count > 1)
                    {
                        sSelectedName = "";
                        sPlural = "s";
                    }
                    else
                    {
                        // Same single or plural prompt as group delete, built from the template
                        // name and description.
                        sSelectedName = "\r\n\r\n   - " + lstTemplates.SelectedRows[0].Fields[0].Text + " - " + lstTemplates.SelectedRows[0].Fields[1].Text;
                        sPlural = "";
                    }

                    if (DGMessagebox.Show(this, "Do you want to delete the selected template" + sPlural + "?" + sSelectedName, Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return;
                    }

                    lstTemplates.AboutToDelete();
                    foreach (ListRow row in lstTemplates.SelectedRows)
                    {

                        // Only rows whose UserDefined column reads Yes are deleted. Each built-in
                        // row shows its own warning, so three selected built-ins give three
                        // messages, and user-defined rows in the same selection are still removed.
                        if (row.Fields[3].Text == "Yes")
                        {
                            CoConnection.Instance.DeleteTemplate(row.Fields[0].Text.Trim());
                        }
                        else
                        {
                            DGMessagebox.Show(this, "Can't delete non user-defined templates.", Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    // Reloaded even when every selected row was refused, so the list always
                    // reflects the database afterwards.
                    RetrieveTemplateInfo();
                    lstTemplates.RestoreSelection();

                }

                SetTemplateButtonState();

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdDeleteUser_Click(object eventSender, EventArgs eventArgs)
        {
            string sSelectedName = string.Empty;
            string sPlural = string.Empty;

            try
            {
                if (lstUsers.SelectedRows.Count > 0)
                {
                    if (lstUsers.SelectedRows.Count > 1)
                    {
                        sSelectedName = "";
                        sPlural = "s";
                    }
                    else
                    {
                        // For one selected user, such as ID USER01, the prompt ends with a blank
                        // line and "   - USER01 - " followed by that user's name.
                        sSelectedName = "\r\n\r\n   - " + lstUsers.SelectedRows[0].Fields[0].Text + " - " + lstUsers.SelectedRows[0].Fields[1].Text;
                        sPlural = "";
                    }

                    if (DGMessagebox.Show(this, "Do you want to delete the selected user" + sPlural + "?" + sSelectedName, Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return;
                    }

                    lstUsers.AboutToDelete();
                    foreach (ListRow row in lstUsers.SelectedRows)
                    {
                        // Users are removed through CoLists, whereas groups and templates go
                        // through CoConnection.
                        CoLists.Co_DeleteUser(row.Fields[0].Text.Trim());
                    }

                    RetrieveUserInfo();
                    lstUsers.RestoreSelection();

                    // Button states refresh only after a confirmed delete.
                    SetUserButtonState();

                }
            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdEditGroup_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmGroupProperties frmTemp = new frmGroupProperties();
                CoGroup objGroup;

                if (lstGroups.SelectedRows.Count > 0)
                {

                    frmTemp.InitUpdate(this, lstGroups.SelectedRows[0].Fields[0].Text);
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {
                        objGroup = CoConnection.Instance.CreateGroup();
                        frmTemp.GetGroup(ref sName, objGroup);
                        // The dialog is unloaded only after its values have been copied into
                        // objGroup, and before UpdateGroup writes them.
                        FormManager.FormUnload(frmTemp);
                        CoConnection.Instance.UpdateGroup(sName, objGroup);

                        // Every saved group edit shows the restart notice; the code doesn't check
                        // whether any value changed.
                        DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AllUsersMustRestartInOrderForTheseChangesToTakeEffect"), Strings.StringGet(ME_NAME, "Attention", Ops.Normal));

                        // The selection is captured before the reload and restored after it, so
                        // the edited group stays selected.
                        lstGroups.RememberSelection();
                        RetrieveGroupInfo();
                        lstGroups.RestoreSelection();

                    }

                }

                SetGroupButtonState();

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdEditTemplate_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                string sName = string.Empty;
                frmTemplateProperties frmTemp = new frmTemplateProperties();
                CoTemplate objTemplate;

                if (lstTemplates.SelectedRows.Count > 0)
                {

                    // The third argument opens the dialog read-only when the button shows the View
                    // caption. That caption is set in SetTemplateButtonState through a different
                    // lookup, so both lookups must give the same text.
                    frmTemp.InitUpdate(this, lstTemplates.SelectedRows[0].Fields[0].Text, cmdEditTemplate.Text == Strings.StringGet(ME_NAME, "View"));
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {
                        objTemplate = CoConnection.Instance.CreateTemplate();
                        frmTemp.GetTemplate(ref sName, objTemplate);
                        FormManager.FormUnload(frmTemp);
                        // UpdateTemplate takes the name by ref, as InsertTemplate does.
                        CoConnection.Instance.UpdateTemplate(ref sName, objTemplate);

                        lstTemplates.RememberSelection();
                        RetrieveTemplateInfo();
                        lstTemplates.RestoreSelection();

                    }

                }

                SetTemplateButtonState();

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdEditUser_Click(object eventSender, EventArgs eventArgs)
        {

            string sName = string.Empty;

            try
            {

                frmUserProperties frmTemp = new frmUserProperties();
                CoUser objUser;

                if (lstUsers.SelectedRows.Count > 0)
                {

                    // The first selected row's user ID tells the dialog which user to load.
                    frmTemp.InitUpdate(this, lstUsers.SelectedRows[0].Fields[0].Text);
                    frmTemp.ShowDialog(this);

                    if (!(FormManager.FormIsCanceled(frmTemp)))
                    {

                        objUser = new CoUser();
                        frmTemp.GetUser(objUser);

                        FormManager.FormUnload(frmTemp);

                        // Saved through CoLists; a restart notice follows, as with group edits.
                        CoLists.Co_UpdateUser(objUser);

                        DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AllUsersMustRestartInOrderForTheseChangesToTakeEffect"), Strings.StringGet(ME_NAME, "Attention", Ops.Normal));

                        lstUsers.RememberSelection();
                        RetrieveUserInfo();
                        lstUsers.RestoreSelection();

                        SetUserButtonState();

                    }

                }

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdImportGroup_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                frmImport frmTemp = new frmImport();
                CoGroup objGroup = null;

                // Group import passes false here; user import passes true.
                frmTemp.InitGeneral(false);
                frmTemp.ShowDialog(this);

                string sName = string.Empty;
                int n = 0;
                if (!(FormManager.FormIsCanceled(frmTemp)))
                {

                    for (int i = 0; i < frmTemp.lstObjects.SelectedRows.Count; i++)
                    {

                        // Each selected source row is imported in turn; its Name is the group ID
                        // in the foreign database named by the dialog.
                        sName = frmTemp.lstObjects.SelectedRows[i].Name;
                        objGroup = CoConnection.Instance.GetForeignGroup(sName, frmTemp.getForeignDBName());

                        n = 0;
                        // Until the ID is unique in CoGroups, it is rebuilt from the original
                        // source name: cut to 10 minus the digit count of n characters, then a
                        // dash and n. For source SALESTEAM01, n=1 gives SALESTEAM-1 and, if that
                        // exists too, n=2 gives SALESTEAM-2; a short name like HR becomes HR-1.
                        while (!(DG.DB.Utils.General.ValidateUnique("GroupID", "CoGroups", "GroupID = " + Basic.SQLQuotedString(sName), Basic.IDNull)))
                        {
                            n++;
                            string srcSname = frmTemp.lstObjects.SelectedRows[i].Name;
                            sName = srcSname.Substring(0, Math.Min((10 - n.ToString().Length), srcSname.Length)) + "-" + n.ToString();
                        }
                        // Inserted with the third argument false, whereas the add and copy paths
                        // pass true.
                        CoConnection.Instance.InsertGroup(sName, objGroup, false);

                    }

                    // The import dialog is unloaded here only when it wasn't canceled.
                    FormManager.FormUnload(frmTemp);

                    lstGroups.RememberSelection();
                    RetrieveGroupInfo();
                    lstGroups.RestoreSelection();

                    SetGroupButtonState();
                }

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void cmdImportUser_Click(object eventSender, EventArgs eventArgs)
        {

            try
            {

                frmImport frmTemp = new frmImport();
                CoUser objUser = null;

                frmTemp.InitGeneral(true);
                frmTemp.ShowDialog(this);

                string sName = string.Empty;
                int n = 0;
                if (!(FormManager.FormIsCanceled(frmTemp)))
                {

                    for (int i = 0; i < frmTemp.lstObjects.SelectedRows.Count; i++)
                    {

                        sName = frmTemp.lstObjects.SelectedRows[i].Name;
                        objUser = new CoUser();
                        // LoadForeign fills the new user from the foreign database chosen in the
                        // dialog.
                        objUser.LoadForeign(sName, frmTemp.getForeignDBName());

                        n = 0;
                        // Same renaming loop as group import, but with a cap of 8 minus the digits
                        // of n. Source JOHNSMITH with n=1 becomes JOHNSMI-1, and with n=10
                        // JOHNSM-10; each try starts again from the source name, so suffixes never
                        // pile up.
                        while (!(DG.DB.Utils.General.ValidateUnique("UserID", "CoUsers", "UserID = " + Basic.SQLQuotedString(sName), Basic.IDNull)))
                        {
                            n++;

                            string srcSname = frmTemp.lstObjects.SelectedRows[i].Name;
                            sName = srcSname.Substring(0, Math.Min((8 - n.ToString().Length), srcSname.Length)) + "-" + n.ToString();
                        }
                        // The possibly renamed ID overwrites the one LoadForeign set, so the
                        // stored ID is the one that passed the uniqueness check.
                        objUser.UserID = sName;
                        // The dialog's IncludeUserGroupMembership choice is passed on along with
                        // the user.
                        CoLists.Co_InsertUser(objUser, frmTemp.IncludeUserGroupMembership, true);

                    }

                    lstUsers.RememberSelection();
                    RetrieveUserInfo();
                    lstUsers.RestoreSelection();

                    SetUserButtonState();

                }

                // Runs whether or not the dialog was canceled.
                FormManager.FormUnload(frmTemp);

            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }

        }

        private void frmSecurity_Load(object eventSender, EventArgs eventArgs)
        {

            try
            {
                // Set before the checkbox is assigned so the CheckedChanged handler ignores that
                // assignment; the finally clears the flag even after an error.
                _bLoading = true;
                // Columns must exist before the Retrieve methods add fields into them.
                FormSetup();
                chkSystemRequireStrongPassword.Checked = Core.SystemRequiresStrongPassword;
                RetrieveTemplateInfo();
                SetTemplateButtonState();
                RetrieveGroupInfo();
                SetGroupButtonState();
                RetrieveUserInfo();
                SetUserButtonState();

                SSTab1.SelectedIndex = 0;
                // Called directly because assigning an index that is already 0 raises no
                // SelectedIndexChanged.
                SSTab1_SelectedIndexChanged(SSTab1, new System.EventArgs());

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
            finally
            {
                _bLoading = false;
            }

        }

        private void FormSetup()
        {

            // Clearing first keeps a second call from adding duplicate columns.
            lstUsers.Columns.Clear();
            lstTemplates.Columns.Clear();
            lstGroups.Columns.Clear();

            // Column order here fixes the Fields indices used elsewhere: users are ID, name,
            // active, locked (3); templates are name, description, active, user-defined (3);
            // groups are ID, description, active.
            lstUsers.ColumnAdd(Strings.StringGet(ME_NAME, "UserID", Ops.Normal), 150);
            lstUsers.ColumnAdd(Strings.StringGet(ME_NAME, "UserName", Ops.Normal), 150);
            lstUsers.ColumnAdd(Strings.StringGet(ME_NAME, "Active", Ops.Normal), 80);
            lstUsers.ColumnAdd(Strings.StringGet(ME_NAME, "Locked", Ops.Normal), 80);

            lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Name", Ops.Normal), 150);
            lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Description", Ops.Normal), 150);
            lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Active", Ops.Normal), 80);
            lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Userdefined", Ops.Normal), 80);

            lstGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Group", Ops.Normal), 150);
            lstGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Description", Ops.Normal), 150);
            lstGroups.ColumnAdd(Strings.StringGet(ME_NAME, "Active", Ops.Normal), 80);

        }

        private void lstGroups_Click(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Keeps edit, copy and delete in step with the selection after a mouse click.
                SetGroupButtonState();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstGroups_DblClick(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Double-click edits the first selected group; any mouse button counts here,
                // unlike in the user list.
                if (lstGroups.SelectedRows.Count > 0)
                {
                    cmdEditGroup_Click(cmdEditGroup, new EventArgs());
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstGroups_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                // Selection changes from the keyboard also reach here, so the buttons follow the
                // arrow keys as well as the mouse.
                SetGroupButtonState();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstGroups_KeyDown(Object eventSender, KeyEventArgs eventArgs)
        {
            try
            {
                // Delete and Insert run the same handlers as the buttons, including the
                // confirmation prompt before a delete.
                if (eventArgs.KeyCode == Keys.Delete)
                {
                    cmdDeleteGroup_Click(cmdDeleteGroup, new System.EventArgs());
                }
                else if (eventArgs.KeyCode == Keys.Insert)
                {
                    cmdAddGroup_Click(cmdAddGroup, new System.EventArgs());
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstTemplates_Click(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                SetTemplateButtonState();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstTemplates_DblClick(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Double-click opens the template dialog in edit or view mode, whichever the
                // button caption currently shows.
                if (lstTemplates.SelectedRows.Count > 0)
                {
                    cmdEditTemplate_Click(cmdEditTemplate, new EventArgs());
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstTemplates_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                SetTemplateButtonState();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstTemplates_KeyDown(Object eventSender, KeyEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.KeyCode == Keys.Delete)
                {
                    // Delete on a built-in template still shows the per-row refusal message from
                    // cmdDeleteTemplate_Click.
                    cmdDeleteTemplate_Click(cmdDeleteTemplate, new System.EventArgs());
                }
                else if (eventArgs.KeyCode == Keys.Insert)
                {
                    cmdAddTemplate_Click(cmdAddTemplate, new System.EventArgs());
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstUsers_Click(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                // Button states are refreshed on every click, before the right-button check.
                SetUserButtonState();

                // 'We are only interested in right mouse clicks...
                MouseEventArgs me = eventArgs as MouseEventArgs;
                if (me != null && me.Button == MouseButtons.Right)
                {

                    // 'Only display the unlock option for locked users
                    if (lstUsers.SelectedRows.Count == 1 && DG.Utils.Conversion.General.ConvertStringToBool(lstUsers.SelectedRows[0].Fields[3].Text))
                    {
                        PopupMenu pmenu = new PopupMenu();
                        // The popup returns the key of the chosen item, so the check compares
                        // against the fixed key Unlock, not the localized caption.
                        pmenu.AddPopUpItem(Strings.StringGet(ME_NAME, "Unlock"), "Unlock");


                        if (pmenu.ShowPopupMenuAndReturnKey(me.X, me.Y, lstUsers) == "Unlock")
                        {
                            // 'Release locks
                            ReleaseUserLocks(lstUsers.SelectedRows[0].Name);
                            // Reloading re-runs the Locked query, so the unlocked user's Locked
                            // column turns false.
                            RetrieveUserInfo();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstUsers_DblClick(Object eventSender, EventArgs eventArgs)
        {
            try
            {
                MouseEventArgs me = eventArgs as MouseEventArgs;
                // Only left-button double-clicks open the editor; other buttons, and events that
                // carry no mouse data, are ignored.
                if (lstUsers.SelectedRows.Count > 0 && me != null && me.Button == MouseButtons.Left)
                {
                    cmdEditUser_Click(cmdEditUser, new EventArgs());
                }

            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstUsers_SelectedIndexChanged(Object sender, EventArgs e)
        {
            try
            {
                // Same refresh as on click, for selection changes that come from the keyboard.
                SetUserButtonState();
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void lstUsers_KeyDown(Object eventSender, KeyEventArgs eventArgs)
        {
            try
            {
                if (eventArgs.KeyCode == Keys.Delete)
                {
                    // Same confirmation and delete path as the Delete button.
                    cmdDeleteUser_Click(cmdDeleteUser, new System.EventArgs());
                }
                else if (eventArgs.KeyCode == Keys.Insert)
                {
                    cmdAddUser_Click(cmdAddUser, new System.EventArgs());
                }
                else if (eventArgs.KeyCode == Keys.F5)
                {
                    // F5 reloads the user list. Because Locked depends on the current time, a lock
                    // that has since expired shows as cleared after F5.
                    RetrieveUserInfo();
                }
            }

            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void SSTab1_SelectedIndexChanged(Object eventSender, EventArgs eventArgs)
        {

            try
            {
                // Focus is only moved when the tab control is visible. Tab index 0 maps to users,
                // 1 to groups and 2 to templates; other indexes do nothing.
                if (SSTab1.Visible)
                {
                    switch (SSTab1.SelectedIndex)
                    {
                        case 0:
                            lstUsers.Focus();
                            break;
                        case 1:
                            lstGroups.Focus();
                            break;
                        case 2:
                            lstTemplates.Focus();
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
                SSTab1PreviousTab = SSTab1.SelectedIndex;
            }

        }

        private void Localize()
        {
            // The lookups use the control as context and differ in the Ops casing argument: the
            // title and Close use Normal, most buttons use Lower, and the Delete buttons and tab
            // captions use the default.
            this.Text = Strings.ControlStringGet(ME_NAME, "Security", this, Ops.Normal);
            _SSTab1_TabPage0.Text = Strings.ControlStringGet(ME_NAME, "Users", _SSTab1_TabPage0);
            cmdCopyUser.Text = Strings.ControlStringGet(ME_NAME, "Copy", cmdCopyUser, Ops.Lower);
            cmdImportUser.Text = Strings.ControlStringGet(ME_NAME, "Import", cmdImportUser, Ops.Lower);
            cmdAddUser.Text = Strings.ControlStringGet(ME_NAME, "Add", cmdAddUser, Ops.Lower);
            cmdEditUser.Text = Strings.ControlStringGet(ME_NAME, "Edit", cmdEditUser, Ops.Lower);
            cmdDeleteUser.Text = Strings.ControlStringGet(ME_NAME, "Delete", cmdDeleteUser);
            _SSTab1_TabPage1.Text = Strings.ControlStringGet(ME_NAME, "Groups", _SSTab1_TabPage1);
            cmdImportGroup.Text = Strings.ControlStringGet(ME_NAME, "Import", cmdImportGroup, Ops.Lower);
            cmdCopy.Text = Strings.ControlStringGet(ME_NAME, "Copy", cmdCopy, Ops.Lower);
            cmdAddGroup.Text = Strings.ControlStringGet(ME_NAME, "Add", cmdAddGroup, Ops.Lower);
            cmdEditGroup.Text = Strings.ControlStringGet(ME_NAME, "Edit", cmdEditGroup, Ops.Lower);
            cmdDeleteGroup.Text = Strings.ControlStringGet(ME_NAME, "Delete", cmdDeleteGroup);
            _SSTab1_TabPage2.Text = Strings.ControlStringGet(ME_NAME, "Systemtemplates", _SSTab1_TabPage2);
            cmdCopyTemplate.Text = Strings.ControlStringGet(ME_NAME, "Copy", cmdCopyTemplate, Ops.Lower);
            cmdDeleteTemplate.Text = Strings.ControlStringGet(ME_NAME, "Delete", cmdDeleteTemplate);
            cmdEditTemplate.Text = Strings.ControlStringGet(ME_NAME, "Edit", cmdEditTemplate, Ops.Lower);
            cmdAddTemplate.Text = Strings.ControlStringGet(ME_NAME, "Add", cmdAddTemplate, Ops.Lower);
            cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Close", cmdCancel, Ops.Normal);
            // The checkbox caption comes from the same resource section as the rest of the form.
            chkSystemRequireStrongPassword.Text = Strings.ControlStringGet(ME_NAME, "SystemRequiresStrongPassword", chkSystemRequireStrongPassword);
        }
        private void frmSecurity_Shown(object sender, EventArgs e)
        {
            // Auto-sizing is only wanted for the first layout. Turning it off once the form is
            // shown lets the size grip and MinimumSize govern later resizing.
            AutoSize = false;
        }

        private void chkSystemRequireStrongPassword_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Each user toggle writes the setting straight to Core; no separate save step
                // exists on this form.
                if (!_bLoading)
                {
                    Core.SystemRequiresStrongPassword = chkSystemRequireStrongPassword.Checked;
                }
            }
            catch (Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private void frmSecurity_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees key releases from any child control and passes
            // them to the help system with this form's context ID.
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.frmSecurity);
        }

        bool fTerminateCalled_Dispose = false;

        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (!(fTerminateCalled_Dispose))
                {
                    fTerminateCalled_Dispose = true;
                }
                if (components != null)
                {
                    // Disposes the container, which owns the tooltip created in
                    // InitializeComponent.
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }
    }
}
