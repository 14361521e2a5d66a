/*
 * Edits one warehouse sequencing rule assignment, which links a sequencing rule to a base
 * warehouse or, when no warehouse is chosen, to a branch, together with a warehouse-types bit flag
 * and a sources bit flag. ObjectLoad builds or loads the business object, and ObjectToScreen
 * copies it into the lookups, the four source checkboxes and a checkable list of warehouse types
 * whose row Tags hold each type's ProtectionFlag. ScreenValidateAndSave then runs ScreenToObject,
 * ObjectSave and ObjectPostSave in that order. ScreenToObject sums the checked bits, checks
 * required fields and duplicates, and writes the object. The two flags _bLoadingForm and
 * _bSettingcheckboxes make SetWarehouseConstraint return early during loads and bulk row changes.
 * Once those are done, SetWarehouseConstraint rebuilds the base warehouse lookup filter from the
 * branch and the checked types.
 */
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils;
using DG.EA.UI;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using static DG.Utils.Consts;
using DG.Utils.UI;
using System;
using System.Drawing;
using System.Windows.Forms;
using Label = DG.Controls.DGLabel;
using Module = DG.Utils.ErrMod;

namespace eaAddIns
{
	/// <summary>
	/// The protected overrides below are the entity hooks that ScreenValidateAndSave chains
	/// together, and IFormEx is met through Ex and GetHelpContextID.
	/// </summary>
	class frmICWarehouseSequencingRuleAssignmentEdit: DG.Utils.UI.DGFormEntity, DG.EA.UI.IFormEx
	{
		#region Constants

		/// <summary>
		/// Serves as the resource key for every localized string and the icon, and it is also
		/// assigned as the form's Name.
		/// </summary>
		private const string ME_NAME = "frmICWarehouseSequencingRuleAssignmentEdit";

		#endregion

		#region Private Fields

		private clsFormEXInterface _oFormEx;
		/// <summary>
		/// Replaced on each ObjectLoad call; ObjectToScreen, ScreenToObject and EntityDelete all
		/// read it, so ObjectLoad has to run before any of them.
		/// </summary>
		private CoICWarehouseSequencingRuleAssignment _oWarehouseSeqRuleAssignment;
		/// <summary>
		/// Prefix for the machine-settings key of the list layout; the trailing backslash separates
		/// it from the list name appended in GUIStateRestore and GUIStateSave.
		/// </summary>
		private const string FORM_KEY = @"Inventory\Warehouse Sequencing Rule Assignments\";
		private bool _bLoadingForm;
		private bool _bSettingcheckboxes;
		/// <summary>
		/// Shared default instance returned by VBDefInstance; the constructor also fills it from
		/// the first instance created.
		/// </summary>
		private static frmICWarehouseSequencingRuleAssignmentEdit _vb6FormDefInstance;
		/// <summary>
		/// Set only while VBDefInstance constructs a form, so the constructor knows to register
		/// that new form as the default.
		/// </summary>
		private static bool _InitializingDefInstance;
		/// <summary>
		/// Stops FormTerminate from running again on a repeated Dispose(true).
		/// </summary>
		private bool bTerminateCalled_Dispose;

		#endregion

		#region Controls

		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private Label lblBaseWarehouse;
		private Label lblWarehouseSequencingRule;
		private TableLayoutPanel tableLayoutPanel3;
		private DGButton cmdCancel;
		private DGButton cmdOK;
		private DGButton cmdApply;
		private DGLookup lkupBranch;
		private DGLookup lkupBaseWarehouse;
		private Label lblBranch;
		private DGLookup lkupWarehouseSequencingRule;
		private DGCheckBox chkRestockingLevels;
		private DGCheckBox chkServiceCalls;
		private DGCheckBox chkInventoryRequests;
		private DGCheckBox chkSalesOrders;
		private CustomList lstWarehouseTypes;
		private Label lblSources;
		/// <summary>
		/// Hidden; holds the summed warehouse-type bits only so the required-field check can test
		/// them for zero.
		/// </summary>
		private DGCalc calcBaseWarehouseTypesFlag;
		/// <summary>
		/// Hidden; holds the summed source bits for the same required-field check.
		/// </summary>
		private DGCalc calcSourcesFlag;
		private TableLayoutPanel tableLayoutPanel2;
		private DGLinkLabel lnkCheckAll;
		private DGLinkLabel lnkUnCheckAll;
		private Label lblWarehouseTypes;

		public System.Windows.Forms.Label[] lblReq = new System.Windows.Forms.Label[2];

		#endregion

		#region Base Form Overrides

		public int GetHelpContextID => 2010;

		public clsFormEXInterface Ex
		{
			get {
				// Created once on first use and then reused; OpenMode is refreshed on each access
				// because the form can be reused with another mode.
				if(_oFormEx == null) {
					_oFormEx = new clsFormEXInterface();
					_oFormEx.Init(CoConsts.SH_IO_frmICWarehouseSequencingRuleAssignmentEdit);
				}
				_oFormEx.OpenMode = _enmOpenMode;
				return _oFormEx;
			}
		}

		private void SetMultiAdd(bool bMultiAdd)
		{
			// Apply stays hidden in every mode, whatever bMultiAdd holds.
			cmdApply.Visible = false;
		}

		public static int GetFormCaps()
		{
			return 47;
		}

		/// <summary>
		/// Applies the GetFormCaps mask to objOtherFormCaps for the given source and returns that
		/// same mask.
		/// </summary>
		public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{
			CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
			return GetFormCaps();
		}

		public override DGFormBase NewInstance => new frmICWarehouseSequencingRuleAssignmentEdit();
		/// <summary>
		/// Because instances are reused, ObjectToScreen clears and rebuilds the type rows and sets
		/// all four source checkboxes again, rather than relying on a freshly built form.
		/// </summary>
		public override bool SupportsReuse => true;

		/// <summary>
		/// Runs the set-up that is needed once per instance: it initialises the lookup helper for
		/// this form, then registers the three lookups with their lookup keys.
		/// </summary>
		public override void FormInitOnce()
		{
			Icon = Images.IconGet(ME_NAME, "ico1EA");

			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupWarehouseSequencingRule, "IC_WAREHOUSE_SEQ_RULES", false);
			Ex.LookupsHelper.AddLookupControl(lkupBaseWarehouse, "IC_WAREHOUSE", false);
			Ex.LookupsHelper.AddLookupControl(lkupBranch, "GL_BRANCHES_NUMBER", false);

			// Turns on row checkboxes, overriding the false set in InitializeComponent.
			lstWarehouseTypes.CheckBoxes = true;

			// Add the columns used for sorting and setting layout.
			// These are always the same regardless of the type of warehouse selected.
			lstWarehouseTypes.Columns.Clear();
			// Sized to 95% of the list width so the single column fits without a horizontal scroll
			// bar.
			lstWarehouseTypes.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "WarehouseType", Ops.Shortened), (int)Math.Round(lstWarehouseTypes.Width * 0.95));
		}

		protected override string[] SecuredObjectGet()
		{
			return new[] { "ICWarehouseSeqRuleAssignments" };
		}

		/// <summary>
		/// With _iID equal to IDNull, a new empty object is created; otherwise the record is loaded
		/// by ID.
		/// </summary>
		protected override void ObjectLoad()
		{
			if(_iID != Basic.IDNull) {
				_oWarehouseSeqRuleAssignment = new CoICWarehouseSequencingRuleAssignment();
				_oWarehouseSeqRuleAssignment.Load(_iID);
				// A copy keeps the loaded values, and SetForCopy prepares the object to be saved
				// as a new record.
				if(_enmOpenMode == DialogOpenMode.doCopy)
					_oWarehouseSeqRuleAssignment.SetForCopy();
			} else {
				_oWarehouseSeqRuleAssignment = new CoICWarehouseSequencingRuleAssignment();
			}
		}

		protected override void ObjectToScreen()
		{
			try {
				// Suppresses SetWarehouseConstraint while lookups and checkboxes are filled; the
				// finally clears the flag even if loading throws.
				_bLoadingForm = true;
				// Read-only mode matches no case here; its controls are disabled by the caption
				// switch further down instead.
				switch(_enmOpenMode) {
					case DialogOpenMode.doNew:
						Forms.DisableControlsOnForm(this, true);
						SetMultiAdd(_bMultiAdd);
						break;
					case DialogOpenMode.doCopy:
					case DialogOpenMode.doEdit:
					case DialogOpenMode.doDelete:
						Forms.DisableControlsOnForm(this, true);
						SetMultiAdd(false);
						break;
				}

				lkupWarehouseSequencingRule.ID = _oWarehouseSeqRuleAssignment.WarehouseSequencingRuleID;
				lkupBaseWarehouse.ID = _oWarehouseSeqRuleAssignment.BaseWarehouseID;
				lkupBranch.ID = _oWarehouseSeqRuleAssignment.BranchID;
				// A base warehouse wins over the stored branch: the branch is taken from the
				// warehouse and the types flag is replaced by that warehouse's own type flag.
				if(lkupBaseWarehouse.ID != Basic.IDNull) {
					lkupBranch.ID = lkupBaseWarehouse.GetFieldValueInt("w.BranchID");
					// Only the in-memory object is changed here, before the type rows are built,
					// so the rows are checked to match the warehouse's own type rather than the
					// stored flag.
					_oWarehouseSeqRuleAssignment.BaseWarehouseTypesFlag = GetWarehouseProtectionFromWarehouse();
				}

				// Source checkboxes
				chkSalesOrders.Checked = (_oWarehouseSeqRuleAssignment.SourceTypesFlag & 1) == 1;
				// Source bits: 1 sales orders, 2 service calls, 4 inventory requests, 8
				// restocking; ScreenToObject sums the same values, so both places must change
				// together.
				chkServiceCalls.Checked = (_oWarehouseSeqRuleAssignment.SourceTypesFlag & 2) == 2;
				chkInventoryRequests.Checked = (_oWarehouseSeqRuleAssignment.SourceTypesFlag & 4) == 4;
				chkRestockingLevels.Checked = (_oWarehouseSeqRuleAssignment.SourceTypesFlag & 8) == 8;

				// Set up warehouse types
				Results oRs = null;
				// Type rows come back sorted by WarehouseType, with three fixed type IDs left out
				// of the list.
				var oSQL = new SQLString();
				oSQL.Append(
					"SELECT * " +
					"FROM ICWarehouseTypes " +
					"WHERE WarehouseTypeID NOT IN (6,7,9) " +
					"ORDER BY WarehouseType ");

				// Clickable list view
				lstWarehouseTypes.Rows.Clear();
				// Rows are cleared first so a reload after Apply does not duplicate them. If the
				// query fails the list stays empty, and the types check then fails on save.
				if(Connection.ExecuteNestedSQLStringWithRs(oSQL, out oRs)) {
					while(oRs.HasMoreRecords()) {
						lstWarehouseTypes.RowAdd(oRs.FieldValueString("WarehouseType"));
						// The resource key is the type name with its spaces removed; for example,
						// a type named "Spare Parts" is looked up as "SpareParts".
						var resourceName = oRs.FieldValueString("WarehouseType").Replace(" ", "");
						lstWarehouseTypes.FieldAdd(Strings.StringGet(ME_NAME, resourceName, Ops.Shortened));
						var warehouseTypeFlag = oRs.FieldValueInt("ProtectionFlag");
						var bChecked = false;
						// A type row is checked only when all of its protection bits are inside
						// the stored flag. Example: flag 12 checks rows tagged 4, 8 or 12, but not
						// a row tagged 6.
						if((warehouseTypeFlag & _oWarehouseSeqRuleAssignment.BaseWarehouseTypesFlag) == warehouseTypeFlag)
							bChecked = true;
						// RowCommit finishes the row started by RowAdd and returns it, so Checked
						// and Tag can be set on it.
						ListRow oLRdr = lstWarehouseTypes.RowCommit();
						oLRdr.Checked = bChecked;
						// The row Tag holds the type's ProtectionFlag; every loop that sums or
						// compares checked rows casts it back to int.
						oLRdr.Tag = warehouseTypeFlag;
						oRs.MoveNext();
					}
				}
				// Called whether or not the query succeeded, so oRs may still be null at this
				// point.
				Connection.CloseResults(oRs);

				// Runs after the lookup IDs are set, so the type list is locked whenever a base
				// warehouse was loaded.
				SetControlStates();

				// Form Controls
				switch(_enmOpenMode) {
					case DialogOpenMode.doNew:
						Text = Strings.StringGet(ME_NAME, "NewWarehouseSequencingRuleAssignment");
						break;
					case DialogOpenMode.doEdit:
						Text = Strings.StringGet(ME_NAME, "EditWarehouseSequencingRuleAssignment") + " [" + _oWarehouseSeqRuleAssignment.ID + "]";
						break;
					case DialogOpenMode.doReadOnly:
						Text = Strings.StringGet(ME_NAME, "ViewWarehouseSequencingRuleAssignment") + " [" + _oWarehouseSeqRuleAssignment.ID + "]";
						Forms.DisableControlsOnForm(this);
						break;
				}
				InitialControl = lkupBranch;
				// Runs last, after all lookup IDs have been assigned.
				Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
			} finally {
				_bLoadingForm = false;
			}
		}

		/// <summary>
		/// Called from ObjectToScreen and again whenever the base warehouse lookup changes.
		/// </summary>
		public void SetControlStates()
		{
			// The type list and the check links are editable only without a base warehouse,
			// because a chosen warehouse fixes the types, and never in read-only mode.
			lstWarehouseTypes.Enabled = lkupBaseWarehouse.ID == Basic.IDNull && _enmOpenMode != DialogOpenMode.doReadOnly;
			lnkCheckAll.Enabled = lkupBaseWarehouse.ID == Basic.IDNull && _enmOpenMode != DialogOpenMode.doReadOnly;
			lnkUnCheckAll.Enabled = lkupBaseWarehouse.ID == Basic.IDNull && _enmOpenMode != DialogOpenMode.doReadOnly;
		}

		/// <summary>
		/// Always returns true; a failed Save throws and passes through ScreenValidateAndSave to
		/// the catch blocks in the click handlers.
		/// </summary>
		protected override bool ObjectSave()
		{
			_oWarehouseSeqRuleAssignment.Save();
			return true;
		}

		/// <summary>
		/// Copies the saved object's ID into both the last-added ID and the current ID, so the form
		/// now refers to the stored record.
		/// </summary>
		protected override void ObjectPostSave()
		{
			_iIDLastAdded = _oWarehouseSeqRuleAssignment.ID;
			_iID = _iIDLastAdded;
		}

		/// <summary>
		/// Returns true only when the user answers Yes and Delete has run; No leaves the record
		/// untouched and returns false.
		/// </summary>
		protected override bool EntityDelete()
		{
			var sAreYouSure = Strings.StringGet(ME_NAME, "AreYouSure");
			var sRecord = Strings.StringGet(ME_NAME, "Record");
			if(DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", sRecord,
				_oWarehouseSeqRuleAssignment.BaseWarehouseID != Basic.IDNull ? _oWarehouseSeqRuleAssignment.BaseWarehouse : _oWarehouseSeqRuleAssignment.Branch
			), sAreYouSure, MessageBoxButtons.YesNo) == DialogResult.Yes) {
				// Deletes only after a Yes; the prompt names the warehouse for warehouse-level
				// records and the branch otherwise.
				_oWarehouseSeqRuleAssignment.Delete(_iID);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Saves with bApplyClicked set, which resets the form to a new blank record after a
		/// successful save.
		/// </summary>
		private void cmdApply_Click(object eventSender, EventArgs eventArgs)
		{
			try {
				ScreenValidateAndSave(true);
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
		{
			try {
				// Clears the last added ID so the caller does not treat a cancelled dialog as an
				// add.
				_iIDLastAdded = Basic.IDNull;
				FormManager.FormHide(this, System.Windows.Forms.DialogResult.Cancel);
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		/// <summary>
		/// The dialog closes with OK only when ScreenValidateAndSave returns true; a validation or
		/// duplicate failure keeps it open, and an exception is displayed instead.
		/// </summary>
		private void cmdOK_Click(object eventSender, EventArgs eventArgs)
		{
			try {
				if(ScreenValidateAndSave())
					FormManager.FormHide(this, System.Windows.Forms.DialogResult.OK);
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		/// <summary>
		/// Runs in this order: build both flags, check required fields, check for duplicates, then
		/// write to the object. Any early false return leaves the business object unchanged.
		/// </summary>
		protected override bool ScreenToObject()
		{
			var oCFieldRequired = new CFieldRequired();
			oCFieldRequired.ZeroValidValue = false;

			// This 12 is always overwritten before use: the types flag is reset to 0 and rebuilt
			// from the checked rows below.
			calcBaseWarehouseTypesFlag.NumericValue = 12;
			calcSourcesFlag.NumericValue = 0;
			// Attempt to determine the "Sources" calc value
			if(chkSalesOrders.Checked) calcSourcesFlag.NumericValue += (int)1;
			if(chkServiceCalls.Checked) calcSourcesFlag.NumericValue += (int)2;
			if(chkInventoryRequests.Checked) calcSourcesFlag.NumericValue += (int)4;
			if(chkRestockingLevels.Checked) calcSourcesFlag.NumericValue += (int)8;

			//Warehouse Types
			calcBaseWarehouseTypesFlag.NumericValue = 0;
			// Sums the Tag of each checked row. Example: rows tagged 1 and 4 checked gives 5.
			// Summing equals OR-ing only while each bit sits on one row.
			for(var i = 0; i < lstWarehouseTypes.Rows.Count; i++) {
				if(lstWarehouseTypes.Rows[i].Checked) {
					var lBit = (int)lstWarehouseTypes.Rows[i].Tag;
					calcBaseWarehouseTypesFlag.NumericValue += lBit;
				}
			}

			oCFieldRequired.AddControl(lkupBranch, lblBranch);
			// The hidden calc controls carry the summed flags so the required-field check can
			// reject a zero: ZeroValidValue is false, so no type or no source checked fails
			// validation.
			oCFieldRequired.AddControl(calcBaseWarehouseTypesFlag, lblWarehouseTypes);
			oCFieldRequired.AddControl(lkupWarehouseSequencingRule, lblWarehouseSequencingRule);
			oCFieldRequired.AddControl(calcSourcesFlag, lblSources);
			if(!oCFieldRequired.CheckRequiredControls()) {
				oCFieldRequired = null;
				return false;
			}
			oCFieldRequired = null;

			// Check if this assignment is already in use
			var oSQL = new SQLString();
			oSQL.Append(@"SELECT WarehouseSequencingRuleAssignmentID ");
			oSQL.Append(@" FROM ICWarehouseSequencingRuleAssignments ");
			oSQL.Append(@" WHERE WarehouseSequencingRuleAssignmentID <> [@WarehouseSequencingRuleAssignmentID] ");
			oSQL.Append(@" AND BaseWarehouseTypesFlag = [@BaseWarehouseTypesFlag] AND SourceTypesFlag = [@SourceTypesFlag] ");
			oSQL.addInt("@WarehouseSequencingRuleAssignmentID", _oWarehouseSeqRuleAssignment.ID);
			oSQL.addInt("@BaseWarehouseTypesFlag", (int)calcBaseWarehouseTypesFlag.NumericValue);
			oSQL.addInt("@SourceTypesFlag", (int)calcSourcesFlag.NumericValue);
			if(lkupBaseWarehouse.ID != Basic.IDNull) {
				oSQL.Append(@" AND BaseWarehouseID = [@BaseWarehouseID] ");
				oSQL.addInt("@BaseWarehouseID", lkupBaseWarehouse.ID);
			} else {
				oSQL.Append(@" AND BaseWarehouseBranchID = [@BaseWarehouseBranchID] ");
				oSQL.addInt("@BaseWarehouseBranchID", lkupBranch.ID);
			}
			// Any other assignment with the same types flag, sources flag and the same warehouse
			// (or branch when no warehouse is set) blocks the save. The current ID is excluded so
			// editing a record does not match itself.
			if(Connection.GetSingleDBValueNZInt(oSQL.getSQLString()) != Basic.IDNull) {
				DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "ThisAssignmentIsAlreadyInUse"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// Reached only after both checks have passed.
			_oWarehouseSeqRuleAssignment.WarehouseSequencingRuleID = lkupWarehouseSequencingRule.ID;
			// Exactly one of BaseWarehouseID and BranchID is stored; the other is cleared to
			// IDNull so a record is either warehouse-level or branch-level.
			if(lkupBaseWarehouse.ID != Basic.IDNull) {
				_oWarehouseSeqRuleAssignment.BaseWarehouseID = lkupBaseWarehouse.ID;
				_oWarehouseSeqRuleAssignment.BranchID = Basic.IDNull;
			} else {
				_oWarehouseSeqRuleAssignment.BranchID = lkupBranch.ID;
				_oWarehouseSeqRuleAssignment.BaseWarehouseID = Basic.IDNull;
			}
			// The flags are read back from the hidden calc controls, so the values stored are
			// exactly the ones that were validated.
			_oWarehouseSeqRuleAssignment.BaseWarehouseTypesFlag = (int)calcBaseWarehouseTypesFlag.NumericValue;
			_oWarehouseSeqRuleAssignment.SourceTypesFlag = (int)calcSourcesFlag.NumericValue;
			return true;
		}

		/// <summary>
		/// Returns false without saving when ScreenToObject rejects the input; exceptions from
		/// ObjectSave propagate to the caller.
		/// </summary>
		protected virtual bool ScreenValidateAndSave(bool bApplyClicked = false)
		{
			try {
				// The finally block puts the cursor back on every exit path, including early
				// returns and exceptions.
				Cursor.Current = Cursors.WaitCursor;
				if(!ScreenToObject()) {
					return false;
				}
				if(!ObjectSave()) {
					return false;
				}
				// Set before ObjectPostSave, which also sets it; a failure in ObjectPostSave is
				// shown but the save still counts as done.
				_iIDLastAdded = _iID;
				try {
					ObjectPostSave();
				} catch(Exception ex) {
					Module.DisplayError(ex);
				}
				// Apply leaves the dialog open and resets it to a blank new record by clearing the
				// ID and reloading, so the next save adds rather than edits.
				if(bApplyClicked) {
					_iID = Basic.IDNull;
					ObjectLoad();
					ObjectToScreen();
				}
				return true;
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		#region Form Methods

		/// <summary>
		/// Dropping _oFormEx means the next access to Ex creates and initialises a new helper.
		/// </summary>
		private void FormTerminate()
		{
			_frmParent = null;
			if(_oFormEx != null) {
				_oFormEx.Clear();
				_oFormEx = null;
			}
		}

		private void GUIStateRestore()
		{
			// Reads the list layout saved under the same key that GUIStateSave writes.
			MachineSettings.RestoreListState(FORM_KEY + "Warehouse Types List", lstWarehouseTypes);
		}

		private void GUIStateSave()
		{
			MachineSettings.SaveListState(FORM_KEY + "Warehouse Types List", lstWarehouseTypes);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void Localize()
		{
			try {
				Global.LocalizeInit(ME_NAME, this);

				// Local string resource
				cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", cmdApply);
				cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.Shortened);
				lblWarehouseSequencingRule.Text = Strings.ControlStringGet(ME_NAME, "SequencingRule", lblWarehouseSequencingRule, Ops.Gridize);
				lblBaseWarehouse.Text = Strings.ControlStringGet(ME_NAME, "Warehouse", lblBaseWarehouse, Ops.Gridize);
				lblBranch.Text = Strings.ControlStringGet(ME_NAME, "Branch", lblBranch, Ops.Gridize);
				lblSources.Text = Strings.ControlStringGet(ME_NAME, "Sources", lblSources, Ops.Gridize);
				chkSalesOrders.Text = Strings.ControlStringGet(ME_NAME, "SalesOrders", chkSalesOrders, Ops.Gridize);
				chkServiceCalls.Text = Strings.ControlStringGet(ME_NAME, "ServiceCalls", chkServiceCalls, Ops.Gridize);
				chkInventoryRequests.Text = Strings.ControlStringGet(ME_NAME, "InventoryRequests", chkInventoryRequests, Ops.Gridize);
				chkRestockingLevels.Text = Strings.ControlStringGet(ME_NAME, "RestockingLevels", chkRestockingLevels, Ops.Gridize);
				lblWarehouseTypes.Text = Strings.ControlStringGet(ME_NAME, "WarehouseTypes", lblWarehouseTypes, Ops.Gridize);
				lnkCheckAll.Text = Strings.ControlStringGet(ME_NAME, "CheckAll", lnkCheckAll, Ops.Shortened);
				lnkUnCheckAll.Text = Strings.ControlStringGet(ME_NAME, "UnCheckAll", lnkUnCheckAll, Ops.Shortened);
				cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.Shortened);
			} finally {
				Global.LocalizeCommit(this);
			}
		}

		/// <summary>
		/// Rows already checked are skipped. The guard flag holds off per-row constraint rebuilds
		/// until the single SetWarehouseConstraint call after the loop, which runs before the
		/// finally block clears the flag.
		/// </summary>
		private void lnkCheckAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try {
				_bSettingcheckboxes = true;
				for(int i = 0; i < lstWarehouseTypes.Rows.Count; i++) {
					if(lstWarehouseTypes.Rows[i].Checked == false)
						lstWarehouseTypes.Rows[i].Checked = true;
				}
				SetWarehouseConstraint();
			} catch(Exception ex) {
				Module.DisplayError(ex);
			} finally {
				_bSettingcheckboxes = false;
			}
		}

		/// <summary>
		/// Works like lnkCheckAll_LinkClicked but unchecks rows; with no rows checked, the rebuilt
		/// filter uses 0 as the type mask.
		/// </summary>
		private void lnkUnCheckAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try {
				_bSettingcheckboxes = true;
				for(int i = 0; i < lstWarehouseTypes.Rows.Count; i++) {
					if(lstWarehouseTypes.Rows[i].Checked == true)
						lstWarehouseTypes.Rows[i].Checked = false;
				}
				SetWarehouseConstraint();
			} catch(Exception ex) {
				Module.DisplayError(ex);
			} finally {
				_bSettingcheckboxes = false;
			}
		}

		/// <summary>
		/// Example: branch 3 with rows tagged 1 and 4 checked produces "w.Active = 1 AND w.BranchID
		/// = 3 AND ((5 &amp; wt.ProtectionFlag) = wt.ProtectionFlag)". Both numbers are ints
		/// concatenated straight into the text.
		/// </summary>
		private void SetWarehouseConstraint()
		{
			// Skipped while the form loads or while rows are changed in bulk, so the lookup
			// constraint is rebuilt once after the change, not once per row.
			if(_bLoadingForm || _bSettingcheckboxes) return;
			var sSQL = "";
			var lWarehouseTypes = 0;

			//Warehouse Types
			for(var i = 0; i < lstWarehouseTypes.Rows.Count; i++) {
				if(lstWarehouseTypes.Rows[i].Checked) {
					lWarehouseTypes += (int)lstWarehouseTypes.Rows[i].Tag;
				}
			}
			// Limits the warehouse lookup to active warehouses in the chosen branch whose type
			// bits all lie inside the checked types. With no type checked, only types whose flag
			// is 0 can match.
			sSQL = "w.Active = 1 AND w.BranchID = " + lkupBranch.ID;
			sSQL += " AND ((" + lWarehouseTypes + " & wt.ProtectionFlag) = wt.ProtectionFlag)";
			Ex.LookupsHelper.SetAdditionalConstraintEx(lkupBaseWarehouse, sSQL);
		}

		private void lkupBranch_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try {
				SetWarehouseConstraint();
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		private void lstWarehouseTypes_RowChecked(object sender, RowCheckedEventArgs args)
		{
			try {
				SetWarehouseConstraint();
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		/// <summary>
		/// The order matters. The branch is set first and the types second, because
		/// SetWarehouseConstraint reads both; SetControlStates then locks or unlocks the list for
		/// the new warehouse.
		/// </summary>
		private void lkupBaseWarehouse_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try {
				// Picking a warehouse forces the branch to match it; the type checkboxes then
				// follow the warehouse type, or the default flag when the warehouse is cleared.
				if(lkupBaseWarehouse.ID != Basic.IDNull)
					lkupBranch.ID = lkupBaseWarehouse.GetFieldValueIntNz("w.BranchID");
				SetWarehouseTypeBasedOnBaseWarehouse();
				SetWarehouseConstraint();
				SetControlStates();
			} catch(Exception ex) {
				Module.DisplayError(ex);
			}
		}

		/// <summary>
		/// Returns the ProtectionFlag of the selected warehouse's type by joining ICWarehouses to
		/// ICWarehouseTypes on WarehouseTypeID.
		/// </summary>
		private int GetWarehouseProtectionFromWarehouse()
		{
			var oSQL = new SQLString();
			oSQL.Append("SELECT wt.ProtectionFlag ");
			oSQL.Append(" FROM ICWarehouses w INNER JOIN ICWarehouseTypes wt ON wt.WarehouseTypeID = w.WarehouseTypeID");
			oSQL.Append(" WHERE w.WarehouseID = [@WarehouseID]");
			oSQL.addID("@WarehouseID", lkupBaseWarehouse.ID);
			return Connection.GetSingleDBValueInt(oSQL.getSQLString());
		}
		/// <summary>
		/// Uses the same subset test as ObjectToScreen. Example: with flag 12, a row tagged 4 gives
		/// 4 &amp; 12 = 4 and is checked, while a row tagged 3 gives 0 and is unchecked. A row
		/// tagged 0 is always checked.
		/// </summary>
		private void SetWarehouseTypeBasedOnBaseWarehouse()
		{
			var iWarehouseProtectionFlag = 0;
			if(lkupBaseWarehouse.ID != Basic.IDNull) {
				iWarehouseProtectionFlag = GetWarehouseProtectionFromWarehouse();
			} else {
				iWarehouseProtectionFlag = _oWarehouseSeqRuleAssignment.DefaultBaseWarehouseTypesFlag;
			}

			try {
				// Guards against RowChecked firing SetWarehouseConstraint per row; the caller
				// rebuilds the constraint afterwards.
				_bSettingcheckboxes = true;
				for(int i = 0; i < lstWarehouseTypes.Rows.Count; i++) {
					var bChecked = false;
					if((iWarehouseProtectionFlag & (int)lstWarehouseTypes.Rows[i].Tag) == (int)lstWarehouseTypes.Rows[i].Tag)
						bChecked = true;
					// Only rows whose state differs are written, which avoids RowChecked events
					// for unchanged rows.
					if(lstWarehouseTypes.Rows[i].Checked != bChecked)
						lstWarehouseTypes.Rows[i].Checked = bChecked;
				}
			} finally {
				_bSettingcheckboxes = false;
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Built on first use and rebuilt once the previous default instance has been disposed; the
		/// setter replaces the shared instance directly.
		/// </summary>
		[Obsolete("Avoid using default instances in new code.  Instead, request instances from the DG.Utils.UI.FormManager.")]
		private static frmICWarehouseSequencingRuleAssignmentEdit VBDefInstance
		{
			get {
				if(_vb6FormDefInstance == null || _vb6FormDefInstance.IsDisposed) {
					_InitializingDefInstance = true;
					_vb6FormDefInstance = new frmICWarehouseSequencingRuleAssignmentEdit();
					_InitializingDefInstance = false;
				}
				return _vb6FormDefInstance;
			}
			set {
				_vb6FormDefInstance = value;
			}
		}

		public frmICWarehouseSequencingRuleAssignmentEdit()
		{
			// The first instance built, either through VBDefInstance or as the entry assembly's
			// form, becomes the shared default instance; an exception while reading the entry
			// point is ignored.
			if(_vb6FormDefInstance == null) {
				if(_InitializingDefInstance) {
					_vb6FormDefInstance = this;
				} else {
					try {
						if(System.Reflection.Assembly.GetEntryAssembly().EntryPoint.DeclaringType == GetType())
							_vb6FormDefInstance = this;
					} catch {
					}
				}
			}
			// Must come before Localize, which assigns text to the controls created here.
			InitializeComponent();
			Localize();
		}

		protected override void Dispose(bool Disposing)
		{
			if(Disposing) {
				// FormTerminate runs at most once, even if Dispose is called again.
				if(!bTerminateCalled_Dispose) {
					FormTerminate();
					bTerminateCalled_Dispose = true;
				}
				if(components != null)
					components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Lays out a 13-row table, with the hidden calc controls in column 0 beside the type list
		/// and the first source checkbox. It wires handlers for Cancel, OK, both links, the branch
		/// and warehouse lookups and the list's RowChecked event. Enter maps to OK and Escape to
		/// Cancel.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			tableLayoutPanel1 = new TableLayoutPanel();
			tableLayoutPanel3 = new TableLayoutPanel();
			cmdApply = new DGButton();
			cmdCancel = new DGButton();
			cmdOK = new DGButton();
			chkRestockingLevels = new DGCheckBox();
			chkServiceCalls = new DGCheckBox();
			chkInventoryRequests = new DGCheckBox();
			lkupBranch = new DGLookup();
			lblBranch = new Label();
			chkSalesOrders = new DGCheckBox();
			lstWarehouseTypes = new CustomList();
			lblSources = new Label();
			calcBaseWarehouseTypesFlag = new DGCalc();
			calcSourcesFlag = new DGCalc();
			tableLayoutPanel2 = new TableLayoutPanel();
			lnkCheckAll = new DGLinkLabel();
			lnkUnCheckAll = new DGLinkLabel();
			lblWarehouseTypes = new Label();
			lblWarehouseSequencingRule = new Label();
			lkupWarehouseSequencingRule = new DGLookup();
			lkupBaseWarehouse = new DGLookup();
			lblBaseWarehouse = new Label();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)lkupBranch).BeginInit();
			((System.ComponentModel.ISupportInitialize)calcBaseWarehouseTypesFlag).BeginInit();
			((System.ComponentModel.ISupportInitialize)calcSourcesFlag).BeginInit();
			tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)lkupWarehouseSequencingRule).BeginInit();
			((System.ComponentModel.ISupportInitialize)lkupBaseWarehouse).BeginInit();
			SuspendLayout();

			// tableLayoutPanel1
			tableLayoutPanel1.AutoSize = true;
			tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 11);
			tableLayoutPanel1.Controls.Add(chkRestockingLevels, 1, 10);
			tableLayoutPanel1.Controls.Add(chkServiceCalls, 1, 8);
			tableLayoutPanel1.Controls.Add(chkInventoryRequests, 1, 9);
			tableLayoutPanel1.Controls.Add(lkupBranch, 1, 0);
			tableLayoutPanel1.Controls.Add(lblBranch, 0, 0);
			tableLayoutPanel1.Controls.Add(chkSalesOrders, 1, 7);
			tableLayoutPanel1.Controls.Add(lstWarehouseTypes, 1, 2);
			tableLayoutPanel1.Controls.Add(lblSources, 0, 6);
			tableLayoutPanel1.Controls.Add(calcBaseWarehouseTypesFlag, 0, 2);
			tableLayoutPanel1.Controls.Add(calcSourcesFlag, 0, 7);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
			tableLayoutPanel1.Controls.Add(lblWarehouseSequencingRule, 0, 5);
			tableLayoutPanel1.Controls.Add(lkupWarehouseSequencingRule, 1, 5);
			tableLayoutPanel1.Controls.Add(lkupBaseWarehouse, 1, 3);
			tableLayoutPanel1.Controls.Add(lblBaseWarehouse, 0, 3);
			tableLayoutPanel1.Location = new Point(10, 20);
			tableLayoutPanel1.Margin = new Padding(0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 13;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.Size = new Size(491, 417);
			tableLayoutPanel1.TabIndex = 0;

			// tableLayoutPanel3
			tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel3.AutoSize = true;
			tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel3.ColumnCount = 5;
			tableLayoutPanel1.SetColumnSpan(tableLayoutPanel3, 2);
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel3.Controls.Add(cmdApply, 4, 0);
			tableLayoutPanel3.Controls.Add(cmdCancel, 3, 0);
			tableLayoutPanel3.Controls.Add(cmdOK, 2, 0);
			tableLayoutPanel3.Location = new Point(0, 393);
			tableLayoutPanel3.Margin = new Padding(0, 15, 0, 0);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel3.RowCount = 1;
			tableLayoutPanel3.RowStyles.Add(new RowStyle());
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			tableLayoutPanel3.Size = new Size(491, 24);
			tableLayoutPanel3.TabIndex = 15;

			// cmdApply
			cmdApply.Anchor = AnchorStyles.Left;
			cmdApply.AutoSize = true;
			cmdApply.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			cmdApply.BackColor = SystemColors.Control;
			cmdApply.CausesValidation = false;
			cmdApply.Cursor = Cursors.Default;
			cmdApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdApply.FlatStyle = FlatStyle.System;
			cmdApply.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdApply.ForeColor = SystemColors.ControlText;
			cmdApply.Location = new Point(421, 0);
			cmdApply.Margin = new Padding(6, 0, 0, 0);
			cmdApply.MaximumSize = new Size(0, 24);
			cmdApply.MinimumSize = new Size(70, 24);
			cmdApply.Name = "cmdApply";
			cmdApply.RightToLeft = RightToLeft.No;
			cmdApply.Size = new Size(70, 24);
			cmdApply.TabIndex = 2;
			cmdApply.Text = "[Apply]";
			cmdApply.UseVisualStyleBackColor = false;

			// cmdCancel
			cmdCancel.Anchor = AnchorStyles.Left;
			cmdCancel.AutoSize = true;
			cmdCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			cmdCancel.BackColor = SystemColors.Control;
			cmdCancel.CausesValidation = false;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cmdCancel.FlatStyle = FlatStyle.System;
			cmdCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdCancel.ForeColor = SystemColors.ControlText;
			cmdCancel.Location = new Point(345, 0);
			cmdCancel.Margin = new Padding(6, 0, 0, 0);
			cmdCancel.MaximumSize = new Size(0, 24);
			cmdCancel.MinimumSize = new Size(70, 24);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(70, 24);
			cmdCancel.TabIndex = 1;
			cmdCancel.Text = "[Cancel]";
			cmdCancel.UseVisualStyleBackColor = false;
			cmdCancel.Click += new EventHandler(cmdCancel_Click);

			// cmdOK
			cmdOK.Anchor = AnchorStyles.Left;
			cmdOK.AutoSize = true;
			cmdOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			cmdOK.BackColor = SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.FlatStyle = FlatStyle.System;
			cmdOK.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			cmdOK.ForeColor = SystemColors.ControlText;
			cmdOK.Location = new Point(269, 0);
			cmdOK.Margin = new Padding(6, 0, 0, 0);
			cmdOK.MaximumSize = new Size(0, 24);
			cmdOK.MinimumSize = new Size(70, 24);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(70, 24);
			cmdOK.TabIndex = 0;
			cmdOK.Text = "[OK]";
			cmdOK.UseVisualStyleBackColor = false;
			cmdOK.Click += new EventHandler(cmdOK_Click);

			// chkRestockingLevels
			chkRestockingLevels.AutoSize = true;
			chkRestockingLevels.Location = new Point(125, 358);
			chkRestockingLevels.Name = "chkRestockingLevels";
			chkRestockingLevels.Size = new Size(116, 17);
			chkRestockingLevels.TabIndex = 14;
			chkRestockingLevels.Text = "[Restocking levels]";
			chkRestockingLevels.UseVisualStyleBackColor = true;

			// chkServiceCalls
			chkServiceCalls.AutoSize = true;
			chkServiceCalls.Location = new Point(125, 312);
			chkServiceCalls.Name = "chkServiceCalls";
			chkServiceCalls.Size = new Size(92, 17);
			chkServiceCalls.TabIndex = 12;
			chkServiceCalls.Text = "[Service calls]";
			chkServiceCalls.UseVisualStyleBackColor = true;

			// chkInventoryRequests
			chkInventoryRequests.AutoSize = true;
			chkInventoryRequests.Location = new Point(125, 335);
			chkInventoryRequests.Name = "chkInventoryRequests";
			chkInventoryRequests.Size = new Size(127, 17);
			chkInventoryRequests.TabIndex = 13;
			chkInventoryRequests.Text = "[Inventory requests]";
			chkInventoryRequests.UseVisualStyleBackColor = true;

			// lkupBranch
			lkupBranch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lkupBranch.Location = new Point(122, 0);
			lkupBranch.Margin = new Padding(0);
			lkupBranch.Name = "lkupBranch";
			lkupBranch.Padding = new Padding(2);
			lkupBranch.Size = new Size(369, 22);
			lkupBranch.TabIndex = 1;
			lkupBranch.LookupID += new DGLookup.DGLookupIDEventHandler(lkupBranch_LookupID);

			// lblBranch
			lblBranch.Anchor = AnchorStyles.Left;
			lblBranch.AutoSize = true;
			lblBranch.Location = new Point(0, 4);
			lblBranch.Margin = new Padding(0, 2, 0, 0);
			lblBranch.Name = "lblBranch";
			lblBranch.Padding = new Padding(0, 0, 6, 0);
			lblBranch.Required = true;
			lblBranch.ReserveSpace = true;
			lblBranch.Size = new Size(122, 17);
			lblBranch.TabIndex = 0;
			lblBranch.Text = "[Warehouse branch:]";
			lblBranch.WordWrapWidth = 0;

			// chkSalesOrders
			chkSalesOrders.AutoSize = true;
			chkSalesOrders.Location = new Point(125, 289);
			chkSalesOrders.Name = "chkSalesOrders";
			chkSalesOrders.Size = new Size(93, 17);
			chkSalesOrders.TabIndex = 11;
			chkSalesOrders.Text = "[Sales orders]";
			chkSalesOrders.UseVisualStyleBackColor = true;

			// lstWarehouseTypes
			lstWarehouseTypes.AllowColumnReorder = true;
			lstWarehouseTypes.AllowSorting = true;
			lstWarehouseTypes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lstWarehouseTypes.BackColor = SystemColors.Window;
			lstWarehouseTypes.CheckBoxes = false;
			lstWarehouseTypes.CheckColumnText = "";
			lstWarehouseTypes.HideColumnHeaders = false;
			lstWarehouseTypes.LinePad = 2;
			lstWarehouseTypes.Location = new Point(125, 56);
			lstWarehouseTypes.MultiSelect = false;
			lstWarehouseTypes.Name = "lstWarehouseTypes";
			lstWarehouseTypes.ReadOnly = false;
			lstWarehouseTypes.Size = new Size(363, 141);
			lstWarehouseTypes.Sorting = default(enmSortDirection);
			lstWarehouseTypes.SortKey = -1;
			lstWarehouseTypes.TabIndex = 4;
			lstWarehouseTypes.Text = "customList1";
			lstWarehouseTypes.VirtualListSize = 0;
			lstWarehouseTypes.RowChecked += new RowCheckedEventHandler(lstWarehouseTypes_RowChecked);

			// lblSources
			lblSources.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblSources.AutoSize = true;
			tableLayoutPanel1.SetColumnSpan(lblSources, 2);
			lblSources.Location = new Point(0, 269);
			lblSources.Margin = new Padding(0, 2, 0, 0);
			lblSources.Name = "lblSources";
			lblSources.Padding = new Padding(0, 0, 6, 0);
			lblSources.Required = true;
			lblSources.ReserveSpace = true;
			lblSources.Size = new Size(69, 17);
			lblSources.TabIndex = 9;
			lblSources.Text = "[Sources:]";
			lblSources.WordWrapWidth = 0;

			// calcBaseWarehouseTypesFlag
			calcBaseWarehouseTypesFlag.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			calcBaseWarehouseTypesFlag.CalculatorVisible = true;
			calcBaseWarehouseTypesFlag.CanBeEmpty = false;
			calcBaseWarehouseTypesFlag.CtlEnabled = -1;
			calcBaseWarehouseTypesFlag.DecimalPlaces = 2;
			calcBaseWarehouseTypesFlag.Location = new Point(3, 56);
			calcBaseWarehouseTypesFlag.MinimumSize = new Size(4, 23);
			calcBaseWarehouseTypesFlag.Name = "calcBaseWarehouseTypesFlag";
			calcBaseWarehouseTypesFlag.NumericValue = 0;
			calcBaseWarehouseTypesFlag.Padding = new Padding(2);
			calcBaseWarehouseTypesFlag.Size = new Size(46, 23);
			calcBaseWarehouseTypesFlag.TabIndex = 3;
			calcBaseWarehouseTypesFlag.TextFormat = default(DGCalc.DGCalcNumericFormat);
			calcBaseWarehouseTypesFlag.UseThousandsSeparator = true;
			calcBaseWarehouseTypesFlag.Visible = false;

			// calcSourcesFlag
			calcSourcesFlag.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			calcSourcesFlag.CalculatorVisible = true;
			calcSourcesFlag.CanBeEmpty = false;
			calcSourcesFlag.CtlEnabled = -1;
			calcSourcesFlag.DecimalPlaces = 2;
			calcSourcesFlag.Location = new Point(3, 289);
			calcSourcesFlag.MinimumSize = new Size(4, 23);
			calcSourcesFlag.Name = "calcSourcesFlag";
			calcSourcesFlag.NumericValue = 0;
			calcSourcesFlag.Padding = new Padding(2);
			calcSourcesFlag.Size = new Size(46, 23);
			calcSourcesFlag.TabIndex = 10;
			calcSourcesFlag.TextFormat = default(DGCalc.DGCalcNumericFormat);
			calcSourcesFlag.UseThousandsSeparator = true;
			calcSourcesFlag.Visible = false;

			// tableLayoutPanel2
			tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 2);
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel2.Controls.Add(lnkCheckAll, 1, 0);
			tableLayoutPanel2.Controls.Add(lnkUnCheckAll, 2, 0);
			tableLayoutPanel2.Controls.Add(lblWarehouseTypes, 0, 0);
			tableLayoutPanel2.Location = new Point(0, 23);
			tableLayoutPanel2.Margin = new Padding(0);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 1;
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel2.Size = new Size(491, 27);
			tableLayoutPanel2.TabIndex = 2;

			// lnkCheckAll
			lnkCheckAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lnkCheckAll.AutoSize = true;
			lnkCheckAll.Location = new Point(357, 14);
			lnkCheckAll.Name = "lnkCheckAll";
			lnkCheckAll.Size = new Size(57, 13);
			lnkCheckAll.TabIndex = 1;
			lnkCheckAll.TabStop = true;
			lnkCheckAll.Text = "[Check all]";
			lnkCheckAll.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkCheckAll_LinkClicked);

			// lnkUnCheckAll
			lnkUnCheckAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lnkUnCheckAll.AutoSize = true;
			lnkUnCheckAll.Location = new Point(420, 14);
			lnkUnCheckAll.Name = "lnkUnCheckAll";
			lnkUnCheckAll.Size = new Size(68, 13);
			lnkUnCheckAll.TabIndex = 2;
			lnkUnCheckAll.TabStop = true;
			lnkUnCheckAll.Text = "[Uncheck all]";
			lnkUnCheckAll.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkUnCheckAll_LinkClicked);

			// lblWarehouseTypes
			lblWarehouseTypes.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblWarehouseTypes.AutoSize = true;
			lblWarehouseTypes.Location = new Point(0, 10);
			lblWarehouseTypes.Margin = new Padding(0, 2, 0, 0);
			lblWarehouseTypes.Name = "lblWarehouseTypes";
			lblWarehouseTypes.Padding = new Padding(0, 0, 6, 0);
			lblWarehouseTypes.Required = true;
			lblWarehouseTypes.ReserveSpace = true;
			lblWarehouseTypes.Size = new Size(116, 17);
			lblWarehouseTypes.TabIndex = 0;
			lblWarehouseTypes.Text = "[Warehouse types:]";
			lblWarehouseTypes.WordWrapWidth = 0;

			// lblWarehouseSequencingRule
			lblWarehouseSequencingRule.Anchor = AnchorStyles.Left;
			lblWarehouseSequencingRule.AutoSize = true;
			lblWarehouseSequencingRule.Location = new Point(0, 237);
			lblWarehouseSequencingRule.Margin = new Padding(0, 2, 0, 0);
			lblWarehouseSequencingRule.Name = "lblWarehouseSequencingRule";
			lblWarehouseSequencingRule.Padding = new Padding(0, 0, 6, 0);
			lblWarehouseSequencingRule.Required = true;
			lblWarehouseSequencingRule.ReserveSpace = true;
			lblWarehouseSequencingRule.Size = new Size(107, 17);
			lblWarehouseSequencingRule.TabIndex = 7;
			lblWarehouseSequencingRule.Text = "[&Sequencing rule:]";
			lblWarehouseSequencingRule.WordWrapWidth = 0;

			// lkupWarehouseSequencingRule
			lkupWarehouseSequencingRule.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lkupWarehouseSequencingRule.Location = new Point(122, 233);
			lkupWarehouseSequencingRule.Margin = new Padding(0);
			lkupWarehouseSequencingRule.Name = "lkupWarehouseSequencingRule";
			lkupWarehouseSequencingRule.Padding = new Padding(2);
			lkupWarehouseSequencingRule.Size = new Size(369, 22);
			lkupWarehouseSequencingRule.TabIndex = 8;

			// lkupBaseWarehouse
			lkupBaseWarehouse.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lkupBaseWarehouse.Location = new Point(122, 200);
			lkupBaseWarehouse.Margin = new Padding(0);
			lkupBaseWarehouse.Name = "lkupBaseWarehouse";
			lkupBaseWarehouse.Padding = new Padding(2);
			lkupBaseWarehouse.Size = new Size(369, 22);
			lkupBaseWarehouse.TabIndex = 6;
			lkupBaseWarehouse.LookupID += new DGLookup.DGLookupIDEventHandler(lkupBaseWarehouse_LookupID);

			// lblBaseWarehouse
			lblBaseWarehouse.Anchor = AnchorStyles.Left;
			lblBaseWarehouse.AutoSize = true;
			lblBaseWarehouse.Location = new Point(0, 204);
			lblBaseWarehouse.Margin = new Padding(0, 2, 0, 0);
			lblBaseWarehouse.Name = "lblBaseWarehouse";
			lblBaseWarehouse.Padding = new Padding(0, 0, 6, 0);
			lblBaseWarehouse.Required = false;
			lblBaseWarehouse.ReserveSpace = true;
			lblBaseWarehouse.Size = new Size(110, 17);
			lblBaseWarehouse.TabIndex = 5;
			lblBaseWarehouse.Text = "[Base warehouse:]";
			lblBaseWarehouse.WordWrapWidth = 0;

			// form
			AcceptButton = cmdOK;
			AutoScaleBaseSize = new Size(5, 14);
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BackColor = SystemColors.Control;
			CancelButton = cmdCancel;
			ClientSize = new Size(520, 483);
			Controls.Add(tableLayoutPanel1);
			Cursor = Cursors.Default;
			Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			KeyPreview = true;
			Location = new Point(11, 28);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = ME_NAME;
			Padding = new Padding(10, 20, 10, 10);
			RightToLeft = RightToLeft.No;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "[Add Warehouse Sequencing Rule Assignment]";
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)lkupBranch).EndInit();
			((System.ComponentModel.ISupportInitialize)calcBaseWarehouseTypesFlag).EndInit();
			((System.ComponentModel.ISupportInitialize)calcSourcesFlag).EndInit();
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)lkupWarehouseSequencingRule).EndInit();
			((System.ComponentModel.ISupportInitialize)lkupBaseWarehouse).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
