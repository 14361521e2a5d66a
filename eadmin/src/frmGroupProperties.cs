/*
 * Edits one security group: its ID, description, active flag, member users, rights on each secured
 * object, and per-dialog rights. The caller first runs one of InitInsert, InitCopy or InitUpdate.
 * Each runs FormSetup to build the list columns, loads the group's permissions, users and dialog
 * rights into _ps, _ss and _dr, then calls InitGeneral to fill the lists from database queries.
 * Rights are edited in _atPermissions, which lines up by position with the rows of lstPermissions;
 * the checkbox handlers write into it, and lstPermissions_Click reads it back into the checkboxes.
 * On OK the lists are turned back into _ss and _ps, and GetGroup copies everything into a CoGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.Environment;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.Conversion;
using DG.Utils.UI;
using DG.EA.BL;
using DG.DB;
using DG.Resources;
using static DG.Utils.ErrMod;
using static DG.DB.Connection;
using static DG.Utils.UI.Forms;
using static DG.DB.Utils.General;
using static DG.Utils.Conversion.General;
using static DG.Utils.UI.HelpSystem;

namespace eadmin
{
	partial class frmGroupProperties
		: DGFormBase
	{
		private const string ME_NAME = "frmGroupProperties";

		/// <summary>
		/// Holds the four rights of one secured object, one entry per lstPermissions row in the
		/// same order. Edit maps to bUpdate and Create maps to bInsert.
		/// </summary>
		private class XPERMISSIONS
		{
			public string SecuredObjectID;
			public bool bSelect;
			public bool bInsert;
			public bool bUpdate;
			public bool bDelete;
		}
		/// <summary>
		/// Index i always describes row i of lstPermissions. FormSetup turns sorting off so that
		/// rows never move away from their entries.
		/// </summary>
		private List<XPERMISSIONS> _atPermissions;

		/// <summary>
		/// The rights are bit flags combined into CoPermission.Rights. For example, View plus
		/// Delete is 0x1 | 0x8 = 9.
		/// </summary>
		private static readonly int CO_RIGHT_SELECT = 0x1;
		private static readonly int CO_RIGHT_INSERT = 0x2;
		private static readonly int CO_RIGHT_UPDATE = 0x4;
		private static readonly int CO_RIGHT_DELETE = 0x8;

		/// <summary>
		/// Texts shown in the four rights columns. A right that is off shows NONE_RIGHTS instead.
		/// </summary>
		private const string VIEW_RIGHTS = "v";
		private const string EDIT_RIGHTS = "e";
		private const string DELETE_RIGHTS = "d";
		private const string CREATE_RIGHTS = "c";
		private const string NONE_RIGHTS = "--";

		/// <summary>
		/// Set while lstPermissions_Click pushes states into the checkboxes. The CheckStateChanged
		/// handlers would otherwise write those display states back into every selected row.
		/// </summary>
		private bool in_lst_click_event = false;

		private CoPermissions _ps = null;
		private CoStrings _ss = null;
		/// <summary>
		/// Dialog rights keyed by InterfaceObjectID, the same ID that is encoded in each lstDialogs
		/// row key. Entries are replaced in place by cmdEditDialog_Click.
		/// </summary>
		private Dictionary<int, SortedList> _dr = null;
		
		/// <summary>
		/// Call after the form closes with OK; cmdOK_Click has refreshed _ps and _ss by then. The
		/// group ID comes from the text box, so in copy mode it is whatever the user typed.
		/// </summary>
		public void GetGroup(ref string strGroupID, CoGroup grp)
		{
			strGroupID = txtGroupID.Text;
			grp.Description = txtDescription.Text;
			grp.Active = chkActive.Checked;
			grp.Permissions = _ps;
			grp.Users = _ss;
			grp.DialogRights = _dr;
		}

		private IContainer components;

		// Form overrides Dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
		}

		/// <summary>
		/// Updated on every tab change and in the constructor; it is only written in the code shown
		/// here.
		/// </summary>
		private int SSTab1PreviousTab;

		/// <summary>
		/// New group: empty permissions and users, and the default dialog rights from the
		/// connection. The warning banner is hidden because no users are affected yet.
		/// </summary>
		public void InitInsert(frmSecurity frmParent)
		{
			FormSetup();

			pnlWarning.Visible = false;

			lblBanner.Visible = false;
			Image1.Visible = false;

			_ps = new CoPermissions();
			_ss = new CoStrings();

			_enmOpenMode = DialogOpenMode.dlgModeInsert;

			_dr = CoConnection.Instance.GetGroupDefaultDialogRights();

			InitGeneral();
		}

		/// <summary>
		/// Loads the source group's active flag, permissions, users and dialog rights. It clears
		/// the ID and description, both required fields, so the user must enter new ones before OK.
		/// </summary>
		public void InitCopy(frmSecurity frmParent, string strGroupID)
		{
			CoGroup grp = null;

			FormSetup();

			this.Text = "Copy of " + strGroupID;
			grp = CoConnection.Instance.GetGroup(strGroupID, "U");
			txtGroupID.Text = "";
			txtDescription.Text = "";
			chkActive.Checked = grp.Active;

			pnlWarning.Visible = false;
			lblBanner.Visible = false;
			Image1.Visible = false;

			_ps = grp.Permissions;
			_ss = grp.Users;

			_dr = grp.DialogRights;

			_enmOpenMode = DialogOpenMode.dlgModeCopy;
			InitGeneral();
		}

		/// <summary>
		/// The ID is locked and shown as read-only text. The warning panel is left visible in this
		/// mode only, since existing members are affected.
		/// </summary>
		public void InitUpdate(frmSecurity frmParent, string strGroupID)
		{
			CoGroup grp = null;
			grp = CoConnection.Instance.GetGroup(strGroupID, "U");

			FormSetup();

			lblGroupID.Required = false;

			lblGroupID.Text = "Group ID:";
			txtGroupID.Text = strGroupID;
			lblGroupIDValue.Text = strGroupID;
			txtGroupID.Enabled = false;
			txtDescription.Text = grp.Description;
			chkActive.Checked = grp.Active;

			_ps = grp.Permissions;
			_ss = grp.Users;

			_dr = grp.DialogRights;

			_enmOpenMode = DialogOpenMode.dlgModeUpdate;

			InitGeneral();
		}

		/// <summary>
		/// Needs _ps and _ss to be set and FormSetup to have built the columns, which every Init
		/// method does first.
		/// </summary>
		private void InitGeneral()
		{
			Results r = null;
			int idx = 0;
			bool is_member = false;

			_atPermissions = new List<XPERMISSIONS>();

			// Each row key comes from IDToKey of the row's position. lstPermissions_Click later
			// maps it back with KeyToID to index _atPermissions.
			if (GetResults("SELECT SecuredObjectID, Description FROM " + Common.CompanyDatabase + "..CoSecuredObjects ORDER BY Description", out r))
			{
				idx = 0;

				lstPermissions.Rows.Clear();

				while (r.HasMoreRecords())
				{
					lstPermissions.RowAdd(IDToKey(idx));

					lstPermissions.FieldAdd(r.FieldValueString("Description"));

					// Reserves the four rights columns; the loop after the query fills them.
					lstPermissions.FieldAddBlanks(4);

					lstPermissions.RowCommit();

					_atPermissions.Add(new XPERMISSIONS());

					_atPermissions[idx].SecuredObjectID = r.FieldValueString("SecuredObjectID");

					// Scans every group permission for this object. Objects with no match keep all
					// four rights false, and if the same object appears twice the last match wins.
					for (int i = 0; i < _ps.Count; i++)
					{
						if (_ps[i].SecuredObjectID == _atPermissions[idx].SecuredObjectID)
						{
							_atPermissions[idx].bSelect = (_ps[i].Rights & CO_RIGHT_SELECT) > 0;
							_atPermissions[idx].bInsert = (_ps[i].Rights & CO_RIGHT_INSERT) > 0;
							_atPermissions[idx].bUpdate = (_ps[i].Rights & CO_RIGHT_UPDATE) > 0;
							_atPermissions[idx].bDelete = (_ps[i].Rights & CO_RIGHT_DELETE) > 0;
						}
					}

					idx++;
					r.MoveNext();
				}
			}

			CloseResults(r);

			// Column order is View, Edit, Create, Delete, which reads bSelect, bUpdate, bInsert,
			// bDelete in that order.
			for (idx = 0; idx < lstPermissions.Rows.Count; idx++)
			{
				lstPermissions.Rows[idx].Fields[1].Text = _atPermissions[idx].bSelect ? VIEW_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[idx].Fields[2].Text = _atPermissions[idx].bUpdate ? EDIT_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[idx].Fields[3].Text = _atPermissions[idx].bInsert ? CREATE_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[idx].Fields[4].Text = _atPermissions[idx].bDelete ? DELETE_RIGHTS : NONE_RIGHTS;
			}

			// Sets the rights checkboxes to match the starting selection.
			lstPermissions_SelectedIndexChanged(lstPermissions, new System.EventArgs());

			for (idx = 0; idx < _ss.Count; idx++)
			{
				lstMembers.RowAdd("ID" + _ss[idx].Trim());
				lstMembers.FieldAdd(_ss[idx].Trim());
				lstMembers.RowCommit();
			}

			is_member = false;

			// Candidates are every user except 'Admin'. A user already listed as a member
			// (compared after trimming) is left out, so each user sits in exactly one of the two
			// lists.
			if (GetResults("SELECT UserID FROM " + Common.CompanyDatabase + "..CoUsers Where UserID <> 'Admin'", out r))
			{
				while (r.HasMoreRecords())
				{
					is_member = false;
					for (idx = 0; idx < lstMembers.Rows.Count; idx++)
					{
						if (lstMembers.Rows[idx].Fields[0].Text == r.FieldValueString("UserID").Trim())
						{
							is_member = true;
						}
					}

					if (!is_member)
					{
						lstNonMembers.RowAdd("ID" + r.FieldValueString("UserID").Trim());
						lstNonMembers.FieldAdd(r.FieldValueString("UserID").Trim());
						lstNonMembers.RowCommit();
					}

					r.MoveNext();
				}
			}

			CloseResults(r);

			// Each move button is enabled only while its source list has rows.
			cmdAdd.Enabled = lstNonMembers.Rows.Count > 0;
			cmdRemove.Enabled = lstMembers.Rows.Count > 0;

			// Lists only dialogs with field-level security enabled. Each row key encodes the
			// InterfaceObjectID that cmdEditDialog_Click uses to look up _dr.
			if (GetResults("SELECT InterfaceObjectID, ResourceStringID FROM " + Common.CompanyDatabase + "..SHInterfaceObjects WHERE IsFieldLevelSecurityEnabled = 1", out r))
			{
				lstDialogs.Rows.Clear();

				while (r.HasMoreRecords())
				{
					lstDialogs.RowAdd(IDToKey(r.FieldValueID("InterfaceObjectID")));
					lstDialogs.FieldAdd(Strings.StringGet(ME_NAME, r.FieldValueString("ResourceStringID"), Ops.UPPER_FIRST));
					lstDialogs.RowCommit();

					r.MoveNext();
				}
			}

			CloseResults(r);
		}

		/// <summary>
		/// Setting the four CheckStates fires their CheckStateChanged handlers, which write the
		/// value into every selected row. That is how Allow All reaches _atPermissions. While Allow
		/// All is checked the four boxes are disabled.
		/// </summary>
		private void chkAllRights_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event)
					return;

				chkCreate.Enabled = !chkAllRights.Checked;
				chkDelete.Enabled = !chkAllRights.Checked;
				chkEdit.Enabled = !chkAllRights.Checked;
				chkView.Enabled = !chkAllRights.Checked;

				chkCreate.CheckState = chkAllRights.CheckState;
				chkDelete.CheckState = chkAllRights.CheckState;
				chkEdit.CheckState = chkAllRights.CheckState;
				chkView.CheckState = chkAllRights.CheckState;
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Both this event and Click run the same idempotent code, so one user click gives the same
		/// result as a single run.
		/// </summary>
		private void chkAllRights_CheckStateChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkAllRights_Click(eventSender, eventArgs);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Applies the Create box to every selected permission row, both in _atPermissions and in
		/// the Create column.
		/// </summary>
		private void chkCreate_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event)
					return;

				int idx = 0;

				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					idx = lstPermissions.SelectedRows[i].Index;
					_atPermissions[idx].bInsert = chkCreate.Checked;
					lstPermissions.Rows[idx].Fields[3].Text = (chkCreate.Checked ? CREATE_RIGHTS : NONE_RIGHTS);
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Routes programmatic state changes, such as those from chkAllRights_Click, through the
		/// same update.
		/// </summary>
		private void chkCreate_CheckStateChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkCreate_Click(eventSender, eventArgs);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same as chkCreate_Click, for the Delete right and its column.
		/// </summary>
		private void chkDelete_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event)
					return;

				int idx = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					idx = lstPermissions.SelectedRows[i].Index;
					_atPermissions[idx].bDelete = chkDelete.Checked;
					lstPermissions.Rows[idx].Fields[4].Text = (chkDelete.Checked ? DELETE_RIGHTS : NONE_RIGHTS);
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same routing as chkCreate_CheckStateChanged.
		/// </summary>
		private void chkDelete_CheckStateChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDelete_Click(eventSender, eventArgs);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same as chkCreate_Click, for the Edit right, which is stored as bUpdate.
		/// </summary>
		private void chkEdit_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event)
					return;

				int idx = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					idx = lstPermissions.SelectedRows[i].Index;
					_atPermissions[idx].bUpdate = chkEdit.Checked;
					lstPermissions.Rows[idx].Fields[2].Text = (chkEdit.Checked ? EDIT_RIGHTS : NONE_RIGHTS);
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same routing as chkCreate_CheckStateChanged.
		/// </summary>
		private void chkEdit_CheckStateChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkEdit_Click(eventSender, eventArgs);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same as chkCreate_Click, for the View right, which is stored as bSelect.
		/// </summary>
		private void chkView_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event)
					return;

				int idx = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					idx = lstPermissions.SelectedRows[i].Index;
					_atPermissions[idx].bSelect = chkView.Checked;
					lstPermissions.Rows[idx].Fields[1].Text = (chkView.Checked ? VIEW_RIGHTS : NONE_RIGHTS);
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Same routing as chkCreate_CheckStateChanged.
		/// </summary>
		private void chkView_CheckStateChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkView_Click(eventSender, eventArgs);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Moves the selected non-members into the members list. Walking the selection from the end
		/// keeps the remaining entries' positions valid while rows are removed.
		/// </summary>
		private void cmdAdd_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				int idx = 0;
				for (int i = lstNonMembers.SelectedRows.Count - 1; i >= 0; i--)
				{
					idx = lstNonMembers.SelectedRows[i].Index;
                    lstMembers.RowAdd(lstNonMembers.SelectedRows[i].Name);
                    lstMembers.FieldAdd(lstNonMembers.SelectedRows[i].Fields[0].Text);
					lstMembers.RowCommit();
					lstNonMembers.Rows.RemoveAt(idx);
				}

				cmdAdd.Enabled = lstNonMembers.Rows.Count > 0;
				cmdRemove.Enabled = lstMembers.Rows.Count > 0;

				//Hightlight the row after the one that was on the last row added.
				if (idx >= 0 && lstNonMembers.Rows.Count > idx)
				{
					// Selects the row that slid into the last removed position. For example, with
					// a, b, c, d and b, c selected, the list becomes a, d and idx is 1, so d is
					// selected. With nothing selected, idx stays 0 and row 0 is selected if it
					// exists.
					lstNonMembers.Rows[idx].Selected = true;
					lstNonMembers.Focus();
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}

		}

		/// <summary>
		/// Merges or replaces rights with those from a system template. Suppose a row has View and
		/// Edit and the template gives Rights 9. Replace leaves View and Delete, while merge leaves
		/// View, Edit and Delete. With replace, objects missing from the template lose all their
		/// rights.
		/// </summary>
		private void cmdGetFromTemplate_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				var frmCopySystemLevel = new frmCopySystemTemplate();
				CoPermissions ps = null;
				bool bReplace = false;
				bool bFound = false;

				frmCopySystemLevel.Init(this);
				frmCopySystemLevel.lblObjectName.Text = "Copy to group: " + txtGroupID.Text;
				frmCopySystemLevel.lblDescription.Text = txtDescription.Text;

				_ = frmCopySystemLevel.ShowDialog(this);

				// On cancel, ps stays null and nothing changes. The checkboxes are still refreshed
				// at the end.
				if (!FormManager.FormIsCanceled(frmCopySystemLevel))
				{
					frmCopySystemLevel.getPermissions(ref ps, ref bReplace);

					FormManager.FormUnload(frmCopySystemLevel);

					for (var i = 0; i < lstPermissions.Rows.Count; i++)
					{
						bFound = false;
						for (var j = 0; j < ps.Count; j++)
						{
							if (ps[j].SecuredObjectID == _atPermissions[i].SecuredObjectID)
							{
								bFound = true;

								if (bReplace)
								{
									_atPermissions[i].bSelect = (ps[j].Rights & CO_RIGHT_SELECT) > 0;
									_atPermissions[i].bInsert = (ps[j].Rights & CO_RIGHT_INSERT) > 0;
									_atPermissions[i].bUpdate = (ps[j].Rights & CO_RIGHT_UPDATE) > 0;
									_atPermissions[i].bDelete = (ps[j].Rights & CO_RIGHT_DELETE) > 0;
								}
								else
								{
									_atPermissions[i].bSelect = _atPermissions[i].bSelect || (ps[j].Rights & CO_RIGHT_SELECT) > 0;
									_atPermissions[i].bInsert = _atPermissions[i].bInsert || (ps[j].Rights & CO_RIGHT_INSERT) > 0;
									_atPermissions[i].bUpdate = _atPermissions[i].bUpdate || (ps[j].Rights & CO_RIGHT_UPDATE) > 0;
									_atPermissions[i].bDelete = _atPermissions[i].bDelete || (ps[j].Rights & CO_RIGHT_DELETE) > 0;
								}
							}
						}

						if (bReplace && !bFound)
						{
							_atPermissions[i].bSelect = false;
							_atPermissions[i].bInsert = false;
							_atPermissions[i].bUpdate = false;
							_atPermissions[i].bDelete = false;
						}
					}

					ps = null;

					// Redraws every rights column from the updated _atPermissions.
					for (var i = 0; i < lstPermissions.Rows.Count; i++)
					{
						lstPermissions.Rows[i].Fields[1].Text = _atPermissions[i].bSelect ? VIEW_RIGHTS : NONE_RIGHTS;
						lstPermissions.Rows[i].Fields[2].Text = _atPermissions[i].bUpdate ? EDIT_RIGHTS : NONE_RIGHTS;
						lstPermissions.Rows[i].Fields[3].Text = _atPermissions[i].bInsert ? CREATE_RIGHTS : NONE_RIGHTS;
						lstPermissions.Rows[i].Fields[4].Text = _atPermissions[i].bDelete ? DELETE_RIGHTS : NONE_RIGHTS;
					}
				}

				frmCopySystemLevel = null;
				lstPermissions_Click(lstPermissions, new EventArgs());
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Mirror of cmdAdd_Click: moves the selected members back to non-members and then selects
		/// the row that took the last removed position.
		/// </summary>
		private void cmdRemove_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				int idx = 0;
				for (int i = lstMembers.SelectedRows.Count - 1; i >= 0; i--)
				{
					idx = lstMembers.SelectedRows[i].Index;
                    lstNonMembers.RowAdd(lstMembers.SelectedRows[i].Name);
                    lstNonMembers.FieldAdd(lstMembers.SelectedRows[i].Fields[0].Text);
					lstNonMembers.RowCommit();
					lstMembers.Rows.RemoveAt(idx);
				}

				cmdAdd.Enabled = lstNonMembers.Rows.Count > 0;

				cmdRemove.Enabled = lstMembers.Rows.Count > 0;

				if (idx >= 0 && lstMembers.Rows.Count > idx)
				{
					lstMembers.Rows[idx].Selected = true;
					lstMembers.Focus();
				}

			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		private void cmdCancel_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Checks required fields first. The ID is checked for uniqueness only in insert and copy
		/// modes, because it cannot change in update mode.
		/// </summary>
		private void cmdOK_Click(Object eventSender, EventArgs eventArgs)
		{
			try
			{

				CFieldRequired cfr = new CFieldRequired();
				cfr.AddControl(txtGroupID, lblGroupID);
				cfr.AddControl(txtDescription, lblDescription);

				if (!cfr.CheckRequiredControls())
				{
					return;
				}

				if (_enmOpenMode != DialogOpenMode.dlgModeUpdate && (txtGroupID.Text.Trim() != "") && !ValidateUnique("GroupID", "CoGroups", "GroupID = " + DG.DB.Utils.Basic.SQLQuotedString(txtGroupID.Text), txtGroupID.Text.Trim()))
				{
					DGMessagebox.Show(this, "Another group is already named '" + txtGroupID.Text + "'. Please choose a different name.", Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtGroupID.Focus();
					return;
				}

				// Rebuilds users and permissions from the lists. _dr was already changed in place
				// by cmdEditDialog_Click.
				_ss = GetUsers();
				_ps = getPermissions();

				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Column widths are fractions of the current list width. The permissions list gets 51% for
		/// the description and 11% for each right.
		/// </summary>
		private void FormSetup()
		{

			// Set up the Users
			lstMembers.Columns.Clear();
			lstMembers.ColumnAdd(Strings.StringGet(ME_NAME, "User", Ops.UPPER_FIRST), (int)(lstMembers.Width * 0.9));
			lstMembers.MultiSelect = true;

			lstNonMembers.Columns.Clear();
			lstNonMembers.ColumnAdd(Strings.StringGet(ME_NAME, "User", Ops.UPPER_FIRST), (int)(lstNonMembers.Width * 0.9));
			lstNonMembers.MultiSelect = true;

			// Set up the Permisisons
			lstPermissions.Columns.Clear();
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Description", Ops.UPPER_FIRST), (int)(lstPermissions.Width * 0.51));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "View", Ops.UPPER_FIRST), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Edit", Ops.UPPER_FIRST), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Create", Ops.UPPER_FIRST), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Delete", Ops.UPPER_FIRST), (int)(lstPermissions.Width * 0.11));
			lstPermissions.MultiSelect = true;
			// Keeps row positions fixed so that position i always matches _atPermissions[i], which
			// the checkbox handlers, getPermissions and the template code index by position.
			lstPermissions.AllowColumnReorder = false;
			lstPermissions.AllowSorting = false;
			
			SSTab1.SelectFirstVisibleTab();
			// Called directly so the tab frames are laid out even when the selected index did not
			// change.
			SSTab1_SelectedIndexChanged(SSTab1, new System.EventArgs());

            this.lstDialogs.Columns.Clear();
            this.lstDialogs.ColumnAdd(Strings.StringGet(ME_NAME, "DialogName", Ops.UPPER_FIRST), (int)(lstDialogs.Width * 0.51));
		}

		/// <summary>
		/// A double-click removes the selection from the group, the same as the remove button.
		/// </summary>
		private void lstMembers_DblClick(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				cmdRemove_Click(cmdRemove, new EventArgs());
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// A double-click adds the selection to the group, the same as the add button.
		/// </summary>
		private void lstNonMembers_DblClick(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				cmdAdd_Click(cmdAdd, new EventArgs());
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}
		
		private void SSTab1_SelectedIndexChanged(Object eventSender, EventArgs eventArgs)
		{
			try
			{
				SSTab1.DoTabFrames(fra);
				SSTab1PreviousTab = SSTab1.SelectedIndex;
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		private void txtDescription_Enter(Object eventSender, EventArgs eventArgs)
		{
			try
			{
                Co_AutoSelectText(txtDescription);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		private void txtGroupID_Enter(Object eventSender, EventArgs eventArgs)
		{
			try
			{
                Co_AutoSelectText(txtGroupID);
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Shows the rights of the selected rows in the checkboxes with in_lst_click_event set, so
		/// the checkbox handlers do not write back. For several rows, a right held by any selected
		/// row shows Indeterminate and otherwise Unchecked, and Allow All stays unchecked with
		/// every box enabled. For one row the exact states are shown. For none, all boxes are
		/// unchecked.
		/// </summary>
		private void lstPermissions_Click(Object eventSender, EventArgs eventArgs)
		{
			int idx = 0;
			int last_id = -1;

			try
			{
				in_lst_click_event = true;

				//Set up the default for an empty row
				CheckState chkd = CheckState.Unchecked;
				CheckState crte = CheckState.Unchecked;
				CheckState edit = CheckState.Unchecked;
				CheckState view = CheckState.Unchecked;
				CheckState allr = CheckState.Unchecked;
				CheckState tempchkd = CheckState.Unchecked;
				CheckState tempcrte = CheckState.Unchecked;
				CheckState tempview = CheckState.Unchecked;
				CheckState tempedit = CheckState.Unchecked;

				bool all_enabled = true;
				bool crt_enabled = true;
				bool dlt_enabled = true;
				bool vew_enabled = true;
				bool edit_enabled = true;

				for (int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					if (lstPermissions.Rows[i].Selected)
					{
						last_id = i;

						idx++;
						// A right is marked Indeterminate once any selected row has it and stays
						// so for the rest of the loop.
						tempview = _atPermissions[KeyToID(lstPermissions.Rows[i].Name)].bSelect ? CheckState.Indeterminate : view;
						tempcrte = _atPermissions[KeyToID(lstPermissions.Rows[i].Name)].bInsert ? CheckState.Indeterminate : crte;
						tempedit = _atPermissions[KeyToID(lstPermissions.Rows[i].Name)].bUpdate ? CheckState.Indeterminate : edit;
						tempchkd = _atPermissions[KeyToID(lstPermissions.Rows[i].Name)].bDelete ? CheckState.Indeterminate : chkd;

						chkd = tempchkd;
						crte = tempcrte;
						view = tempview;
						edit = tempedit;
					}
				}

				// 1. If more than 1 record is selected, give indeterminate state to anything tht
				//    isn't the same as the others
				// 2. If 1 record is selected, give the correct state for that row
				// 3. If no record is selected, don't check anything
				if (idx <= 1)
				{
					if (last_id >= 0)
					{
						view = _atPermissions[KeyToID(lstPermissions.Rows[last_id].Name)].bSelect ? CheckState.Checked : CheckState.Unchecked;
						crte = _atPermissions[KeyToID(lstPermissions.Rows[last_id].Name)].bInsert ? CheckState.Checked : CheckState.Unchecked;
						edit = _atPermissions[KeyToID(lstPermissions.Rows[last_id].Name)].bUpdate ? CheckState.Checked : CheckState.Unchecked;
						chkd = _atPermissions[KeyToID(lstPermissions.Rows[last_id].Name)].bDelete ? CheckState.Checked : CheckState.Unchecked;
					}
					// Allow All is checked, and the four boxes are disabled, only when a single
					// row holds all four rights.
					if ((view == CheckState.Checked) && (crte == CheckState.Checked) && (edit == CheckState.Checked) && (chkd == CheckState.Checked))
					{
						allr = CheckState.Checked;
						dlt_enabled = false;
						crt_enabled = false;
						edit_enabled = false;
						vew_enabled = false;
					}
					else
					{
						allr = CheckState.Unchecked;
						dlt_enabled = true;
						crt_enabled = true;
						edit_enabled = true;
						vew_enabled = true;
					}
				}

				chkAllRights.CheckState = allr;
				chkDelete.CheckState = chkd;
				chkCreate.CheckState = crte;
				chkEdit.CheckState = edit;
				chkView.CheckState = view;

				chkAllRights.Enabled = all_enabled;
				chkDelete.Enabled = dlt_enabled;
				chkCreate.Enabled = crt_enabled;
				chkEdit.Enabled = edit_enabled;
				chkView.Enabled = vew_enabled;

				return;
			}
			catch (Exception ex)
			{
				DisplayError(ex);
			}
			finally
			{
				// Always cleared, even after an error, so later user clicks are saved again.
				in_lst_click_event = false;
			}
		}

		/// <summary>
		/// Makes selection changes from the keyboard or from code refresh the checkboxes the same
		/// way a click does.
		/// </summary>
		private void lstPermissions_SelectedIndexChanged(Object sender, EventArgs evt)
		{
			try
			{
				lstPermissions_Click(lstPermissions, new EventArgs());
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Emits one CoPermission per row with at least one right, adding the flag values. For
		/// example, View plus Create gives 1 + 2 = 3. Rows with no rights are omitted.
		/// </summary>
		public CoPermissions getPermissions()
		{
            CoPermission p = null;
			CoPermissions ps = new CoPermissions();

			for (int i = 0; i < lstPermissions.Rows.Count; i++)
			{
				if (_atPermissions[i].bSelect || _atPermissions[i].bInsert || _atPermissions[i].bUpdate || _atPermissions[i].bDelete)
				{
					p = new CoPermission();
					p.SecuredObjectID = _atPermissions[i].SecuredObjectID;
					p.Rights = 0;
					if (_atPermissions[i].bSelect)
						p.Rights += CO_RIGHT_SELECT;

					if (_atPermissions[i].bInsert)
						p.Rights += CO_RIGHT_INSERT;

					if (_atPermissions[i].bUpdate)
						p.Rights += CO_RIGHT_UPDATE;

					if (_atPermissions[i].bDelete)
						p.Rights += CO_RIGHT_DELETE;

					ps.Add(p);
				}
			}

			return ps;
		}

		/// <summary>
		/// Returns the trimmed user IDs from the first column of the members list, in list order.
		/// </summary>
		public CoStrings GetUsers()
		{
			CoStrings users = new CoStrings();
		    string strUserID;
			
			for (int i = 0; i < lstMembers.Rows.Count; i++)
			{
				strUserID = lstMembers.Rows[i].Fields[0].Text.Trim();
				users.Add(strUserID);
			}

			return users;
		}
		

		/// <summary>
		/// The form first sizes itself to its content. Turning AutoSize off once it is shown lets
		/// the user resize it with the size grip.
		/// </summary>
		private void frmGroupProperties_Shown(Object sender, EventArgs e)
		{
			this.AutoSize = false;
		}

		/// <summary>
		/// Uses only the first selected dialog. The dialog's rights are taken from _dr by the ID
		/// decoded from the row key; if _dr has no entry for that ID, the dictionary lookup throws
		/// and DisplayError reports it. The rights are replaced only when the child form returns
		/// OK.
		/// </summary>
		private void cmdEditDialog_Click(object sender, System.EventArgs e)
		{
			if (lstDialogs.SelectedRows.Count == 0)
				return;

			try
			{
				var frmFLS = new frmFieldLevelSecurity();

				frmFLS.Init(txtGroupID.Text, KeyToID(lstDialogs.SelectedRows[0].Name), lstDialogs.SelectedRows[0].Fields[0].Text, _dr[KeyToID(lstDialogs.SelectedRows[0].Name)]);

				if (frmFLS.ShowDialog(this) == DialogResult.OK)
				{
					_dr[KeyToID(lstDialogs.SelectedRows[0].Name)] = frmFLS.FormRights;
				}
			}
			catch (Exception ex)
			{
                DisplayError(ex);
			}
		}

		/// <summary>
		/// Called from the constructor, before any Init method, so FormSetup and InitGeneral run on
		/// localized controls. The add and remove buttons show images instead of text.
		/// </summary>
		private void Localize()
		{
			this.Text = Strings.ControlStringGet(ME_NAME, "Groupproperties", this, Ops.UPPER_FIRST);
			_SSTab1_TabPage0.Text = Strings.ControlStringGet(ME_NAME, "Users", _SSTab1_TabPage0);
			Label3.Text = Strings.ControlStringGet(ME_NAME, "Allow", Label3, Ops.LOWER);
			Label2.Text = Strings.ControlStringGet(ME_NAME, "Usersnotinthisgroup", Label2, Ops.INITIAL_CAP);
			Label1.Text = Strings.ControlStringGet(ME_NAME, "Usersinthisgroup", Label1, Ops.INITIAL_CAP);
			lblDialogs.Text = Strings.ControlStringGet(ME_NAME, "Dialogs", lblDialogs, Ops.INITIAL_CAP);
			_SSTab1_TabPage1.Text = Strings.ControlStringGet(ME_NAME, "Permissions", _SSTab1_TabPage1);
			_SSTab1_TabPage2.Text = Strings.ControlStringGet(ME_NAME, "Dialogs", _SSTab1_TabPage2);
			_fra_1.Text = Strings.ControlStringGet(ME_NAME, "Permissions", _fra_1);
			cmdGetFromTemplate.Text = Strings.ControlStringGet(ME_NAME, "Template", cmdGetFromTemplate, Ops.ELLIPSES);
			chkAllRights.Text = Strings.ControlStringGet(ME_NAME, "Allrights", chkAllRights);
			chkDelete.Text = Strings.ControlStringGet(ME_NAME, "Delete", chkDelete);
			chkEdit.Text = Strings.ControlStringGet(ME_NAME, "Edit", chkEdit);
			chkCreate.Text = Strings.ControlStringGet(ME_NAME, "Create", chkCreate);
			chkView.Text = Strings.ControlStringGet(ME_NAME, "View", chkView);
			chkActive.Text = Strings.ControlStringGet(ME_NAME, "Active", chkActive);
			cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.UPPER_FIRST);
			cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.UPPER_FIRST);
			cmdEditDialog.Text = Strings.ControlStringGet(ME_NAME, "Edit", cmdEditDialog, Ops.ELLIPSES);
			lblBanner.Text = Strings.ControlStringGet(ME_NAME, "Usersmustbedisconnectedbeforenewsettingswilltakeeffect", lblBanner);
			lblDescription.Text = Strings.ControlStringGet(ME_NAME, "Description", lblDescription);
			lblGroupID.Text = Strings.ControlStringGet(ME_NAME, "Group", lblGroupID, Ops.INITIAL_CAP);
			cmdAdd.Text = "";
			cmdRemove.Text = "";
			cmdAdd.Image = Images.ImageGet(ME_NAME, "cmdBack.Image");
			cmdRemove.Image = Images.ImageGet(ME_NAME, "cmdNext.Image");
			ToolTip1.SetToolTip(cmdGetFromTemplate, Strings.StringGet(ME_NAME, "Getrightsfromsystemtemplate", Ops.UPPER_FIRST));
			ToolTip1.SetToolTip(cmdRemove, Strings.StringGet(ME_NAME, "Removeusersfromgroup", Ops.UPPER_FIRST));
			ToolTip1.SetToolTip(cmdAdd, Strings.StringGet(ME_NAME, "Adduserstogroup", Ops.UPPER_FIRST));
		}

		/// <summary>
		/// Edit is enabled only when exactly one dialog is selected.
		/// </summary>
		private void lstDialogs_Click(object sender, System.EventArgs e)
		{
			cmdEditDialog.Enabled = lstDialogs.SelectedRows.Count == 1;
		}

		/// <summary>
		/// The handler ignores its sender and arguments, so null is passed for both.
		/// </summary>
		private void lstDialogs_DoubleClick(object sender, System.EventArgs e)
		{
			cmdEditDialog_Click(null, null);
		}

		/// <summary>
		/// KeyPreview is on, so the form sees keys before its controls. They are passed on with the
		/// group permissions context.
		/// </summary>
		private void frmGroupProperties_KeyUp(object sender, KeyEventArgs e)
		{
			CaptureAppKeys(sender, e, ContextIDs.cntx_Security_Group_Permissions)
				;
		}
	}
}
