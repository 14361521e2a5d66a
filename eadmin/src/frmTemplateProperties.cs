/*
 * Runs a dialog that creates, edits, views or copies a security template: its name, description,
 * Active flag and the rights it grants on each secured object. An Init method (InitInsert,
 * InitUpdate or InitCopy) must run before the dialog is used. Each one calls FormSetup to build
 * the list columns, sets _ps and the open mode, applies the edit or view-only state, and calls
 * InitGeneral. InitGeneral loads every secured object into lstPermissions and a parallel
 * _atPermissions list. The check boxes write rights into the selected rows, and
 * lstPermissions_Click reflects the selection back into the boxes while in_lst_click_event mutes
 * their handlers. On OK the input is validated, _ps is rebuilt by getPermissions and the form
 * hides, and the caller then reads the result through GetTemplate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DG.Utils;
using DG.Utils.UI;
using DG.Resources;
using DG.Environment;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils;
using static DG.Utils.Consts;
using DG.EA.BL;
using Conversion = DG.Utils.Conversion.General;

namespace eadmin
{
	/// <summary>
	/// Each Init call rebuilds the columns, rows and _atPermissions, so one instance can be
	/// initialised again for another template.
	/// </summary>
	internal class frmTemplateProperties : DGFormBase
	{
		/// <summary>
		/// One entry per list row, holding the object's ID and its four rights as booleans; the
		/// row's key holds this entry's index.
		/// </summary>
		private class XPERMISSIONS
		{
			public string SecuredObjectID;
			public bool bSelect;
			public bool bInsert;
			public bool bUpdate;
			public bool bDelete;
		}
		private const string ME_NAME = "frmTemplateProperties";
		/// <summary>
		/// Short markers shown in the four right-hand list columns, with NONE_RIGHTS standing for a
		/// right that is off.
		/// </summary>
		private const string VIEW_RIGHTS = "v";
		private const string EDIT_RIGHTS = "e";
		private const string DELETE_RIGHTS = "d";
		private const string CREATE_RIGHTS = "c";
		private const string NONE_RIGHTS = "--";
		/// <summary>
		/// Set by each Init method; eUpdate keeps the name box locked and makes OK skip the
		/// uniqueness check.
		/// </summary>
		private DialogOpenMode _enmOpenMode = DialogOpenMode.eNoMode;

		/// <summary>
		/// Read by lstPermissions_Click, which re-enables the boxes and must lock them again in
		/// view-only mode.
		/// </summary>
		private bool bInViewOnlyMode;

		/// <summary>
		/// Parallel to the list rows in load order, and rebuilt by every InitGeneral call.
		/// </summary>
		private List<XPERMISSIONS> _atPermissions;
		/// <summary>
		/// True only while lstPermissions_Click is pushing states into the check boxes.
		/// </summary>
		private bool in_lst_click_event;
		/// <summary>
		/// Holds the permission set loaded by an Init method until OK replaces it with
		/// getPermissions' result; GetTemplate hands out whatever it holds.
		/// </summary>
		private CoPermissions _ps;
		/// <summary>
		/// Used both to decode Rights in InitGeneral and to build it in getPermissions, so reading
		/// and writing agree on the same bits.
		/// </summary>
		private static readonly int CO_RIGHT_SELECT = 1;
		private static readonly int CO_RIGHT_INSERT = 2;
		private static readonly int CO_RIGHT_UPDATE = 4;
		private static readonly int CO_RIGHT_DELETE = 8;
		private bool fTerminateCalled_Dispose;

		/// <summary>
		/// Only builds and labels the controls; no data is loaded until an Init method is called.
		/// </summary>
		public frmTemplateProperties()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			// Localize assigns _fra_1's caption directly, and Initializefra then stores the same
			// panel in fra.
			Localize();
			Initializefra();
		}

		public void GetTemplate(ref string strTemplateName, CoTemplate tmplt)
		{
			try
			{
				// The name comes back through the ref parameter; this method sets no name on
				// tmplt.
				strTemplateName = txtTemplateName.Text;
				tmplt.Description = txtDescription.Text;
				tmplt.Active = chkActive.Checked;
				// Templates saved through this dialog are always marked user defined.
				tmplt.UserDefined = true;
				// After OK this is the set rebuilt from the list; if the dialog was cancelled it
				// is still the set the Init method loaded.
				tmplt.Permissions = _ps;
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Sets the mode before SetViewMode, so the name box stays enabled for a new template.
		/// </summary>
		public void InitInsert(frmSecurity frmParent)
		{
			try
			{
				FormSetup();
				// A new template starts with an empty permission set, so every row loads with no
				// rights.
				_ps = new CoPermissions();
				_enmOpenMode = DialogOpenMode.eInsert;
				SetViewMode(true);
				InitGeneral();
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		public void InitUpdate(Form frmParent, string strTemplateName, bool bViewOnly)
		{
			try
			{
				CoTemplate tmplt = null;
				FormSetup();
				// If loading throws, the error is shown and InitGeneral is not reached, so the
				// list has columns but no freshly loaded rows.
				tmplt = CoConnection.Instance.GetTemplate(strTemplateName, true);
				// The name is fixed when updating, so it is no longer marked required and its
				// field is disabled.
				lblTemplateName.Required = false;
				// This literal replaces the caption that Localize set on the label.
				lblTemplateName.Text = "Template Name:";
				txtTemplateName.Text = strTemplateName;
				txtTemplateName.Enabled = false;
				txtDescription.Text = tmplt.Description;
				chkActive.Checked = tmplt.Active;
				_ps = tmplt.Permissions;
				// The mode must be set before SetViewMode, which reads it to keep the name box
				// disabled.
				_enmOpenMode = DialogOpenMode.eUpdate;
				// bViewOnly is passed inverted, because SetViewMode takes "allow edit".
				if(bViewOnly)
				{
					// View-only disables OK, the text boxes and every check box.
					SetViewMode(false);
				}
				else
				{
					SetViewMode(true);
				}
				InitGeneral();
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Opens the template for editing.
		/// </summary>
		public void InitUpdate(Form frmParent, string strTemplateName)
		{
			InitUpdate(frmParent, strTemplateName, false);
		}

		public void InitCopy(frmSecurity frmParent, string strTemplateName)
		{
			try
			{
				CoTemplate tmplt = null;
				FormSetup();
				// Replaces the localized title with "Copy of" and the source name.
				Text = "Copy of " + strTemplateName;
				tmplt = CoConnection.Instance.GetTemplate(strTemplateName, true);
				// Name and description start empty so a new, unique name must be entered;
				// permissions and Active are copied from the source.
				txtTemplateName.Text = "";
				txtDescription.Text = "";
				chkActive.Checked = tmplt.Active;
				_ps = tmplt.Permissions;
				// eCopy is not eUpdate, so the name stays editable and OK checks that it is
				// unique.
				_enmOpenMode = DialogOpenMode.eCopy;
				SetViewMode(true);
				InitGeneral();
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Requires FormSetup to have built the columns and _ps to be set first; every Init method
		/// keeps that order.
		/// </summary>
		private void InitGeneral()
		{
			DG.DB.Results oResults = null;
			int iRowNum = 0;
			// A new list on each call, so rights from an earlier template never carry over.
			_atPermissions = new List<XPERMISSIONS>();
			// Objects come back sorted by Description, so the row order, and with it the
			// _atPermissions index, follows that sort.
			if(DG.DB.Connection.GetResults(@"SELECT SecuredObjectID, Description FROM " + DG.Environment.Common.CompanyDatabase + @"..CoSecuredObjects ORDER BY Description", out oResults))
			{
				iRowNum = 0;
				lstPermissions.Rows.Clear();
				while(oResults.HasMoreRecords())
				{
					// The key encodes iRowNum, which is this row's index in _atPermissions; the
					// click handlers depend on that pairing.
					lstPermissions.RowAdd(Conversion.IDToKey(iRowNum));
					// The Description text goes into the first column; the four right columns
					// follow.
					lstPermissions.FieldAdd(oResults.FieldValueString("Description"));
					// Four blank fields for View, Edit, Create and Delete, matching the column
					// order set in FormSetup.
					lstPermissions.FieldAddBlanks(4);
					lstPermissions.RowCommit();
					_atPermissions.Add(new XPERMISSIONS());
					_atPermissions[iRowNum].SecuredObjectID = oResults.FieldValueString("SecuredObjectID");
					// Every matching entry is applied, so if _ps held two entries for one object,
					// the last one wins.
					for(int i = 0; i < _ps.Count; i++)
					{
						// IDs are compared as strings with ==, which is an exact, case-sensitive
						// match.
						if(_ps[i].SecuredObjectID == _atPermissions[iRowNum].SecuredObjectID)
						{
							// Rights is a bit mask: select 1, insert 2, update 4, delete 8.
							// Example: 5 means view and edit.
							_atPermissions[iRowNum].bSelect = (_ps[i].Rights&CO_RIGHT_SELECT) != 0;
							_atPermissions[iRowNum].bInsert = (_ps[i].Rights&CO_RIGHT_INSERT) != 0;
							_atPermissions[iRowNum].bUpdate = (_ps[i].Rights&CO_RIGHT_UPDATE) != 0;
							_atPermissions[iRowNum].bDelete = (_ps[i].Rights&CO_RIGHT_DELETE) != 0;
						}
					}
					iRowNum++;
					oResults.MoveNext();
				}
			}
			// Called whether or not the query succeeded.
			DG.DB.Connection.CloseResults(oResults);
			// Second pass: fills the marker text by row position. Right after loading, row i
			// carries key i, so position and entry agree.
			iRowNum = 0;
			for(; iRowNum < lstPermissions.Rows.Count; iRowNum++)
			{
				// Field 2 shows bUpdate (Edit) and field 3 shows bInsert (Create), in column order
				// rather than bit order.
				lstPermissions.Rows[iRowNum].Fields[1].Text = (_atPermissions[iRowNum].bSelect) ? VIEW_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[iRowNum].Fields[2].Text = (_atPermissions[iRowNum].bUpdate) ? EDIT_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[iRowNum].Fields[3].Text = (_atPermissions[iRowNum].bInsert) ? CREATE_RIGHTS : NONE_RIGHTS;
				lstPermissions.Rows[iRowNum].Fields[4].Text = (_atPermissions[iRowNum].bDelete) ? DELETE_RIGHTS : NONE_RIGHTS;
			}
			// Syncs the check boxes with the current selection once the rows are loaded.
			lstPermissions_SelectedIndexChanged(lstPermissions, new System.EventArgs());
		}

		private void SetViewMode(bool bAllowEdit)
		{
			// The argument means editing is allowed; view-only mode is stored as its inverse for
			// the list click handler.
			bInViewOnlyMode = !bAllowEdit;
			cmdOK.Enabled = bAllowEdit;
			txtDescription.Enabled = bAllowEdit;
			// The name is editable only on insert or copy, so _enmOpenMode has to be set before
			// this call.
			txtTemplateName.Enabled = bAllowEdit && _enmOpenMode != DialogOpenMode.eUpdate;
			chkEdit.Enabled = bAllowEdit;
			chkView.Enabled = bAllowEdit;
			chkCreate.Enabled = bAllowEdit;
			chkDelete.Enabled = bAllowEdit;
			chkAllRights.Enabled = bAllowEdit;
			chkActive.Enabled = bAllowEdit;
		}

		private void FormSetup()
		{
            // Clearing first keeps repeated Init calls from stacking duplicate columns.
            lstPermissions.Columns.Clear();
            // The column widths add up to 92% of the list width, which leaves room for the border
            // and scroll bar. Example: a 391 px list gives 172 px plus four columns of 46 px.
            lstPermissions.ColumnAdd("Description", (int)(lstPermissions.Width * 0.44));
            // Widths come from the list's Width at the moment of the call.
            lstPermissions.ColumnAdd("View", (int)(lstPermissions.Width * 0.12));
            lstPermissions.ColumnAdd("Edit", (int)(lstPermissions.Width * 0.12));
            lstPermissions.ColumnAdd("Create", (int)(lstPermissions.Width * 0.12));
            lstPermissions.ColumnAdd("Delete", (int)(lstPermissions.Width * 0.12));
            // Multiple selection is what lets one click on a check box change several objects at
            // once.
            lstPermissions.MultiSelect = true;
		}

		/// <summary>
		/// Selects the whole text when the box gets focus, so typing replaces it.
		/// </summary>
		private void txtDescription_Enter(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtDescription);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void txtTemplateName_Enter(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				Forms.Co_AutoSelectText(txtTemplateName);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Wired to the list's Click and also reached through SelectedIndexChanged and the end of
		/// InitGeneral. It only shows state in the boxes; it never changes _atPermissions.
		/// </summary>
		private void lstPermissions_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				Int32 iSelectedCount = 0;
				CheckState iTempViewState = CheckState.Unchecked;
				CheckState iTempCreateState = CheckState.Unchecked;
				CheckState iTempDeleteState = CheckState.Unchecked;
				CheckState iTempEditState = CheckState.Unchecked;
				Int32 iSelectedRecord = 0;
				CheckState iTempAllState = CheckState.Unchecked;
				CheckState iCreateStateVal = CheckState.Unchecked;
				CheckState iEditStateVal = CheckState.Unchecked;
				CheckState iViewStateVal = CheckState.Unchecked;
				CheckState iDeleteStateVal = CheckState.Unchecked;
				Boolean bAllEnabled = false;
				Boolean bCreateEnabled = false;
				Boolean bEditEnabled = false;
				Boolean bViewEnabled = false;
				Boolean bDeleteEnabled = false;
				// Setting the check boxes below raises their CheckStateChanged handlers. This flag
				// makes those handlers return early, so displaying a state never writes it back
				// into the selected rows' permissions.
				in_lst_click_event = true;
				iTempDeleteState = CheckState.Unchecked;
				iTempCreateState = CheckState.Unchecked;
				iTempViewState = CheckState.Unchecked;
				iTempEditState = CheckState.Unchecked;
				// Starting values: every box enabled, All Rights unchecked, and no right seen yet.
				bAllEnabled = true;
				iTempAllState = CheckState.Unchecked;
				bCreateEnabled = true;
				bEditEnabled = true;
				bViewEnabled = true;
				bDeleteEnabled = true;
				// Scans every row, because several rows may be selected.
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
                    if (lstPermissions.Rows[i].Selected)
                    {
						// When several rows are selected, this ends up as the last one.
						iSelectedRecord = i;
						iSelectedCount = iSelectedCount + 1;
						// Row names hold the _atPermissions index from IDToKey. Mapping back
						// through KeyToID keeps the lookup right after the user sorts or reorders
						// the list.
						iViewStateVal = (!(_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bSelect)) ? iTempViewState : CheckState.Indeterminate;
						// The first selected row with a right turns its box Indeterminate, and
						// later rows can't undo that. Example: three rows selected, View set only
						// on the second, gives View Indeterminate; none set leaves Unchecked.
						iCreateStateVal = (!(_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bInsert)) ? iTempCreateState : CheckState.Indeterminate;
						iEditStateVal = (!(_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bUpdate)) ? iTempEditState : CheckState.Indeterminate;
						iDeleteStateVal = (!(_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bDelete)) ? iTempDeleteState : CheckState.Indeterminate;
						iTempDeleteState = iDeleteStateVal;
						iTempCreateState = iCreateStateVal;
						iTempViewState = iViewStateVal;
						iTempEditState = iEditStateVal;
					}
				}
                // With one row selected, or none, the boxes show that row's exact rights instead
                // of the combined Indeterminate view. With nothing selected, iSelectedRecord is
                // still 0, so row 0's rights are shown.
                if (iSelectedCount <= 1)
                {
                    if (iSelectedRecord >= 0)
                    {
					    // Unchecked is 0 and Checked is 1 in CheckState, so true maps to Checked.
					    iViewStateVal = (CheckState) ((_atPermissions[Conversion.KeyToID(lstPermissions.Rows[iSelectedRecord].Name)].bSelect) ? 1 : 0);
					    iCreateStateVal = (CheckState) ((_atPermissions[Conversion.KeyToID(lstPermissions.Rows[iSelectedRecord].Name)].bInsert) ? 1 : 0);
					    iEditStateVal = (CheckState) ((_atPermissions[Conversion.KeyToID(lstPermissions.Rows[iSelectedRecord].Name)].bUpdate) ? 1 : 0);
					    iDeleteStateVal = (CheckState) ((_atPermissions[Conversion.KeyToID(lstPermissions.Rows[iSelectedRecord].Name)].bDelete) ? 1 : 0);
					}
                    // When all four rights are on, the single boxes are locked and only All Rights
                    // can clear them. With several rows selected this branch is skipped, so the
                    // boxes stay enabled and All Rights unchecked.
                    if (iViewStateVal == CheckState.Checked && iCreateStateVal == CheckState.Checked && iEditStateVal == CheckState.Checked && 
					    iDeleteStateVal == CheckState.Checked)
                    {
						// All four rights on: All Rights is shown checked and the single boxes are
						// locked.
						iTempAllState = CheckState.Checked;
						bCreateEnabled = false;
						bEditEnabled = false;
						bViewEnabled = false;
						bDeleteEnabled = false;
					}
					else
					{
						iTempAllState = CheckState.Unchecked;
						bCreateEnabled = true;
						bEditEnabled = true;
						bViewEnabled = true;
						bDeleteEnabled = true;
					}
				}
                // This handler re-enables the boxes above, so view-only mode must be applied again
                // here or a click would unlock editing.
                if (bInViewOnlyMode)
                {
					// The name box is disabled here even for insert or copy, which SetViewMode
					// would otherwise leave enabled.
					cmdOK.Enabled = false;
					txtDescription.Enabled = false;
					txtTemplateName.Enabled = false;
					bViewEnabled = false;
					bDeleteEnabled = false;
					bCreateEnabled = false;
					bEditEnabled = false;
					bAllEnabled = false;
					chkActive.Enabled = false;
				}
				// The states are set while the flag is still true, so each box's CheckStateChanged
				// handler returns before touching the rows.
				chkAllRights.CheckState = iTempAllState;
				chkDelete.CheckState = iDeleteStateVal;
				chkCreate.CheckState = iCreateStateVal;
				chkEdit.CheckState = iEditStateVal;
				chkView.CheckState = iViewStateVal;
				// Enabled states are applied after the check states, and they already include the
				// view-only override.
				chkAllRights.Enabled = bAllEnabled;
				chkDelete.Enabled = bDeleteEnabled;
				chkCreate.Enabled = bCreateEnabled;
				chkEdit.Enabled = bEditEnabled;
				chkView.Enabled = bViewEnabled;
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
			finally
			{
				// Cleared in finally so an exception can't leave the check-box handlers muted for
				// good.
				in_lst_click_event = false;
			}
		}

		/// <summary>
		/// A selection change goes through the same logic as a click, so keyboard moves also update
		/// the boxes.
		/// </summary>
		private void lstPermissions_SelectedIndexChanged(object sender, System.EventArgs evt)
		{
			try
			{
				lstPermissions_Click(lstPermissions, new System.EventArgs());
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Runs for user clicks and, through CheckStateChanged, for changes made in code. It
		/// returns at once during lstPermissions_Click, so showing a state cannot spread it to the
		/// four boxes.
		/// </summary>
		private void chkAllRights_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
                if (in_lst_click_event)
                {
					return;
				}
				// All Rights checked locks the four boxes. Unchecking it unlocks them and clears
				// all four on every selected row, because each box's CheckStateChanged handler
				// applies the change.
				chkCreate.Enabled = !(chkAllRights.CheckState == CheckState.Checked);
				chkDelete.Enabled = !(chkAllRights.CheckState == CheckState.Checked);
				chkEdit.Enabled = !(chkAllRights.CheckState == CheckState.Checked);
				chkView.Enabled = !(chkAllRights.CheckState == CheckState.Checked);
				// Each assignment raises that box's CheckStateChanged, which writes the right into
				// every selected row.
				chkCreate.CheckState = chkAllRights.CheckState;
				chkDelete.CheckState = chkAllRights.CheckState;
				chkEdit.CheckState = chkAllRights.CheckState;
				chkView.CheckState = chkAllRights.CheckState;
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void chkAllRights_CheckStateChanged(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// Forwarding CheckStateChanged means changes made in code apply too. A user click
				// fires both events, which is harmless because the result is the same.
				chkAllRights_Click(eventSender, eventArgs);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Create maps to bInsert and the fourth list field.
		/// </summary>
		private void chkCreate_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
                if (in_lst_click_event)
                {
					return;
				}
				// Applies the box to every selected row, in both the permission data and the list
				// text.
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					if(lstPermissions.Rows[i].Selected)
					{
						// The data entry is found through the row's key, while the text is written
						// to the row at position i.
						_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bInsert = chkCreate.Checked;
						lstPermissions.Rows[i].Fields[3].Text = (chkCreate.Checked) ? CREATE_RIGHTS : NONE_RIGHTS;
					}
				}
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// A user click raises both Click and CheckStateChanged, so the loop runs twice with the
		/// same value.
		/// </summary>
		private void chkCreate_CheckStateChanged(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				chkCreate_Click(eventSender, eventArgs);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Delete maps to bDelete and the fifth list field.
		/// </summary>
		private void chkDelete_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
                if (in_lst_click_event)
                {
					return;
				}
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					if(lstPermissions.Rows[i].Selected)
					{
						_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bDelete = chkDelete.Checked;
						lstPermissions.Rows[i].Fields[4].Text = (chkDelete.Checked) ? DELETE_RIGHTS : NONE_RIGHTS;
					}
				}
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void chkDelete_CheckStateChanged(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				chkDelete_Click(eventSender, eventArgs);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Edit maps to bUpdate and the third list field.
		/// </summary>
		private void chkEdit_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
                if (in_lst_click_event)
                {
					return;
				}
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					if(lstPermissions.Rows[i].Selected)
					{
						_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bUpdate = chkEdit.Checked;
						lstPermissions.Rows[i].Fields[2].Text = (chkEdit.Checked) ? EDIT_RIGHTS : NONE_RIGHTS;
					}
				}
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void chkEdit_CheckStateChanged(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				chkEdit_Click(eventSender, eventArgs);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// View maps to bSelect and the second list field.
		/// </summary>
		private void chkView_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
                if (in_lst_click_event)
                {
					return;
				}
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					if(lstPermissions.Rows[i].Selected)
					{
						_atPermissions[Conversion.KeyToID(lstPermissions.Rows[i].Name)].bSelect = chkView.Checked;
						lstPermissions.Rows[i].Fields[1].Text = (chkView.Checked) ? VIEW_RIGHTS : NONE_RIGHTS;
					}
				}
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void chkView_CheckStateChanged(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				chkView_Click(eventSender, eventArgs);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// _ps is not rebuilt here, so changes made in the list do not reach GetTemplate.
		/// </summary>
		private void cmdCancel_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		private void cmdOK_Click(Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				CFieldRequired frq = null;

				// Pairs each text box with its label for the required-field check.
				frq = new CFieldRequired();
				frq.AddControl(txtTemplateName, lblTemplateName);
				frq.AddControl(txtDescription, lblDescription);
				// Both name and description must be filled before anything else is checked.
				if(!frq.CheckRequiredControls())
				{
					return;
				}
				// The uniqueness check is skipped on update because the name field is locked there
				// and keeps the existing name.
				if(_enmOpenMode != DialogOpenMode.eUpdate)
				{
					// The lookup runs only when the name has visible characters.
					if(txtTemplateName.Text.Trim() != "")
					{
						// The name is quoted for SQL in the condition; the trimmed text is passed
						// as the value to compare.
						if(!DG.DB.Utils.General.ValidateUnique("TemplateName", "CoSystem..CoTemplates", "TemplateName = " + Basic.SQLQuotedString(txtTemplateName.Text), txtTemplateName.Text.Trim()))
						{
							// The message shows the name as typed, untrimmed.
							DGMessagebox.Show(this, "Another template is already named '" + txtTemplateName.Text + "'. Please choose a different name.", DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							txtTemplateName.Focus();
							return;
						}
					}
				}
				// Rebuilt before hiding so that GetTemplate hands the caller the edited rights.
				_ps = getPermissions();
				// Hides only after every check has passed; each failure above returns and leaves
				// the dialog open.
				FormManager.FormHide(this, DialogResult.OK);
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}

		/// <summary>
		/// Builds a fresh CoPermissions from _atPermissions. It walks entries by position rather
		/// than by row key, so sorting the list does not change which entries are read, and the
		/// result follows load order.
		/// </summary>
		public CoPermissions getPermissions()
		{
			try
			{
				CoPermissions ps = null;
				CoPermission p = null;
				
				ps = new CoPermissions();
				for(int i = 0; i < lstPermissions.Rows.Count; i++)
				{
					// Objects with no rights are left out, so the result holds only granted
					// entries.
					if(_atPermissions[i].bSelect || _atPermissions[i].bInsert || _atPermissions[i].bUpdate || _atPermissions[i].bDelete)
					{
						p = new CoPermission();
						p.SecuredObjectID = _atPermissions[i].SecuredObjectID;
						// Rights starts at 0, and each granted flag adds its bit.
						p.Rights = 0;
						if(_atPermissions[i].bSelect)
						{
							// The flags are distinct bits, so adding them equals OR. Example: view
							// plus delete gives 1 + 8 = 9.
							p.Rights = p.Rights + CO_RIGHT_SELECT;
						}
						if(_atPermissions[i].bInsert)
						{
							p.Rights = p.Rights + CO_RIGHT_INSERT;
						}
						if(_atPermissions[i].bUpdate)
						{
							p.Rights = p.Rights + CO_RIGHT_UPDATE;
						}
						if(_atPermissions[i].bDelete)
						{
							p.Rights = p.Rights + CO_RIGHT_DELETE;
						}
						// Added only after all four bits are set, so each object appears once with
						// its full mask.
						ps.Add(p);
						p = null;
					}
				}
				return ps;
			}
			catch(Exception e)
			{
				ErrMod.DisplayError(e);
			}
			// Reached only after an error has been shown, so callers get null rather than a
			// partial set.
			return null;
		}

		/// <summary>
		/// Each caption comes from Strings.ControlStringGet, keyed by ME_NAME and a string key, and
		/// replaces the bracketed designer text.
		/// </summary>
		private void Localize()
		{
			//Forms
			Text = Strings.ControlStringGet(ME_NAME, @"Templateproperties", this, Ops.NoAccelerator);
			//Frames
			_fra_1.Text = Strings.ControlStringGet(ME_NAME, "Permissions", _fra_1, Ops.NoAccelerator);
			//Checks
			chkView.Text = Strings.ControlStringGet(ME_NAME, @"View", chkView);
			chkCreate.Text = Strings.ControlStringGet(ME_NAME, @"Create", chkCreate);
			chkEdit.Text = Strings.ControlStringGet(ME_NAME, @"Edit", chkEdit);
			chkDelete.Text = Strings.ControlStringGet(ME_NAME, @"Delete", chkDelete);
			chkAllRights.Text = Strings.ControlStringGet(ME_NAME, @"Allrights", chkAllRights);
			chkActive.Text = Strings.ControlStringGet(ME_NAME, @"Active", chkActive);
			//Buttons
			cmdOK.Text = Strings.ControlStringGet(ME_NAME, @"OK", cmdOK, Ops.NoAccelerator);
			// Buttons, the form and the frame are fetched with Ops.NoAccelerator; labels use
			// Ops.AppendColon.
			cmdCancel.Text = Strings.ControlStringGet(ME_NAME, @"Cancel", cmdCancel, Ops.NoAccelerator);
			//Labels
			Label1.Text = Strings.ControlStringGet(ME_NAME, @"Permissions", Label1, Ops.AppendColon);
			//Required labels...
			lblTemplateName.Text = Strings.ControlStringGet(ME_NAME, @"Template", lblTemplateName, Ops.AppendColon);
			lblDescription.Text = Strings.ControlStringGet(ME_NAME, @"Description", lblDescription, Ops.AppendColon);
		}

		/// <summary>
		/// KeyPreview is set in the designer, so the form receives key releases from its child
		/// controls as well. They are passed on with this dialog's help context ID.
		/// </summary>
		private void frmTemplatePropertyies_KeyUp(Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.ciTemplateProperties);
		}

        /// <summary>
        /// Disposes the designer container, which owns ToolTip1, and then the base form.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (!fTerminateCalled_Dispose)
                {
                    // The flag records that disposal ran; it is set only once.
                    fTerminateCalled_Dispose = true;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        public System.Windows.Forms.ToolTip ToolTip1;
        public DG.Controls.DGCheckBox chkView;
        public DG.Controls.DGCheckBox chkCreate;
        public DG.Controls.DGCheckBox chkEdit;
        public DG.Controls.DGCheckBox chkDelete;
        public DG.Controls.DGCheckBox chkAllRights;
        /// <summary>
        /// The designer enables sorting and column reordering on this list, which is why rows are
        /// mapped to data through their keys.
        /// </summary>
        public DG.Controls.CustomLists.CustomList lstPermissions;
        private System.Windows.Forms.Panel _fra_1;
        /// <summary>
        /// Two slots, and only index 1 is filled, by Initializefra.
        /// </summary>
        public System.Windows.Forms.Panel[] fra = new System.Windows.Forms.Panel[2];
        private System.Windows.Forms.TableLayoutPanel tblList;
        public DG.Controls.DGButton cmdOK;
        public DG.Controls.DGButton cmdCancel;
        public DG.Controls.DGCheckBox chkActive;
        public DG.Controls.DGTextbox txtTemplateName;
        public DG.Controls.DGTextbox txtDescription;
        public DG.Controls.DGLabel Label1;
        public DG.Controls.DGLabel lblTemplateName;
        public DG.Controls.DGLabel lblDescription;
        private System.Windows.Forms.TableLayoutPanel tblOuter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tblTop;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Wires each right box's Click and CheckStateChanged to the handlers above, and the list's
        /// Click and SelectedIndexChanged to lstPermissions_Click. The name box takes at most 8
        /// characters and the description 255.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTemplateProperties));
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtTemplateName = new DG.Controls.DGTextbox();
            this.txtDescription = new DG.Controls.DGTextbox();
            this._fra_1 = new System.Windows.Forms.Panel();
            this.tblList = new System.Windows.Forms.TableLayoutPanel();
            this.chkAllRights = new DG.Controls.DGCheckBox();
            this.chkDelete = new DG.Controls.DGCheckBox();
            this.chkCreate = new DG.Controls.DGCheckBox();
            this.chkView = new DG.Controls.DGCheckBox();
            this.chkEdit = new DG.Controls.DGCheckBox();
            this.Label1 = new DG.Controls.DGLabel();
            this.lstPermissions = new DG.Controls.CustomLists.CustomList();
            this.cmdOK = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.chkActive = new DG.Controls.DGCheckBox();
            this.lblTemplateName = new DG.Controls.DGLabel();
            this.lblDescription = new DG.Controls.DGLabel();
            this.tblOuter = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tblTop = new System.Windows.Forms.TableLayoutPanel();
            this._fra_1.SuspendLayout();
            this.tblList.SuspendLayout();
            this.tblOuter.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tblTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtTemplateName
            // 
            this.txtTemplateName.AcceptsReturn = true;
            this.txtTemplateName.BackColor = System.Drawing.SystemColors.Window;
            this.txtTemplateName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtTemplateName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTemplateName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTemplateName.Location = new System.Drawing.Point(105, 0);
            this.txtTemplateName.Margin = new System.Windows.Forms.Padding(0);
            this.txtTemplateName.MaxLength = 8;
            this.txtTemplateName.Name = "txtTemplateName";
            this.txtTemplateName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtTemplateName.RightToModify = ((long)(0));
            this.txtTemplateName.RightToView = ((long)(0));
            this.txtTemplateName.Size = new System.Drawing.Size(265, 21);
            this.txtTemplateName.TabIndex = 1;
            this.ToolTip1.SetToolTip(this.txtTemplateName, "[* Required Field]");
            this.txtTemplateName.Enter += new System.EventHandler(this.txtTemplateName_Enter);
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDescription.Location = new System.Drawing.Point(105, 23);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
            this.txtDescription.MaxLength = 255;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDescription.RightToModify = ((long)(0));
            this.txtDescription.RightToView = ((long)(0));
            this.txtDescription.Size = new System.Drawing.Size(265, 21);
            this.txtDescription.TabIndex = 3;
            this.ToolTip1.SetToolTip(this.txtDescription, "[* Required Field]");
            this.txtDescription.Enter += new System.EventHandler(this.txtDescription_Enter);
            // 
            // _fra_1
            // 
            this._fra_1.AutoSize = true;
            this._fra_1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._fra_1.BackColor = System.Drawing.SystemColors.Control;
            this._fra_1.Controls.Add(this.tblList);
            this._fra_1.Cursor = System.Windows.Forms.Cursors.Default;
            this._fra_1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._fra_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this._fra_1.Location = new System.Drawing.Point(0, 66);
            this._fra_1.Margin = new System.Windows.Forms.Padding(0);
            this._fra_1.Name = "_fra_1";
            this._fra_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._fra_1.Size = new System.Drawing.Size(491, 320);
            this._fra_1.TabIndex = 1;
            this._fra_1.Text = "[Permissions]";
            // 
            // tblList
            // 
            this.tblList.AutoSize = true;
            this.tblList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblList.ColumnCount = 2;
            this.tblList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblList.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.Controls.Add(this.chkAllRights, 1, 5);
            this.tblList.Controls.Add(this.chkDelete, 1, 4);
            this.tblList.Controls.Add(this.chkCreate, 1, 3);
            this.tblList.Controls.Add(this.chkView, 1, 1);
            this.tblList.Controls.Add(this.chkEdit, 1, 2);
            this.tblList.Controls.Add(this.Label1, 0, 0);
            this.tblList.Controls.Add(this.lstPermissions, 0, 1);
            this.tblList.Location = new System.Drawing.Point(0, 0);
            this.tblList.Margin = new System.Windows.Forms.Padding(0);
            this.tblList.Name = "tblList";
            this.tblList.RowCount = 7;
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblList.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblList.Size = new System.Drawing.Size(491, 320);
            this.tblList.TabIndex = 0;
            // 
            // chkAllRights
            // 
            this.chkAllRights.AutoSize = true;
            this.chkAllRights.BackColor = System.Drawing.SystemColors.Control;
            this.chkAllRights.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkAllRights.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAllRights.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAllRights.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAllRights.Location = new System.Drawing.Point(404, 116);
            this.chkAllRights.Name = "chkAllRights";
            this.chkAllRights.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAllRights.RightToModify = ((long)(0));
            this.chkAllRights.RightToView = ((long)(0));
            this.chkAllRights.Size = new System.Drawing.Size(84, 18);
            this.chkAllRights.TabIndex = 6;
            this.chkAllRights.Text = "[&All Rights]";
            this.chkAllRights.UseVisualStyleBackColor = false;
            this.chkAllRights.Click += new System.EventHandler(this.chkAllRights_Click);
            this.chkAllRights.CheckStateChanged += new System.EventHandler(this.chkAllRights_CheckStateChanged);
            // 
            // chkDelete
            // 
            this.chkDelete.AutoSize = true;
            this.chkDelete.BackColor = System.Drawing.SystemColors.Control;
            this.chkDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDelete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkDelete.Location = new System.Drawing.Point(404, 92);
            this.chkDelete.Name = "chkDelete";
            this.chkDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkDelete.RightToModify = ((long)(0));
            this.chkDelete.RightToView = ((long)(0));
            this.chkDelete.Size = new System.Drawing.Size(71, 18);
            this.chkDelete.TabIndex = 5;
            this.chkDelete.Text = "[&Delete]";
            this.chkDelete.UseVisualStyleBackColor = false;
            this.chkDelete.Click += new System.EventHandler(this.chkDelete_Click);
            this.chkDelete.CheckStateChanged += new System.EventHandler(this.chkDelete_CheckStateChanged);
            // 
            // chkCreate
            // 
            this.chkCreate.AutoSize = true;
            this.chkCreate.BackColor = System.Drawing.SystemColors.Control;
            this.chkCreate.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkCreate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkCreate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCreate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCreate.Location = new System.Drawing.Point(404, 68);
            this.chkCreate.Name = "chkCreate";
            this.chkCreate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkCreate.RightToModify = ((long)(0));
            this.chkCreate.RightToView = ((long)(0));
            this.chkCreate.Size = new System.Drawing.Size(73, 18);
            this.chkCreate.TabIndex = 4;
            this.chkCreate.Text = "[&Create]";
            this.chkCreate.UseVisualStyleBackColor = false;
            this.chkCreate.Click += new System.EventHandler(this.chkCreate_Click);
            this.chkCreate.CheckStateChanged += new System.EventHandler(this.chkCreate_CheckStateChanged);
            // 
            // chkView
            // 
            this.chkView.AutoSize = true;
            this.chkView.BackColor = System.Drawing.SystemColors.Control;
            this.chkView.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkView.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkView.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkView.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkView.Location = new System.Drawing.Point(404, 20);
            this.chkView.Name = "chkView";
            this.chkView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkView.RightToModify = ((long)(0));
            this.chkView.RightToView = ((long)(0));
            this.chkView.Size = new System.Drawing.Size(62, 18);
            this.chkView.TabIndex = 2;
            this.chkView.Text = "[Vie&w]";
            this.chkView.UseVisualStyleBackColor = false;
            this.chkView.Click += new System.EventHandler(this.chkView_Click);
            this.chkView.CheckStateChanged += new System.EventHandler(this.chkView_CheckStateChanged);
            // 
            // chkEdit
            // 
            this.chkEdit.AutoSize = true;
            this.chkEdit.BackColor = System.Drawing.SystemColors.Control;
            this.chkEdit.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkEdit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkEdit.Location = new System.Drawing.Point(404, 44);
            this.chkEdit.Name = "chkEdit";
            this.chkEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkEdit.RightToModify = ((long)(0));
            this.chkEdit.RightToView = ((long)(0));
            this.chkEdit.Size = new System.Drawing.Size(58, 18);
            this.chkEdit.TabIndex = 3;
            this.chkEdit.Text = "[&Edit]";
            this.chkEdit.UseVisualStyleBackColor = false;
            this.chkEdit.Click += new System.EventHandler(this.chkEdit_Click);
            this.chkEdit.CheckStateChanged += new System.EventHandler(this.chkEdit_CheckStateChanged);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.SystemColors.Control;
            this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
            this.Label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Label1.Location = new System.Drawing.Point(0, 0);
            this.Label1.Margin = new System.Windows.Forms.Padding(0);
            this.Label1.Name = "Label1";
            this.Label1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.Label1.Required = false;
            this.Label1.ReserveSpace = false;
            this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Label1.RightToModify = ((long)(0));
            this.Label1.RightToView = ((long)(0));
            this.Label1.Size = new System.Drawing.Size(76, 17);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "[Permissions]";
            this.Label1.WordWrapWidth = 0;
            // 
            // lstPermissions
            // 
            this.lstPermissions.AllowColumnReorder = true;
            this.lstPermissions.AllowSorting = true;
            this.lstPermissions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstPermissions.BackColor = System.Drawing.SystemColors.Window;
            this.lstPermissions.CheckBoxes = false;
            this.lstPermissions.CheckColumnText = "";
            this.lstPermissions.EnableSorting = true;
            this.lstPermissions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstPermissions.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lstPermissions.HideColumnHeaders = false;
            this.lstPermissions.LinePad = 2;
            this.lstPermissions.Location = new System.Drawing.Point(0, 17);
            this.lstPermissions.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lstPermissions.MultiSelect = true;
            this.lstPermissions.Name = "lstPermissions";
            this.lstPermissions.ReadOnly = false;
            this.lstPermissions.RightToView = ((long)(0));
            this.tblList.SetRowSpan(this.lstPermissions, 6);
            this.lstPermissions.Size = new System.Drawing.Size(391, 303);
            this.lstPermissions.Sorting = DG.Controls.CustomLists.enmSortDirection.Unsorted;
            this.lstPermissions.SortKey = -1;
            this.lstPermissions.TabIndex = 1;
            this.lstPermissions.VirtualListSize = 0;
            this.lstPermissions.SelectedIndexChanged += new System.EventHandler(this.lstPermissions_SelectedIndexChanged);
            this.lstPermissions.Click += new System.EventHandler(this.lstPermissions_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(345, 0);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.CausesValidation = false;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(421, 0);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // chkActive
            // 
            this.chkActive.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkActive.AutoSize = true;
            this.chkActive.BackColor = System.Drawing.SystemColors.Control;
            this.chkActive.Checked = true;
            this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkActive.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkActive.Location = new System.Drawing.Point(3, 3);
            this.chkActive.Name = "chkActive";
            this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkActive.RightToModify = ((long)(0));
            this.chkActive.RightToView = ((long)(0));
            this.chkActive.Size = new System.Drawing.Size(64, 17);
            this.chkActive.TabIndex = 0;
            this.chkActive.Text = "[Acti&ve]";
            this.chkActive.UseVisualStyleBackColor = false;
            // 
            // lblTemplateName
            // 
            this.lblTemplateName.AutoSize = true;
            this.lblTemplateName.BackColor = System.Drawing.Color.Transparent;
            this.lblTemplateName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTemplateName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTemplateName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTemplateName.Location = new System.Drawing.Point(0, 2);
            this.lblTemplateName.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblTemplateName.Name = "lblTemplateName";
            this.lblTemplateName.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblTemplateName.Required = true;
            this.lblTemplateName.ReserveSpace = true;
            this.lblTemplateName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTemplateName.RightToModify = ((long)(0));
            this.lblTemplateName.RightToView = ((long)(0));
            this.lblTemplateName.Size = new System.Drawing.Size(105, 17);
            this.lblTemplateName.TabIndex = 0;
            this.lblTemplateName.Text = "[&Template Name:]";
            this.lblTemplateName.WordWrapWidth = 0;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDescription.Location = new System.Drawing.Point(0, 25);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblDescription.Required = true;
            this.lblDescription.ReserveSpace = true;
            this.lblDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDescription.RightToModify = ((long)(0));
            this.lblDescription.RightToView = ((long)(0));
            this.lblDescription.Size = new System.Drawing.Size(84, 17);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "[De&scription:]";
            this.lblDescription.WordWrapWidth = 0;
            // 
            // tblOuter
            // 
            this.tblOuter.AutoSize = true;
            this.tblOuter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblOuter.ColumnCount = 1;
            this.tblOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblOuter.Controls.Add(this.tableLayoutPanel1, 0, 3);
            this.tblOuter.Controls.Add(this._fra_1, 0, 2);
            this.tblOuter.Controls.Add(this.tblTop, 0, 0);
            this.tblOuter.Location = new System.Drawing.Point(12, 24);
            this.tblOuter.Margin = new System.Windows.Forms.Padding(0);
            this.tblOuter.Name = "tblOuter";
            this.tblOuter.RowCount = 4;
            this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tblOuter.Size = new System.Drawing.Size(491, 425);
            this.tblOuter.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.chkActive, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 401);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(491, 24);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // tblTop
            // 
            this.tblTop.AutoSize = true;
            this.tblTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblTop.ColumnCount = 2;
            this.tblTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblTop.Controls.Add(this.lblTemplateName, 0, 0);
            this.tblTop.Controls.Add(this.lblDescription, 0, 1);
            this.tblTop.Controls.Add(this.txtDescription, 1, 1);
            this.tblTop.Controls.Add(this.txtTemplateName, 1, 0);
            this.tblTop.Location = new System.Drawing.Point(0, 0);
            this.tblTop.Margin = new System.Windows.Forms.Padding(0);
            this.tblTop.Name = "tblTop";
            this.tblTop.RowCount = 2;
            this.tblTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tblTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tblTop.Size = new System.Drawing.Size(370, 46);
            this.tblTop.TabIndex = 0;
            // 
            // frmTemplateProperties
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(533, 523);
            this.Controls.Add(this.tblOuter);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(3, 22);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTemplateProperties";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[Template Properties]";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmTemplatePropertyies_KeyUp);
            this._fra_1.ResumeLayout(false);
            this._fra_1.PerformLayout();
            this.tblList.ResumeLayout(false);
            this.tblList.PerformLayout();
            this.tblOuter.ResumeLayout(false);
            this.tblOuter.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tblTop.ResumeLayout(false);
            this.tblTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, because _fra_1 only exists once
        /// the designer code has created it.
        /// </summary>
        private void Initializefra()
        {
            // Only index 1 is filled, so code that uses fra by index finds the permissions panel
            // there.
            this.fra[1] = _fra_1;
        }
	}
}
