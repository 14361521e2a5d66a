/*
 * Drives a modal dialog that creates, copies or edits one user account, covering its ID, name,
 * password and password rules, linked employee record, group memberships and per-object allow and
 * deny rights. InitInsert, InitCopy and InitUpdate each fill the controls and set _ps, _ss and the
 * open mode, and each ends by calling InitGeneral to build the group lists and the rights grid.
 * The grid is backed by two lists aligned by position: _atPermissions holds the user's explicit
 * flags and _theGroupPermissionsArray the flags inherited from member groups. Checkbox handlers
 * edit the first list, and setPermissionCode renders both into letter codes. On OK, cmdOK_Click
 * validates the input, replaces _ps and _ss with getPermissions and GetGroups, and ends the dialog
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.Utils;
using DG.Utils.Conversion;
using DG.Utils.UI;
using DG.EA.BL;

using DG.Environment;
using DG.Resources;
using static DG.Utils.Consts;

namespace eadmin
{
	internal partial class frmUserProperties : DGFormBase
	{
		#region Constants

		// Bit flags to check for rights.
		private static readonly int CO_RIGHT_SELECT = 1;
		private static readonly int CO_RIGHT_INSERT = 2;
		private static readonly int CO_RIGHT_UPDATE = 4;
		private static readonly int CO_RIGHT_DELETE = 8;

		// Bit flags to check for denials.
		private static readonly int CO_DENY_SELECT = 1;
		private static readonly int CO_DENY_INSERT = 2;
		private static readonly int CO_DENY_UPDATE = 4;
		private static readonly int CO_DENY_DELETE = 8;

		#endregion
		#region Private Fields: User Interface

		/// <summary>
		/// Set last by InitInsert, InitCopy or InitUpdate. GetUser reloads the stored user only in
		/// update mode. cmdOK_Click requires the password boxes only in insert mode and checks the
		/// ID for uniqueness only in insert or copy mode.
		/// </summary>
		private DialogOpenMode _enmOpenMode = DialogOpenMode.enmNull;
		/// <summary>
		/// For an existing user, both password boxes are filled with twelve copies of this
		/// character. GetUser and cmdOK_Click treat exactly that text as "password not changed",
		/// and cmdOK_Click refuses any other password that contains the character.
		/// </summary>
		private char _chPWD = '©';

		#endregion
		#region Application Constants

		/// <summary>
		/// Section key passed to every localized string, message and image lookup in this form.
		/// </summary>
		private const string ME_NAME = "frmUserProperties";

		#endregion
		#region Private Fields: Data

		/// <summary>
		/// The user's own allow and deny flags, one entry per lstPermissions row in the same order,
		/// so entry i describes row i. It is rebuilt only by InitPermissions(true), so group
		/// changes keep the user's unsaved edits.
		/// </summary>
		private List<XPERMISSIONS> _atPermissions;
		/// <summary>
		/// Rights inherited from the groups in lstMembers. They line up with _atPermissions by
		/// index because both are filled from the same CoSecuredObjects query ordered by
		/// Description. Rebuilt on every InitPermissions call.
		/// </summary>
		private List<XPERMISSIONS> _theGroupPermissionsArray;
		/// <summary>
		/// True while lstPermissions_Click pushes a row's state into the checkboxes. The checkbox
		/// handlers return at once while it is set, so refreshing the display does not write those
		/// states back into _atPermissions.
		/// </summary>
		private bool in_lst_click_event;

		/// <summary>
		/// The user's permissions as set by an Init method. InitPermissions(true) reads it into
		/// _atPermissions, and cmdOK_Click replaces it with getPermissions() once all checks pass.
		/// </summary>
		private CoPermissions _ps;
		/// <summary>
		/// Group memberships as set by an Init method. initGroups lists them, and cmdOK_Click
		/// replaces the collection with GetGroups() on success.
		/// </summary>
		private CoGroupTypes _ss;

		#endregion

		/// <summary>
		/// Flat flags for one secured object. The four plain fields mirror the CO_RIGHT_* bits and
		/// the four *Deny fields mirror the CO_DENY_* bits.
		/// </summary>
		private class XPERMISSIONS
		{
			public string SecuredObjectID;
			public bool bSelect;
			public bool bInsert;
			public bool bUpdate;
			public bool bDelete;
			public bool bSelectDeny;
			public bool bInsertDeny;
			public bool bUpdateDeny;
			public bool bDeleteDeny;
		}

		/// <summary>
		/// Localize runs after InitializeComponent so its strings replace the bracketed designer
		/// texts. The two array helpers then fill lblLegend and fra; FormSetup later hands fra to
		/// SSTab1.
		/// </summary>
		public frmUserProperties()
		{
			InitializeComponent();

			Localize();

			//store the index of selected tab
			SSTab1PreviousTab = SSTab1.SelectedIndex;

			InitializelblLegend();
			Initializefra();

		}

		/// <summary>
		/// Copies the form's fields into usr. In update mode the stored record is loaded first, so
		/// any property this method does not set keeps its saved value.
		/// </summary>
		public void GetUser(CoUser usr)
		{
			if (_enmOpenMode == DialogOpenMode.enmUpdate)
			{
				usr.Load(txtUserID.Text);
			}

			usr.UserID = txtUserID.Text;
			usr.UserName = txtUserName.Text;
			usr.AgentID = ((CoItemData)cmbEmployee.SelectedItem).ItemID;
			usr.Active = chkActive.Checked;
			usr.Permissions = _ps;
			usr.Groups = _ss;
			usr.RequireStrongPassword = chkRequireStrongPwd.Checked;
			usr.RequireLoginPasswordChange = chkRequirePwdChange.Checked;
			
			// An unchecked age limit is stored as 0 days, and InitCopy and InitUpdate read 0 back
			// as an unchecked box.
			if(chkPasswordAgeLimit.Checked)
			{
				usr.PasswordAgeLimitDays = (int)calcPwdAge.NumericValue;
			}
			else
			{
				usr.PasswordAgeLimitDays = 0;
			}


			// The password is set only when the box no longer holds the twelve marker characters
			// written by InitUpdate; otherwise the stored password is left alone. The new value is
			// trimmed, matching the trimmed comparison in cmdOK_Click.
			if (txtPassword.Text != new string(_chPWD,12))
			{
				usr.PasswordSetAndValidate(txtPassword.Text.Trim());
				usr.PasswordAgeLimitDaysSet(usr.PasswordAgeLimitDays, true);
			}
		}

		/// <summary>
		/// Prepares the dialog for a new user with empty permissions and groups. Password defaults
		/// are no strong password (unless InitGeneral forces it), a change at next login, and a
		/// 120-day age limit. Insert and copy hide the disconnect warning, which stays visible only
		/// for updates.
		/// </summary>
		public void InitInsert(frmSecurity frmParent)
		{
			FormSetup();

			pnlWarning.Visible = false;
			lblBanner.Visible = false;
			Image1.Visible = false;

			InitEmployees();
			// Index 0 is the "None" entry that InitEmployees adds first.
			cmbEmployee.SelectedIndex = 0;
			
			chkRequireStrongPwd.Checked = false;
			chkRequirePwdChange.Checked = true;
			chkPasswordAgeLimit.Checked = true;
			calcPwdAge.NumericValue = 120;
			
			// Fresh, empty collections, so every object starts with no explicit right and the grid
			// shows only group rights.
			_ps = new CoPermissions();
			_ss = new CoGroupTypes();

			_enmOpenMode = DialogOpenMode.enmInsert;
			InitGeneral();
		}

		/// <summary>
		/// Prepares the dialog as a copy of strUserID. Status, strong-password setting, age limit,
		/// permissions and groups come from that user. ID, name and password start empty, and a
		/// password change at next login is forced on.
		/// </summary>
		public void InitCopy(frmSecurity frmParent, string strUserID)
		{
			FormSetup();

			//** initialize copy properties
			this.Text = "Copy of " + strUserID;

			//get old settings
			CoUser usrOld = new CoUser();
			usrOld.Load(strUserID);

			txtUserID.Text = "";
			txtUserName.Text = "";
			chkActive.Checked = usrOld.Active;
			chkRequireStrongPwd.Checked = usrOld.RequireStrongPassword;
			chkRequirePwdChange.Checked = true;
			chkPasswordAgeLimit.Checked = (usrOld.PasswordAgeLimitDays > 0);

			// The day count is set after the checkbox. If the box ends unchecked, InitGeneral
			// later zeroes and disables this value through SetPasswordAgeLimitControlState.
			calcPwdAge.NumericValue = usrOld.PasswordAgeLimitDays;

			pnlWarning.Visible = false;
			lblBanner.Visible = false;
			Image1.Visible = false;

			InitEmployees();
			cmbEmployee.SelectedIndex = 0;

			// _ps and _ss take the loaded user's collections directly. Edits in the dialog go to
			// _atPermissions and the list boxes, not to these, until OK replaces them.
			_ps = usrOld.Permissions;
			_ss = usrOld.Groups;

			_enmOpenMode = DialogOpenMode.enmCopy;
			InitGeneral();
		}

		/// <summary>
		/// Prepares the dialog for editing an existing user, loading it before FormSetup. The ID
		/// box becomes read-only because GetUser and the strong-password check in cmdOK_Click
		/// reload the record by that ID.
		/// </summary>
		public void InitUpdate(frmSecurity frmParent, string strUserID)
		{

			CoUser usr = new CoUser();
			usr.Load(strUserID);

			FormSetup();

			txtUserID.Text = strUserID;
			txtUserID.ReadOnly = true;
			txtUserID.BackColor = System.Drawing.SystemColors.Control;

			// An existing user keeps its ID and password, so these labels lose their required
			// state and the password tooltips are cleared.
			lblUserID.Required = false;
			lblUserID.Text = Strings.ControlStringGet(ME_NAME, "UserID", lblUserID, Ops.Colon);

			//** wipe out password tips for existing user
			lblPassword.Required = false;
			lblConfirmPassword.Required = false;
			ToolTip1.SetToolTip(txtPassword, "");
			ToolTip1.SetToolTip(txtConfirmPassword, "");

			txtUserName.Text = usr.UserName;
			// Both boxes get the same marker text, so the confirmation check in cmdOK_Click passes
			// when neither box is touched.
			txtPassword.Text = new string(_chPWD, 12);
			txtConfirmPassword.Text = new string(_chPWD, 12);

			chkRequireStrongPwd.Checked = usr.RequireStrongPassword;
			chkRequirePwdChange.Checked = usr.RequireLoginPasswordChange;
			chkPasswordAgeLimit.Checked = (usr.PasswordAgeLimitDays > 0);

			calcPwdAge.NumericValue = usr.PasswordAgeLimitDays;

			chkActive.Checked = usr.Active;

			InitEmployees(usr.AgentID);
			// The agent query included this user's AgentID, so its entry is normally present. If
			// it is not found, GetEmployeeListIndex returns 0 and "None" is selected.
			cmbEmployee.SelectedIndex = GetEmployeeListIndex(usr.AgentID);

			_ps = usr.Permissions;
			_ss = usr.Groups;

			_enmOpenMode = DialogOpenMode.enmUpdate;
			InitGeneral();
		}

		/// <summary>
		/// Shared final step of the three Init methods. initGroups must run first because
		/// InitPermissions reads lstMembers to work out inherited rights.
		/// </summary>
		private void InitGeneral()
		{
			initGroups();

			InitPermissions(true);

			// A system-wide strong-password rule overrides whatever the Init method set and locks
			// the checkbox so it cannot be cleared.
			if (DG.DB.Utils.Core.SystemRequiresStrongPassword)
			{
				chkRequireStrongPwd.Checked = true;
				chkRequireStrongPwd.Enabled = false;
			}
			else
			{
				chkRequireStrongPwd.Enabled = true;
			}

			//** Use the checked state of the chkPasswordAgeLimit checkbox to determine the enabled state of the numeric calc control.
			SetPasswordAgeLimitControlState();

			//** Disable editing of the Admin user
			if ((lblUserID.Text == "Admin") || ((txtUserID.Text == "Admin")))
			{
				DisableControls();
			}
		}

		#region Global Environment Procedures

		/// <summary>
		/// Fills lstMembers with the user's groups from _ss, and lstNonMembers with every CoGroups
		/// row not already held as a type "U" membership. Row names take the form "GroupID:Type",
		/// e.g. "G1:U". GetGroups and InitPermissions recover the type from the last character of
		/// that name.
		/// </summary>
		private void initGroups()
		{
			Results rs = null;
			bool bAdded;
			CoGroupType objGroupType;

			for (int i = 0; i < _ss.Count; i++)
			{
				lstMembers.RowAdd(_ss[i].GroupID + ":" + _ss[i].GroupType);
				lstMembers.FieldAdd(_ss[i].GroupID);
				lstMembers.FieldAdd(_ss[i].GroupTypeDescription);
				lstMembers.RowCommit();
			}

			bAdded = false;
			objGroupType = new CoGroupType();
			// Only user-type ("U") groups are offered as non-members. A membership of another type
			// with the same ID does not hide the "U" entry, because the match also requires type
			// "U".
			if (Connection.GetResults("SELECT GroupID FROM " + Common.CompanyDatabase + "..CoGroups", out rs))
			{
				while (rs.HasMoreRecords())
				{
					bAdded = false;
					for (int i = 0; i < _ss.Count; i++)
					{
						if (_ss[i].GroupID == rs.FieldValueString("GroupID").Trim() && _ss[i].GroupType == "U")
						{
							bAdded = true;
						}
					}

					if (!bAdded)
					{
						lstNonMembers.RowAdd(rs.FieldValueString("GroupID").Trim() + ":U");
						lstNonMembers.FieldAdd(rs.FieldValueString("GroupID").Trim());
						objGroupType.GroupType = "U";
						// objGroupType is reused here only to turn the type "U" into its
						// description text for the second column.
						lstNonMembers.FieldAdd(objGroupType.GroupTypeDescription);
						lstNonMembers.RowCommit();
					}
					rs.MoveNext();
				}
			}
			Connection.CloseResults(rs);
		}

		/// <summary>
		/// Rebuilds inherited group rights and redraws every code cell. With bQueryUser true it
		/// also rebuilds lstPermissions and _atPermissions from _ps. With false, as after a group
		/// move, the user's unsaved edits in _atPermissions are kept and only the group side
		/// changes.
		/// </summary>
		private void InitPermissions(bool bQueryUser)
		{
			Results rsSecObjects;
			int lngSecObject;
			CoPermissions psGroup = null;

			// set up the storage for the GROUP rights
			if (Connection.GetResults("SELECT Cnt = COUNT(SecuredObjectID) FROM " + Common.CompanyDatabase +
					"..CoSecuredObjects", out rsSecObjects))
			{
				// One empty entry per secured object, sized from the COUNT query, so the
				// index-based writes below land on existing entries. With no member groups every
				// entry stays all false.
				_theGroupPermissionsArray = new List<XPERMISSIONS>();

				//resize the array
				int lngUBound = rsSecObjects.FieldValueInt("Cnt") ;
				for (int i = 0; i < lngUBound; i++)
				{
					_theGroupPermissionsArray.Add(new XPERMISSIONS());
				}
				// The count result is closed before the per-group queries reuse the same variable.
				Connection.CloseResults(rsSecObjects);
				// iterate through the groups listbox to see what permissions the groups have
				for (int i = 0; i < lstMembers.Rows.Count; i++)
				{
					// The group type passed to GetGroup is the last character of the row name when
					// the name contains ':', else "U"; e.g. "G1:U" gives "U". Only the group's
					// Rights bits are read below, not its Denials.
					psGroup = CoConnection.Instance.GetGroup(lstMembers.Rows[i].Fields[0].Text, ((lstMembers.Rows[i].Name.IndexOf(':') >= 0) ? lstMembers.Rows[i].Name.Substring(lstMembers.Rows[i].Name.Length - Math.Min(lstMembers.Rows[i].Name.Length, 1)) : "U")).Permissions;
					//GetGroup provides the permissions that one group has associated with it
					//We need to determine what permissions can possibly be shared by all groups
					if (Connection.GetResults("SELECT SecuredObjectID, Description FROM " +
							Common.CompanyDatabase + "..CoSecuredObjects ORDER BY Description", out rsSecObjects))
					{
						//iterate through each secured object
						lngSecObject = 0;
						while (rsSecObjects.HasMoreRecords())
						{
							// Objects are visited in Description order, the same order used for
							// the user rows, which keeps both lists aligned by index.
							_theGroupPermissionsArray[lngSecObject].SecuredObjectID = rsSecObjects.FieldValueString("SecuredObjectID");
							//check all the rights the group has at the object
							for (int j = 0; j < psGroup.Count; j++)
							{
								if (psGroup[j].SecuredObjectID == _theGroupPermissionsArray[lngSecObject].SecuredObjectID) //we have a right/denial to the object
								{
									// OR-ing across groups means a right granted by any member
									// group is inherited, and a later group without it cannot
									// clear it.
									_theGroupPermissionsArray[lngSecObject].bSelect = _theGroupPermissionsArray[lngSecObject].bSelect || ((psGroup[j].Rights & CO_RIGHT_SELECT) == CO_RIGHT_SELECT);
									_theGroupPermissionsArray[lngSecObject].bInsert = _theGroupPermissionsArray[lngSecObject].bInsert || ((psGroup[j].Rights & CO_RIGHT_INSERT) == CO_RIGHT_INSERT);
									_theGroupPermissionsArray[lngSecObject].bUpdate = _theGroupPermissionsArray[lngSecObject].bUpdate || ((psGroup[j].Rights & CO_RIGHT_UPDATE) == CO_RIGHT_UPDATE);
									_theGroupPermissionsArray[lngSecObject].bDelete = _theGroupPermissionsArray[lngSecObject].bDelete || ((psGroup[j].Rights & CO_RIGHT_DELETE) == CO_RIGHT_DELETE);
								}

							}
							lngSecObject += 1;
							rsSecObjects.MoveNext();
						}
					}
					// Closed once per group, since the object query is rerun for each member
					// group.
					Connection.CloseResults(rsSecObjects);
				}
			}

			//only query the user's permissions when the form is first loading up
			if (bQueryUser)
			{
				// set up the storage for the user rights
				_atPermissions = new List<XPERMISSIONS>();
				if (Connection.GetResults("SELECT SecuredObjectID, Description FROM " +
					Common.CompanyDatabase + "..CoSecuredObjects ORDER BY Description", out rsSecObjects))
				{
					lngSecObject = 0;
					lstPermissions.Rows.Clear();
					while (rsSecObjects.HasMoreRecords())
					{
						// The row name encodes the row position, and lstPermissions_Click turns it
						// back into an _atPermissions index with KeyToID. The four blank fields
						// are the View, Edit, Create and Delete cells that setPermissionCode
						// fills.
						lstPermissions.RowAdd(DG.Utils.Conversion.General.IDToKey(lngSecObject));
						lstPermissions.FieldAdd(rsSecObjects.FieldValueString("Description"));
						lstPermissions.FieldAddBlanks(4);
						lstPermissions.RowCommit();
						_atPermissions.Add(new XPERMISSIONS());
						_atPermissions[lngSecObject].SecuredObjectID = rsSecObjects.FieldValueString("SecuredObjectID");
						// An object with no entry in _ps keeps all eight flags false, meaning no
						// explicit right or denial.
						for (int j = 0; j < _ps.Count; j++)
						{
							if (_ps[j].SecuredObjectID == _atPermissions[lngSecObject].SecuredObjectID) //we have a right to the object
							{
								_atPermissions[lngSecObject].bSelect = ((_ps[j].Rights & CO_RIGHT_SELECT) != 0);
								_atPermissions[lngSecObject].bInsert = ((_ps[j].Rights & CO_RIGHT_INSERT) != 0);
								_atPermissions[lngSecObject].bUpdate = ((_ps[j].Rights & CO_RIGHT_UPDATE) != 0);
								_atPermissions[lngSecObject].bDelete = ((_ps[j].Rights & CO_RIGHT_DELETE) != 0);

								_atPermissions[lngSecObject].bSelectDeny = ((_ps[j].Denials & CO_DENY_SELECT) != 0);
								_atPermissions[lngSecObject].bInsertDeny = ((_ps[j].Denials & CO_DENY_INSERT) != 0);
								_atPermissions[lngSecObject].bUpdateDeny = ((_ps[j].Denials & CO_DENY_UPDATE) != 0);
								_atPermissions[lngSecObject].bDeleteDeny = ((_ps[j].Denials & CO_DENY_DELETE) != 0);
							}

						}
						lngSecObject += 1;
						rsSecObjects.MoveNext();
					}
				}
				Connection.CloseResults(rsSecObjects);
			}

			// All four codes of every row are redrawn, since a group change can alter any
			// inherited letter.
			lngSecObject = 0;
			for (; lngSecObject < lstPermissions.Rows.Count; lngSecObject++)
			{
				setPermissionCode(lngSecObject, AccessType.atView);
				setPermissionCode(lngSecObject, AccessType.atEdit);
				setPermissionCode(lngSecObject, AccessType.atCreate);
				setPermissionCode(lngSecObject, AccessType.atDelete);
			}

			// Refreshes the checkbox panel for the current selection so it matches the recomputed
			// data.
			if (lstPermissions.SelectedRows.Count > 0)
			{
				lstPermissions_SelectedIndexChanged(lstPermissions, new System.EventArgs());
			}

			// Each move button is enabled only when its source list has rows to move.
			cmdAdd.Enabled = (lstNonMembers.Rows.Count > 0);
			cmdRemove.Enabled = (lstMembers.Rows.Count > 0);
		}

		/// <summary>
		/// Adds a "None" entry, then agents that have no user, plus the agent with CurrentAgentID
		/// so an existing link stays selectable. Items are appended to the combo box, not cleared
		/// first.
		/// </summary>
		private void InitEmployees(int CurrentAgentID)
		{
			/* Keep existing Employee association if it exists */
			cmbEmployee.Items.Add(new CoItemData(-1, "None"));

			Results rsEmps = null;
			if (Connection.GetResults("SELECT AgentID, PrefFullName FROM " + Common.CompanyDatabase +
					"..SHAgents WHERE UserID IS NULL OR AgentID = " + CurrentAgentID.ToString() +
					" ORDER BY PrefFullName", out rsEmps))
			{
				while (rsEmps.HasMoreRecords())
				{
					cmbEmployee.Items.Add(new CoItemData(rsEmps.FieldValueInt("AgentID"), rsEmps.FieldValueString("PrefFullName")));
					rsEmps.MoveNext();
				}
			}
			Connection.CloseResults(rsEmps);
		}

		private void InitEmployees()
		{
			InitEmployees(-1);
		}

		/// <summary>
		/// Purpose: finds and returns the cmbEmployee combo box index of the supplied AgentID.
		/// Dependencies: Depends on the initialization of cmdEmployee with items. (Populate the combo box with items)
		/// Used in init procedures that populate the combo box, because then the combobox index has
		/// different values than the AgentID as the AgentID might not be sequential.
		/// </summary>
		/// <param name="AgentID"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private int GetEmployeeListIndex(int AgentID)
		{
			// Starts at 0 so an AgentID that is not in the list selects the first item, "None".
			int AgentIndex = 0;

			for (int i = 0; i < cmbEmployee.Items.Count; i++)
			{
				if (AgentID == ((CoItemData)cmbEmployee.Items[i]).ItemID)
				{
					AgentIndex = i;
					break;
				}
			}
			return AgentIndex;
		}

		/// <summary>
		/// The value is the index into the code-letter arrays in setPermissionCode. Value + 1 is
		/// the lstPermissions column, because column 0 holds the description.
		/// </summary>
		private enum AccessType
		{
			atView = 0, atEdit, atCreate, atDelete
		}

		/// <summary>
		/// Renders one cell of row ItemIndex from the user flag in _atPermissions and the group
		/// flag in _theGroupPermissionsArray. Upper-case letters are explicit user rights and
		/// lower-case letters inherited ones. "x" is an explicit denial, drawn red and taking
		/// precedence over a user grant.
		/// </summary>
		private void setPermissionCode(int ItemIndex, AccessType at)
		{
			// For atEdit: iLoc = 2 (the Edit column) and arrayIdx = 1, which selects "E" or "e".
			int iLoc = (int)at + 1, arrayIdx = (int)at;
			string[] grantCodes = { "V", "E", "C", "D" };
			string[] inheritedCodes = { "v", "e", "c", "d" };
			string denyCode = "x";
			string userFlag = "", iFlag = "", denied = "";

			switch (at)
			{
				case AccessType.atView:
					if (_atPermissions[ItemIndex].bSelectDeny)
					{
						denied = denyCode;
					}
					else if (_atPermissions[ItemIndex].bSelect)
					{
						userFlag = grantCodes[arrayIdx];
					}
					if (_theGroupPermissionsArray[ItemIndex].bSelect)
					{
						iFlag = inheritedCodes[arrayIdx];
					}
					break;

				case AccessType.atEdit:
					if (_atPermissions[ItemIndex].bUpdateDeny)
					{
						denied = denyCode;
					}
					else if (_atPermissions[ItemIndex].bUpdate)
					{
						userFlag = grantCodes[arrayIdx];
					}
					if (_theGroupPermissionsArray[ItemIndex].bUpdate)
					{
						iFlag = inheritedCodes[arrayIdx];
					}
					break;

				case AccessType.atCreate:
					if (_atPermissions[ItemIndex].bInsertDeny)
					{
						denied = denyCode;
					}
					else if (_atPermissions[ItemIndex].bInsert)
					{
						userFlag = grantCodes[arrayIdx];
					}
					if (_theGroupPermissionsArray[ItemIndex].bInsert)
					{
						iFlag = inheritedCodes[arrayIdx];
					}
					break;

				case AccessType.atDelete:
					if (_atPermissions[ItemIndex].bDeleteDeny)
					{
						denied = denyCode;
					}
					else if (_atPermissions[ItemIndex].bDelete)
					{
						userFlag = grantCodes[arrayIdx];
					}
					if (_theGroupPermissionsArray[ItemIndex].bDelete)
					{
						iFlag = inheritedCodes[arrayIdx];
					}
					break;
			}

			// Examples for the View cell: a user denial with a group grant shows "xv" in red;
			// group and user grants show "v:V"; a user grant alone shows "V"; a group grant alone
			// shows "v"; nothing shows "--".
			if (denied != "")
			{
				lstPermissions.Rows[ItemIndex].Fields[iLoc].Text = denied + iFlag;
				lstPermissions.Rows[ItemIndex].Fields[iLoc].ForeColor = Color.Red;
			}
			else if (userFlag != "" && iFlag != "")
			{
				lstPermissions.Rows[ItemIndex].Fields[iLoc].Text = iFlag + ":" + userFlag;
				lstPermissions.Rows[ItemIndex].Fields[iLoc].ForeColor = Color.Black;
			}
			else if (userFlag != "" && iFlag == "")
			{
				lstPermissions.Rows[ItemIndex].Fields[iLoc].Text = userFlag;
				lstPermissions.Rows[ItemIndex].Fields[iLoc].ForeColor = Color.Black;
			}
			else if (iFlag != "")
			{
				lstPermissions.Rows[ItemIndex].Fields[iLoc].Text = iFlag;
				lstPermissions.Rows[ItemIndex].Fields[iLoc].ForeColor = Color.Black;
			}
			else
			{
				lstPermissions.Rows[ItemIndex].Fields[iLoc].Text = "--";
				lstPermissions.Rows[ItemIndex].Fields[iLoc].ForeColor = Color.Black;
			}
		}

		#endregion
		#region Control Event Procedures

		/// <summary>
		/// Allow All: checking it sets the four allow boxes and disables them together with all
		/// deny controls; unchecking clears and re-enables them. Each assignment raises that box's
		/// CheckStateChanged, whose handler writes the flag into _atPermissions for every selected
		/// row. A user click raises both Click and CheckStateChanged, and both reach this body, so
		/// it must give the same result when run twice.
		/// </summary>
		private void chkAllRights_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// Checking Allow All clears Deny All; unchecking it leaves Deny All as it was.
				chkAllDeny.Checked = !chkAllRights.Checked && chkAllDeny.Checked;
				chkAllDeny.Enabled = !chkAllRights.Checked;
				chkCreate.Enabled = !chkAllRights.Checked;
				chkDelete.Enabled = !chkAllRights.Checked;
				chkEdit.Enabled = !chkAllRights.Checked;
				chkView.Enabled = !chkAllRights.Checked;
				chkDenyCreate.Enabled = !chkAllRights.Checked;
				chkDenyDelete.Enabled = !chkAllRights.Checked;
				chkDenyEdit.Enabled = !chkAllRights.Checked;
				chkDenyView.Enabled = !chkAllRights.Checked;
				chkCreate.Checked = chkAllRights.Checked;
				chkDelete.Checked = chkAllRights.Checked;
				chkEdit.Checked = chkAllRights.Checked;
				chkView.Checked = chkAllRights.Checked;
				chkDenyCreate.Checked = false;
				chkDenyDelete.Checked = false;
				chkDenyEdit.Checked = false;
				chkDenyView.Checked = false;
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Routes state changes made in code through the same logic. The in_lst_click_event guard
		/// stops them while lstPermissions_Click is loading the panel.
		/// </summary>
		private void chkAllRights_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkAllRights_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Mirror of chkAllRights_Click for denials. Checking it sets all four deny boxes, clears
		/// all allow boxes, and disables both sides except Deny All itself.
		/// </summary>
		private void chkAllDeny_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// Checking Deny All clears Allow All; unchecking it leaves Allow All as it was.
				chkAllRights.Checked = !chkAllDeny.Checked && chkAllRights.Checked;
				chkAllRights.Enabled = !chkAllDeny.Checked;
				chkDenyCreate.Enabled = !chkAllDeny.Checked;
				chkDenyDelete.Enabled = !chkAllDeny.Checked;
				chkDenyEdit.Enabled = !chkAllDeny.Checked;
				chkDenyView.Enabled = !chkAllDeny.Checked;
				chkCreate.Enabled = !chkAllDeny.Checked;
				chkDelete.Enabled = !chkAllDeny.Checked;
				chkEdit.Enabled = !chkAllDeny.Checked;
				chkView.Enabled = !chkAllDeny.Checked;
				chkDenyCreate.Checked = chkAllDeny.Checked;
				chkDenyDelete.Checked = chkAllDeny.Checked;
				chkDenyEdit.Checked = chkAllDeny.Checked;
				chkDenyView.Checked = chkAllDeny.Checked;
				chkCreate.Checked = false;
				chkDelete.Checked = false;
				chkEdit.Checked = false;
				chkView.Checked = false;
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkAllDeny_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkAllDeny_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Writes the Create right into every selected row and redraws its Create cell. Checking it
		/// first clears Deny Create, whose own handler removes that denial from the same rows, so
		/// this path does not leave a right and its denial both set.
		/// </summary>
		private void chkCreate_Click(object eventSender, EventArgs eventArgs)
		{
			if (in_lst_click_event) { return; }
			// handle user update
			if (chkCreate.Checked)
			{
				chkDenyCreate.Checked = false;
			}
			int iUpdate = 0;
			for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
			{
				iUpdate = lstPermissions.SelectedRows[i].Index;
				_atPermissions[iUpdate].bInsert = chkCreate.Checked;
				setPermissionCode(iUpdate, AccessType.atCreate);
			}
		}

		private void chkCreate_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkCreate_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkCreate_Click, applied to the Delete right and its denial.
		/// </summary>
		private void chkDelete_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkDelete.Checked)
				{
					chkDenyDelete.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bDelete = chkDelete.Checked;
					setPermissionCode(iUpdate, AccessType.atDelete);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkDelete_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDelete_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkCreate_Click, applied to the Edit right, which is stored as bUpdate.
		/// </summary>
		private void chkEdit_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkEdit.Checked)
				{
					chkDenyEdit.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bUpdate = chkEdit.Checked;
					setPermissionCode(iUpdate, AccessType.atEdit);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkEdit_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkEdit_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkCreate_Click, applied to the View right, which is stored as bSelect.
		/// </summary>
		private void chkView_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkView.Checked)
				{
					chkDenyView.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bSelect = chkView.Checked;
					setPermissionCode(iUpdate, AccessType.atView);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkView_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkView_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Writes the Create denial into every selected row. Checking it first clears the Create
		/// allow box, whose handler removes the right from the same rows.
		/// </summary>
		private void chkDenyCreate_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkDenyCreate.Checked)
				{
					chkCreate.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bInsertDeny = chkDenyCreate.Checked;
					setPermissionCode(iUpdate, AccessType.atCreate);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkDenyCreate_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDenyCreate_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkDenyCreate_Click, applied to the Delete denial.
		/// </summary>
		private void chkDenyDelete_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkDenyDelete.Checked)
				{
					chkDelete.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bDeleteDeny = chkDenyDelete.Checked;
					setPermissionCode(iUpdate, AccessType.atDelete);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkDenyDelete_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDenyDelete_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkDenyCreate_Click, applied to the Edit denial.
		/// </summary>
		private void chkDenyEdit_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkDenyEdit.Checked)
				{
					chkEdit.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bUpdateDeny = chkDenyEdit.Checked;
					setPermissionCode(iUpdate, AccessType.atEdit);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkDenyEdit_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDenyEdit_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Same pattern as chkDenyCreate_Click, applied to the View denial.
		/// </summary>
		private void chkDenyView_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (in_lst_click_event) { return; }
				// handle user update
				if (chkDenyView.Checked)
				{
					chkView.Checked = false;
				}
				int iUpdate = 0;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iUpdate = lstPermissions.SelectedRows[i].Index;
					_atPermissions[iUpdate].bSelectDeny = chkDenyView.Checked;
					setPermissionCode(iUpdate, AccessType.atView);
				}
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void chkDenyView_CheckStateChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				chkDenyView_Click(eventSender, eventArgs);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Moves the selected non-member groups into lstMembers, copying row name and both fields,
		/// then recomputes inherited rights.
		/// </summary>
		private void cmdAdd_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				int iListIndex = 0;
				for (int i = 0; i < lstNonMembers.SelectedRows.Count; i++)
				{
					lstMembers.RowAdd(lstNonMembers.SelectedRows[i].Name);
					lstMembers.FieldAdd(lstNonMembers.SelectedRows[i].Fields[0].Text);
					lstMembers.FieldAdd(lstNonMembers.SelectedRows[i].Fields[1].Text);
					lstMembers.RowCommit();
				}
				// Rows are removed from the last selected back to the first so each removal does
				// not shift the indexes still to be removed. iListIndex ends as the index of
				// SelectedRows[0].
				for (int i = lstNonMembers.SelectedRows.Count - 1; i >= 0; i--)
				{
					iListIndex = lstNonMembers.SelectedRows[i].Index;
					lstNonMembers.Rows.RemoveAt(iListIndex);
				}
				cmdAdd.Enabled = (lstNonMembers.Rows.Count > 0);
				cmdRemove.Enabled = (lstMembers.Rows.Count > 0);
				// Selects the row that has moved into the freed position so repeated clicks keep
				// moving groups. If no row is left there, nothing is selected.
				if (iListIndex >= 0 && lstNonMembers.Rows.Count > iListIndex)
				{
					lstNonMembers.Rows[iListIndex].Selected = true;
					lstNonMembers.Focus();
				}
				// Passing false keeps the user's explicit edits and refreshes only the inherited
				// letters.
				InitPermissions(false);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Opens the template dialog and merges the chosen template's rights into _atPermissions.
		/// With bHasTemplate true the template replaces the user's rights. Otherwise its rights are
		/// added to the existing ones, and any user denial still wins.
		/// </summary>
		private void cmdGetFromTemplate_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				var frmCopySys = new frmCopySystemTemplate();
				CoPermissions psTemp = null;
				bool bHasTemplate = false;
				bool bPermFound;

				frmCopySys.Init(this);
				frmCopySys.lblObjectName.Text = "Copy to user: " + txtUserID.Text;
				frmCopySys.lblDescription.Text = txtUserName.Text;
				// Modal, so execution waits here until the template dialog closes.
				frmCopySys.ShowDialog(this);

				// Copy the template rights to the user.
				if (!FormManager.FormIsCanceled(frmCopySys))
				{
					// psTemp and bHasTemplate are filled from the template dialog before it is
					// unloaded.
					frmCopySys.getPermissions(ref psTemp, ref bHasTemplate);

					FormManager.FormUnload(frmCopySys);
					// now iterate through the template rights and update user's _atPermissions
					for (int i = 0; i < lstPermissions.Rows.Count; i++)
					{
						bPermFound = false;
						for (int j = 0; j < psTemp.Count; j++)
						{
							// if we find the matching permission
							if (psTemp[j].SecuredObjectID == _atPermissions[i].SecuredObjectID)
							{
								bPermFound = true;
								// if there's an explicit flag, just copy it
								if (bHasTemplate)
								{
									// A template right that is granted clears the matching user
									// denial. A right the template does not grant is set false
									// without touching the denial.
									_atPermissions[i].bSelect = (psTemp[j].Rights & CO_RIGHT_SELECT) != 0;
									_atPermissions[i].bInsert = (psTemp[j].Rights & CO_RIGHT_INSERT) != 0;
									_atPermissions[i].bUpdate = (psTemp[j].Rights & CO_RIGHT_UPDATE) != 0;
									_atPermissions[i].bDelete = (psTemp[j].Rights & CO_RIGHT_DELETE) != 0;
									// If the template right is set to true, make sure that the
									// user's deny is cleared.
									if (_atPermissions[i].bSelect)
									{
										_atPermissions[i].bSelectDeny = false;
									}

									if (_atPermissions[i].bInsert)
									{
										_atPermissions[i].bInsertDeny = false;
									}

									if (_atPermissions[i].bUpdate)
									{
										_atPermissions[i].bUpdateDeny = false;
									}

									if (_atPermissions[i].bDelete)
									{
										_atPermissions[i].bDeleteDeny = false;
									}
								}
								else // otherwise, we need to do some logic
								{
									// Example: a user with View denied and no Edit, given a
									// template granting View and Edit, ends with Edit allowed and
									// View still denied.
									_atPermissions[i].bSelect = (_atPermissions[i].bSelect || ((psTemp[j].Rights & CO_RIGHT_SELECT) != 0));
									_atPermissions[i].bInsert = (_atPermissions[i].bInsert || ((psTemp[j].Rights & CO_RIGHT_INSERT) != 0));
									_atPermissions[i].bUpdate = (_atPermissions[i].bUpdate || ((psTemp[j].Rights & CO_RIGHT_UPDATE) != 0));
									_atPermissions[i].bDelete = (_atPermissions[i].bDelete || ((psTemp[j].Rights & CO_RIGHT_DELETE) != 0));

									// A deny of the user overrides any right gained
									// from the template.
									if (_atPermissions[i].bSelectDeny)
									{
										_atPermissions[i].bSelect = false;
									}

									if (_atPermissions[i].bInsertDeny)
									{
										_atPermissions[i].bInsert = false;
									}

									if (_atPermissions[i].bUpdateDeny)
									{
										_atPermissions[i].bUpdate = false;
									}

									if (_atPermissions[i].bDeleteDeny)
									{
										_atPermissions[i].bDelete = false;
									}
								}
							}
						}
						// if no matching permission was found and we have a template
						// set all the rights to false so we inherit from group
						if (bHasTemplate && !bPermFound)
						{
							// With an explicit template, objects the template omits lose every
							// user right and denial, leaving only inherited group rights in their
							// cells.
							_atPermissions[i].bSelect = false;
							_atPermissions[i].bInsert = false;
							_atPermissions[i].bUpdate = false;
							_atPermissions[i].bDelete = false;
							_atPermissions[i].bSelectDeny = false;
							_atPermissions[i].bInsertDeny = false;
							_atPermissions[i].bUpdateDeny = false;
							_atPermissions[i].bDeleteDeny = false;
						}
					}

					// All four codes are redrawn for every row because the template can change any
					// object.
					for (int lngSecObject = 0; lngSecObject < lstPermissions.Rows.Count; lngSecObject++)
					{
						setPermissionCode(lngSecObject, AccessType.atView);
						setPermissionCode(lngSecObject, AccessType.atEdit);
						setPermissionCode(lngSecObject, AccessType.atCreate);
						setPermissionCode(lngSecObject, AccessType.atDelete);
					}
				}

				// Reloads the checkbox panel for the selected rows. This runs even when the
				// template dialog was cancelled.
				lstPermissions_Click(lstPermissions, new System.EventArgs());
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Mirror of cmdAdd_Click: moves the selected member groups back to lstNonMembers and
		/// recomputes inherited rights.
		/// </summary>
		private void cmdRemove_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				int iListIndex = 0;
				for (int i = 0; i < lstMembers.SelectedRows.Count; i++)
				{
					lstNonMembers.RowAdd(lstMembers.SelectedRows[i].Name);
					lstNonMembers.FieldAdd(lstMembers.SelectedRows[i].Fields[0].Text);
					lstNonMembers.FieldAdd(lstMembers.SelectedRows[i].Fields[1].Text);
					lstNonMembers.RowCommit();
				}
				for (int i = lstMembers.SelectedRows.Count - 1; i >= 0; i--)
				{
					iListIndex = lstMembers.SelectedRows[i].Index;
					lstMembers.Rows.RemoveAt(iListIndex);
				}
				cmdAdd.Enabled = (lstNonMembers.Rows.Count > 0);
				cmdRemove.Enabled = (lstMembers.Rows.Count > 0);
				if (iListIndex >= 0 && lstMembers.Rows.Count > iListIndex)
				{
					lstMembers.Rows[iListIndex].Selected = true;
					lstMembers.Focus();
				}
				InitPermissions(false);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Ends the dialog with DialogResult.Cancel; _ps and _ss are not replaced.
		/// </summary>
		private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Runs these checks in order and stops at the first failure, focusing the field at fault:
		/// required fields, matching passwords, no marker character in a new password, a positive
		/// age limit, and confirmation before turning on strong passwords with an unchanged
		/// password. It then checks for a unique ID on new users and that no other agent already
		/// holds this user ID. Only after all of these does it replace _ss and _ps and end the
		/// dialog with OK.
		/// </summary>
		private void cmdOK_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				var cfr = new CFieldRequired();
				cfr.AddControl(txtUserID, lblUserID);
				cfr.AddControl(txtUserName, lblUserName);

				// Password boxes are required only in insert mode; an update may keep the existing
				// password.
				if (_enmOpenMode == DialogOpenMode.enmInsert)
				{
					cfr.AddControl(txtPassword, lblPassword);
					cfr.AddControl(txtConfirmPassword, lblConfirmPassword);
				}

				if (!cfr.CheckRequiredControls())
				{
					cfr = null;
					return;
				}

				cfr = null;

				// Both sides are trimmed, so passwords that differ only in leading or trailing
				// spaces count as a match.
				if (txtPassword.Text.Trim() != txtConfirmPassword.Text.Trim())
				{
					DGMessagebox.Show(this, "The new password was not correctly confirmed." + "\r\n" + "Be sure that the confirmation password exactly matches the new password.",
							Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtPassword.Focus();
					return;
				}

				// The exact twelve-character marker text is accepted, but any other password
				// containing the marker character is refused.
				if ((txtPassword.Text != new string(_chPWD, 12)) && txtPassword.Text.Contains(new string(_chPWD, 1)))
				{
					DGMessagebox.Show(this, Strings.MessageStringGet(ME_NAME, "ReEnterInvalidPassword"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtPassword.Focus();
					return;
				}

				// An enabled age limit needs at least 1 day, because 0 is how GetUser stores an
				// unchecked limit.
				if (chkPasswordAgeLimit.Checked && calcPwdAge.NumericValue <= 0)
				{
					DGMessagebox.Show(this, Strings.MessageStringGet(ME_NAME, "ToRequireAPasswordChangeYouMustSpecifyDays"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					calcPwdAge.Focus();
					return;
				}

				if (_enmOpenMode == DialogOpenMode.enmUpdate)
				{
					CoUser usrExisting = new CoUser();
					usrExisting.Load(txtUserID.Text);

					// When strong passwords are switched on but the password is left unchanged,
					// the user is prompted. Answering No returns to the form without saving.
					if (!usrExisting.RequireStrongPassword
						&& chkRequireStrongPwd.Checked
						&& txtPassword.Text == new string(_chPWD, 12)
						&& DialogResult.No == DGMessagebox.Show(this, Strings.MessageStringGet(ME_NAME, "ExistingPasswordWillNotBeReValidated"), Common.ExecutingAppName, MessageBoxButtons.YesNo))
					{
						return;
					}
				}

				// Only new IDs are checked, since an updated user's ID is read-only. Blank IDs
				// were already caught by the required-field check.
				if ((_enmOpenMode == DialogOpenMode.enmInsert || _enmOpenMode == DialogOpenMode.enmCopy) &&
						(txtUserID.Text != "") &&
						 !DG.DB.Utils.General.ValidateUnique("UserID", "CoUsers", "UserID = " + DG.DB.Utils.Basic.SQLQuotedString(txtUserID.Text), (txtUserID.Text.Trim()))) {
					DGMessagebox.Show(this, "User '" + txtUserID.Text + "' already exists.", Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtUserID.Focus();
					return;
				}

				// Fails when an SHAgents row other than the selected agent already holds this user
				// ID. The ID is padded with spaces to MaxLength (8), so "bob" becomes "bob"
				// followed by 5 spaces.
				if (!DG.DB.Utils.General.ValidateUnique("UserID", "SHAgents",
						"UserID = " + DG.DB.Utils.Basic.SQLQuotedString(txtUserID.Text) +
						" And AgentID <> " + ((CoItemData)cmbEmployee.Items[cmbEmployee.SelectedIndex]).ItemID.ToString(),
						txtUserID.Text + new string(' ', txtUserID.MaxLength - txtUserID.Text.Length))) {
					DGMessagebox.Show(this, "Employee/Contractor '" + cmbEmployee.Text + "' is already assigned.", Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					cmbEmployee.Focus();
					return;
				}

				// GetUser fills a new CoUser from the controls. Any exception raised inside it
				// lands in the catch, which shows the error and leaves the dialog open.
				CoUser usr = new CoUser();

				GetUser(usr);
				// _ss and _ps are replaced only after every check has passed, so a cancelled or
				// failed OK leaves them as loaded.
				_ss = GetGroups();
				_ps = getPermissions();
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		//Form initialization stuff
		private void FormSetup()
		{
			//clear out columns from display
			lstMembers.Columns.Clear();
			//add column header for group
			lstMembers.ColumnAdd(Strings.StringGet(ME_NAME, "Group", Ops.Initialize), (int)(lstMembers.Width * 0.59));
			//add column header for group type
			lstMembers.ColumnAdd(Strings.StringGet(ME_NAME, "Type", Ops.Initialize), (int)(lstMembers.Width * 0.31));
			lstMembers.MultiSelect = true;

			//clear out columns from display
			lstNonMembers.Columns.Clear();
			//add column header for group
			lstNonMembers.ColumnAdd(Strings.StringGet(ME_NAME, "Group", Ops.Initialize), (int)(lstNonMembers.Width * 0.59));
			//add column header for group type
			lstNonMembers.ColumnAdd(Strings.StringGet(ME_NAME, "Type", Ops.Initialize), (int)(lstNonMembers.Width * 0.31));
			lstNonMembers.MultiSelect = true;


			//clear out columns from display
			lstPermissions.Columns.Clear();
			//add column header for object description
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Description", Ops.Initialize), (int)(lstPermissions.Width * 0.51));
			// Column widths are fractions of the list width, truncated by the int cast: at 404
			// pixels the description gets 206 and each code column 44.
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "View", Ops.Initialize), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Edit", Ops.Initialize), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Create", Ops.Initialize), (int)(lstPermissions.Width * 0.11));
			lstPermissions.ColumnAdd(Strings.StringGet(ME_NAME, "Delete", Ops.Initialize), (int)(lstPermissions.Width * 0.11));

			// Multi-select lets one checkbox change apply to several objects. Sorting and
			// reordering stay off because the checkbox handlers use a row's Index directly as its
			// _atPermissions index.
			lstPermissions.MultiSelect = true;
			lstPermissions.AllowColumnReorder = false;
			lstPermissions.AllowSorting = false;

			// fra must already be filled by Initializefra, which the constructor runs before any
			// Init method calls this.
			SSTab1.DoTabFrames(fra);
			SSTab1.SelectFirstVisibleTab();

			// Called once by hand so the initial tab index is recorded.
			SSTab1_SelectedIndexChanged(SSTab1, new System.EventArgs());
		}

		/// <summary>
		/// Locks group membership and the Active status only. The name, password, employee and
		/// password-rule fields remain editable.
		/// </summary>
		private void DisableControls()
		{
			SSTab1.Enabled = false;
			chkActive.Enabled = false;
			lstMembers.Enabled = false;
			lstNonMembers.Enabled = false;
			lstMembers.BackColor = System.Drawing.SystemColors.Control;
			lstNonMembers.BackColor = System.Drawing.SystemColors.Control;
			cmdAdd.Enabled = false;
			cmdRemove.Enabled = false;

		}
		/// <summary>
		/// Double-clicking a member group removes it, as the Remove button does.
		/// </summary>
		private void lstMembers_DblClick(object eventSender, EventArgs eventArgs)
		{
			try
			{
				cmdRemove_Click(cmdRemove, new System.EventArgs());
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Double-clicking a non-member group adds it, as the Add button does.
		/// </summary>
		private void lstNonMembers_DblClick(object eventSender, EventArgs eventArgs)
		{
			try
			{
				cmdAdd_Click(cmdAdd, new System.EventArgs());
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Copies the flags of the selected permission rows into the eight checkboxes and sets
		/// which boxes are enabled. Allow All or Deny All is checked when the shown row has all
		/// four rights or all four denials, and either one disables the other side.
		/// </summary>
		private void lstPermissions_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				// Set first so the CheckStateChanged events raised by the assignments below do not
				// write back into _atPermissions. The finally block clears it even on error.
				in_lst_click_event = true;
				// states carried over from the selected rows already visited
				CheckState prevView = CheckState.Unchecked, prevEdit = CheckState.Unchecked;
				CheckState prevCreate = CheckState.Unchecked, prevDel = CheckState.Unchecked;
				CheckState prevDenyView = CheckState.Unchecked, prevDenyEdit = CheckState.Unchecked;
				CheckState prevDenyCreate = CheckState.Unchecked, prevDenyDel = CheckState.Unchecked;
				CheckState chkViewState = CheckState.Unchecked, chkEditState = CheckState.Unchecked;
				CheckState chkCreateState = CheckState.Unchecked, chkDelState = CheckState.Unchecked;
				CheckState chkDenyViewState = CheckState.Unchecked, chkDenyEditState = CheckState.Unchecked;
				CheckState chkDenyCreateState = CheckState.Unchecked, chkDenyDelState = CheckState.Unchecked;
				CheckState chkSelectAll = CheckState.Unchecked, chkDenyAll = CheckState.Unchecked;
				bool selAllEn = true, selAllDenyEn = true;
				bool viewEn = true, editEn = true, createEn = true, delEn = true;
				bool denyViewEn = true, denyEditEn = true, denyCreateEn = true, denyDelEn = true;

				int iIndex = 0;
				int iKey;
				for (int i = 0; i < lstPermissions.SelectedRows.Count; i++)
				{
					iIndex = lstPermissions.SelectedRows[i].Index;
					// The key stored in the row name, not the row's Index, selects the
					// _atPermissions entry here.
					iKey = DG.Utils.Conversion.General.KeyToID(lstPermissions.SelectedRows[i].Name);
					chkViewState = _atPermissions[iKey].bSelect ? CheckState.Indeterminate : prevView;
					chkCreateState = _atPermissions[iKey].bInsert ? CheckState.Indeterminate : prevCreate;
					chkEditState = _atPermissions[iKey].bUpdate ? CheckState.Indeterminate : prevEdit;
					chkDelState = _atPermissions[iKey].bDelete ? CheckState.Indeterminate : prevDel;
					prevDel = chkDelState;
					prevCreate = chkCreateState;
					prevView = chkViewState;
					prevEdit = chkEditState;

					chkDenyViewState = _atPermissions[iKey].bSelectDeny ? CheckState.Indeterminate : prevDenyView;
					chkDenyCreateState = _atPermissions[iKey].bInsertDeny ? CheckState.Indeterminate : prevDenyCreate;
					chkDenyEditState = _atPermissions[iKey].bUpdateDeny ? CheckState.Indeterminate : prevDenyEdit;
					chkDenyDelState = _atPermissions[iKey].bDeleteDeny ? CheckState.Indeterminate : prevDenyDel;
					prevDenyDel = chkDenyDelState;
					prevDenyCreate = chkDenyCreateState;
					prevDenyView = chkDenyViewState;
					prevDenyEdit = chkDenyEditState;
				}

				if (lstPermissions.SelectedRows.Count > 0)
				{
					// the states shown are taken from the last selected row
					if (iIndex >= 0)
					{
						iKey = DG.Utils.Conversion.General.KeyToID(lstPermissions.Rows[iIndex].Name);
						chkViewState = _atPermissions[iKey].bSelect ? CheckState.Checked : CheckState.Unchecked;
						chkCreateState = _atPermissions[iKey].bInsert ? CheckState.Checked : CheckState.Unchecked;
						chkEditState = _atPermissions[iKey].bUpdate ? CheckState.Checked : CheckState.Unchecked;
						chkDelState = _atPermissions[iKey].bDelete ? CheckState.Checked : CheckState.Unchecked;
						chkDenyViewState = _atPermissions[iKey].bSelectDeny ? CheckState.Checked : CheckState.Unchecked;
						chkDenyCreateState = _atPermissions[iKey].bInsertDeny ? CheckState.Checked : CheckState.Unchecked;
						chkDenyEditState = _atPermissions[iKey].bUpdateDeny ? CheckState.Checked : CheckState.Unchecked;
						chkDenyDelState = _atPermissions[iKey].bDeleteDeny ? CheckState.Checked : CheckState.Unchecked;
					}

					// When the row has all four rights, Allow All is checked and every individual
					// box plus the whole deny side is disabled, leaving only Allow All to change.
					if (chkViewState == CheckState.Checked &&
							chkCreateState == CheckState.Checked &&
							chkEditState == CheckState.Checked &&
							chkDelState == CheckState.Checked)
					{
						chkSelectAll = CheckState.Checked;
						createEn = false;
						delEn = false;
						editEn = false;
						viewEn = false;
						selAllDenyEn = false;
						denyCreateEn = false;
						denyDelEn = false;
						denyEditEn = false;
						denyViewEn = false;
					}
					else
					{
						chkSelectAll = CheckState.Unchecked;
						createEn = true;
						delEn = true;
						editEn = true;
						viewEn = true;
					}

					// When the row has all four denials, Deny All is checked and all allow
					// controls are disabled. The else branch re-enables the deny boxes only when
					// Allow All is not checked, so the disabling set above is kept.
					if (chkDenyViewState == CheckState.Checked &&
							chkDenyCreateState == CheckState.Checked &&
							chkDenyEditState == CheckState.Checked &&
							chkDenyDelState == CheckState.Checked)
					{
						chkDenyAll = CheckState.Checked;
						denyCreateEn = false;
						denyDelEn = false;
						denyEditEn = false;
						denyViewEn = false;
						selAllEn = false;
						createEn = false;
						delEn = false;
						editEn = false;
						viewEn = false;
					}
					else if (chkSelectAll != CheckState.Checked)
					{
						chkDenyAll = CheckState.Unchecked;
						denyCreateEn = true;
						denyDelEn = true;
						denyEditEn = true;
						denyViewEn = true;
					}
				}
				// With no row selected, every box ends unchecked and enabled from the initial
				// values.
				chkAllRights.CheckState = chkSelectAll;
				chkDelete.CheckState = chkDelState;
				chkCreate.CheckState = chkCreateState;
				chkEdit.CheckState = chkEditState;
				chkView.CheckState = chkViewState;

				chkAllRights.Enabled = selAllEn;
				chkDelete.Enabled = delEn;
				chkCreate.Enabled = createEn;
				chkEdit.Enabled = editEn;
				chkView.Enabled = viewEn;

				//deny checkbox assignment based on selected items
				chkAllDeny.CheckState = chkDenyAll;
				chkDenyDelete.CheckState = chkDenyDelState;
				chkDenyCreate.CheckState = chkDenyCreateState;
				chkDenyEdit.CheckState = chkDenyEditState;
				chkDenyView.CheckState = chkDenyViewState;

				chkAllDeny.Enabled = selAllDenyEn;
				chkDenyDelete.Enabled = denyDelEn;
				chkDenyCreate.Enabled = denyCreateEn;
				chkDenyEdit.Enabled = denyEditEn;
				chkDenyView.Enabled = denyViewEn;

			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
			finally
			{
				in_lst_click_event = false;
			}
		}

		/// <summary>
		/// Selection changes by keyboard or mouse refresh the checkbox panel the same way a click
		/// does.
		/// </summary>
		private void lstPermissions_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				lstPermissions_Click(lstPermissions, new System.EventArgs());
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Stores the tab now shown in SSTab1PreviousTab.
		/// </summary>
		private void SSTab1_SelectedIndexChanged(object eventSender, EventArgs eventArgs)
		{
			try
			{
				SSTab1PreviousTab = SSTab1.SelectedIndex;
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Selects the box's text on entry through the shared helper; the three handlers below do
		/// the same for their boxes.
		/// </summary>
		private void txtConfirmPassword_Enter(object eventSender, EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtConfirmPassword);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void txtPassword_Enter(object eventSender, EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtPassword);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void txtUserID_Enter(object eventSender, EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtUserID);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		private void txtUserName_Enter(object eventSender, EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtUserName);
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		#endregion
		#region Public Procedures

		/// <summary>
		/// Builds one CoPermission for each object that has at least one right or denial; objects
		/// with none are left out. Example: View and Edit allowed with Delete denied gives Rights 1
		/// + 4 = 5 and Denials 8.
		/// </summary>
		public CoPermissions getPermissions()
		{
			CoPermission pTmp = null;
			var permissions = new CoPermissions();
			for (int i = 0; i < lstPermissions.Rows.Count; i++)
			{
				if (_atPermissions[i].bSelect || _atPermissions[i].bInsert || _atPermissions[i].bUpdate ||
						_atPermissions[i].bDelete || _atPermissions[i].bSelectDeny || _atPermissions[i].bInsertDeny ||
						_atPermissions[i].bUpdateDeny || _atPermissions[i].bDeleteDeny)
				{
					pTmp = new CoPermission();

					pTmp.SecuredObjectID = _atPermissions[i].SecuredObjectID;
					pTmp.Rights = 0;
					if (_atPermissions[i].bSelect)
					{
						pTmp.Rights += CO_RIGHT_SELECT;
					}
					if (_atPermissions[i].bInsert)
					{
						pTmp.Rights += CO_RIGHT_INSERT;
					}
					if (_atPermissions[i].bUpdate)
					{
						pTmp.Rights += CO_RIGHT_UPDATE;
					}
					if (_atPermissions[i].bDelete)
					{
						pTmp.Rights += CO_RIGHT_DELETE;
					}

					pTmp.Denials = 0;
					if (_atPermissions[i].bSelectDeny)
					{
						pTmp.Denials += CO_DENY_SELECT;
					}
					if (_atPermissions[i].bInsertDeny)
					{
						pTmp.Denials += CO_DENY_INSERT;
					}
					if (_atPermissions[i].bUpdateDeny)
					{
						pTmp.Denials += CO_DENY_UPDATE;
					}
					if (_atPermissions[i].bDeleteDeny)
					{
						pTmp.Denials += CO_DENY_DELETE;
					}

					permissions.Add(pTmp);
				}
			}
			return permissions;
		}

		/// <summary>
		/// Builds one CoGroupType per row of lstMembers. The ID comes from the first field and the
		/// type from the last character of the row name, so "G1:U" gives "U" and an empty name
		/// gives an empty type.
		/// </summary>
		public CoGroupTypes GetGroups()
		{
			CoGroupType gTmp;
			var groupTypes = new CoGroupTypes();
			for (int i = 0; i < lstMembers.Rows.Count; i++)
			{
				gTmp = new CoGroupType();
				gTmp.GroupID = lstMembers.Rows[i].Fields[0].Text;
				gTmp.GroupType = lstMembers.Rows[i].Name.Substring(lstMembers.Rows[i].Name.Length - Math.Min(lstMembers.Rows[i].Name.Length, 1));
				groupTypes.Add(gTmp);
			}

			return groupTypes;
		}

		/// <summary>
		/// Replaces the designer texts and tooltips with localized strings looked up under ME_NAME.
		/// This runs once, from the constructor.
		/// </summary>
		private void Localize()
		{

			//frmUserProperties.Text
			this.Text = Strings.ControlStringGet(ME_NAME, "Userproperties", this);

			_SSTab1_TabPage0.Text = Strings.ControlStringGet(ME_NAME, "Groups", _SSTab1_TabPage0);

			Label1.Text = Strings.ControlStringGet(ME_NAME, "Groupsthisuserisamemberof",
				Label1, Ops.Colon); // [*Groups this user is a member of:]

			Label2.Text = Strings.ControlStringGet(ME_NAME, "Groupsthisuserisnotamemberof",
				Label2, Ops.Colon); // [Groups this users is *not a member of:]

			_SSTab1_TabPage1.Text = Strings.ControlStringGet(ME_NAME, "Permissions", _SSTab1_TabPage1);

			_fra_1.Text = Strings.ControlStringGet(ME_NAME, "Permissions", _fra_1);

			cmdGetFromTemplate.Text = Strings.ControlStringGet(ME_NAME, "Template",
				cmdGetFromTemplate, Ops.Slug); // [...&Template...]

			chkDenyDelete.Text = Strings.ControlStringGet(ME_NAME, "Denydelete", chkDenyDelete); // [&Delete]
			chkDenyEdit.Text = Strings.ControlStringGet(ME_NAME, "Denyedit", chkDenyEdit); // [&Edit]
			chkDenyCreate.Text = Strings.ControlStringGet(ME_NAME, "Denycreate", chkDenyCreate); // [&Create]
			chkDenyView.Text = Strings.ControlStringGet(ME_NAME, "Denyview", chkDenyView); // [Vie&w]
			chkAllDeny.Text = Strings.ControlStringGet(ME_NAME, "Denyall", chkAllDeny); // [&Deny All]
			chkAllRights.Text = Strings.ControlStringGet(ME_NAME, "Allrights", chkAllRights); // [&Allow All]
			chkView.Text = Strings.ControlStringGet(ME_NAME, "View", chkView); // [Vie&w]
			chkCreate.Text = Strings.ControlStringGet(ME_NAME, "Create", chkCreate); // [&Create]
			chkEdit.Text = Strings.ControlStringGet(ME_NAME, "Edit", chkEdit); // [&Edit]
			chkDelete.Text = Strings.ControlStringGet(ME_NAME, "Delete", chkDelete); // [&Delete]

			Label4.Text = Strings.ControlStringGet(ME_NAME, "Denyinheritance", Label4); // [*Deny Inheritance]
			Label3.Text = Strings.ControlStringGet(ME_NAME, "Allow", Label3); // [*Allow]

			_lblLegend_1.Text = Strings.ControlStringGet(ME_NAME,
				"Lowercaseindicatorsspecifyinheritedgrouprights", _lblLegend_1); // [Lowercase indicators specify inherited group rights.]

			_lblLegend_0.Text = Strings.ControlStringGet(ME_NAME,
				"Uppercaseindicatorsspecifyexplicitlyassigneduserrights", _lblLegend_0); // [Uppercase indicators specify explicitly assigned user rights.]

			chkActive.Text = Strings.ControlStringGet(ME_NAME, "Active", chkActive); // [Acti&ve]
			cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.Initialize); // [Cancel]
			cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.Initialize); // [OK]

			lblEmployee.Text = Strings.ControlStringGet(ME_NAME, "EmployeeContractor", lblEmployee); // [&Employee/Contractor]
			lblBanner.Text = Strings.ControlStringGet(ME_NAME, "Usersmustbedisconnectedbeforenewsettingswilltakeeffect", lblBanner); // [The user must be disconnected before new settings will take effect.]

			lblConfirmPassword.Text = Strings.ControlStringGet(ME_NAME, "Confirmpassword",
				lblConfirmPassword, Ops.Colon); // [*Confirm password:]

			lblPassword.Text = Strings.ControlStringGet(ME_NAME, "Password",
				lblPassword, Ops.Colon); // [*Password:]

			lblUserName.Text = Strings.ControlStringGet(ME_NAME, "UserName",
				lblUserName, Ops.Colon); // [*User name:]

			lblUserID.Text = Strings.ControlStringGet(ME_NAME, "UserID",
				lblUserID, Ops.Colon); // [*User ID:]

			chkRequireStrongPwd.Text = Strings.ControlStringGet(ME_NAME, "RequireStrongPassword", chkRequireStrongPwd);
			chkRequirePwdChange.Text = Strings.ControlStringGet(ME_NAME, "RequireLoginPasswordChange", chkRequirePwdChange);
			chkPasswordAgeLimit.Text = Strings.ControlStringGet(ME_NAME, "UsePasswordAgeLimit", chkPasswordAgeLimit);

			//ToolTips

			ToolTip1.SetToolTip(Label4, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]

			ToolTip1.SetToolTip(cmdAdd, Strings.StringGet(ME_NAME, "Addusertogroup")); // [Add user to group]
			ToolTip1.SetToolTip(cmdRemove, Strings.StringGet(ME_NAME, "Removeuserfromgroup")); // [Remove user from group]
			ToolTip1.SetToolTip(cmdGetFromTemplate, Strings.StringGet(ME_NAME, "Getrightsfromsystemtemplate")); // [Get rights from system template]

			ToolTip1.SetToolTip(chkDenyDelete, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]
			ToolTip1.SetToolTip(chkDenyEdit, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]
			ToolTip1.SetToolTip(chkDenyCreate, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]
			ToolTip1.SetToolTip(chkDenyView, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]
			ToolTip1.SetToolTip(chkAllDeny, Strings.StringGet(ME_NAME, "Overridesinheritedgrouprights")); // [Overrides inherited group rights]

			//Image Buttons

			cmdAdd.Text = "";
			cmdRemove.Text = "";

			// The add and remove buttons have their "<" and ">" text cleared and show these images
			// instead.
			cmdAdd.Image = Images.ImageGet(ME_NAME, "cmdBack.Image");
			cmdRemove.Image = Images.ImageGet(ME_NAME, "cmdNext.Image");

		}
		#endregion

		/// <summary>
		/// Once the dialog is shown at its fitted size, AutoSize is turned off so the size grip can
		/// resize the dialog down to its 640 by 480 minimum.
		/// </summary>
		private void frmUserProperties_Shown(object sender, EventArgs e)
		{
			//** AutoSize is initially true to prevent the form from appearing slightly too small at first.
			this.AutoSize = false;
		}

		/// <summary>
		/// An unchecked age limit forces the day count to 0 and disables it. Called from
		/// InitGeneral and whenever the checkbox changes state.
		/// </summary>
		private void SetPasswordAgeLimitControlState()
		{
			if (chkPasswordAgeLimit.Checked)
			{
				calcPwdAge.Enabled = true;
			}
			else
			{
				calcPwdAge.NumericValue = 0;
				calcPwdAge.Enabled = false;
			}
		}

		private void chkPasswordAgeLimit_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				SetPasswordAgeLimitControlState();
			}
			catch (Exception excep)
			{
				ErrMod.DisplayError(excep);
			}
		}

		/// <summary>
		/// Passes key releases to the help system with this form's context. KeyPreview, set in the
		/// designer, lets the form see keys pressed in any child control.
		/// </summary>
		private void frmUserProperties_KeyUp(object sender, KeyEventArgs e)
		{
			HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.eadmin_frmUserProperties);
		}
	}
}
