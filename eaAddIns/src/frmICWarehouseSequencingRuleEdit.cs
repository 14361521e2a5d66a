/*
 * Edits one warehouse sequencing rule: a code, a description, an active flag and an ordered list
 * of warehouses. ObjectLoad builds or loads the rule object from _iID, and ObjectToScreen fills
 * the controls and binds the rule's Details collection to the list. OK and Apply run
 * ScreenValidateAndSave, which goes through ScreenToObject (required fields and a duplicate-code
 * query), then ObjectSave, then ObjectPostSave. Quick Add and Remove change the details through
 * the bound list, which calls back into OnCustomBoundListCallback. After each change,
 * SetWarehouseConstraint limits the warehouse lookup to warehouses not yet listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.EA.UI;
using DG.Environment;
using DG.Resources;
using DG.Utils;
using DG.Utils.Conversion;
using DG.Utils.UI;
using static DG.Utils.Consts;
namespace eaAddIns
{
	/// <summary>
	/// Implementing the bound-list callback interface lets the warehouse list route its column,
	/// row, add and remove messages to this form.
	/// </summary>
	internal class frmICWarehouseSequencingRuleEdit : DGFormEntity, IFormEx, CustomBoundList<CoICWarehouseSequencingRuleDetail>.ICustomBoundListCallback
	{
		/// <summary>
		/// Used as the resource key for the icon, captions and message strings, and passed to the
		/// localisation calls.
		/// </summary>
		const string ME_NAME = "frmICWarehouseSequencingRuleEdit";
		/// <summary>
		/// Created on first use by Ex and released in FormTerminate.
		/// </summary>
		DG.EA.UI.clsFormEXInterface _oFormEx = (DG.EA.UI.clsFormEXInterface) null;
		/// <summary>
		/// Set by the TextChanged handler of both header text boxes, and read by ScreenToObject to
		/// decide whether the duplicate-code query must run.
		/// </summary>
		bool _blnRuleChanged = false;
		
		/// <summary>
		/// Replaced on every ObjectLoad; its Details collection is the data behind lstWarehouses,
		/// so adds and removes in the list change the rule directly.
		/// </summary>
		CoICWarehouseSequencingRule _oWarehouseSeqRule = (CoICWarehouseSequencingRule) null;
		
		/// <summary>
		/// Prefix of the per-machine key under which the list layout is saved and restored.
		/// </summary>
		const string FORM_KEY = "Inventory\\Warehouse Sequencing Rules\\";
		
		CustomBoundList<CoICWarehouseSequencingRuleDetail> lstWarehouses;
		/// <summary>
		/// Shared default instance, plus a flag the constructor reads while VBDefInstance is
		/// creating that instance.
		/// </summary>
		static frmICWarehouseSequencingRuleEdit _vb6FormDefInstance;
		static bool _InitializingDefInstance;
		/// <summary>
		/// Guards FormTerminate so it runs at most once during disposal.
		/// </summary>
		bool bTerminateCalled_Dispose;
		public int GetHelpContextID
		{
			get
			{
				return 2010;
			}
		}
		
		/// <summary>
		/// Creates the interface on first access but copies the current open mode on every access,
		/// so callers always see the mode of the present load.
		/// </summary>
		public DG.EA.UI.clsFormEXInterface Ex
		{
			get
			{
				if (_oFormEx == (DG.EA.UI.clsFormEXInterface) null)
				{
					_oFormEx = new DG.EA.UI.clsFormEXInterface();
					_oFormEx.Init(CoConsts.SH_IO_frmICWarehouseSequencingRuleEdit);
				}
				_oFormEx.OpenMode = _enmOpenMode;
				return _oFormEx;
			}
		}
		void SetMultiAdd(bool bMultiAdd)
		{
			// The parameter is not read; Apply is hidden in every mode that calls this.
			this.cmdApply.Visible = false;
		}
		
		public static int GetFormCaps()
		{
			return 47;
		}
		
		/// <summary>
		/// Assigns the same fixed capability mask to objOtherFormCaps for the given source and
		/// returns it; nFormMode is not read.
		/// </summary>
		public new static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{
			CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
			return GetFormCaps();
		}
		
		public override DGFormBase NewInstance
		{
			get
			{
				return new frmICWarehouseSequencingRuleEdit();
			}
		}
		/// <summary>
		/// Because reuse is allowed, ObjectToScreen treats REUSE like EDIT.
		/// </summary>
		public override bool SupportsReuse
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// At this point the list is bound to no collection; ObjectToScreen binds it to the rule's
		/// Details on each load. The lookups helper must be initialised before the warehouse lookup
		/// is registered with it.
		/// </summary>
		public override void FormInitOnce()
		{
			this.Icon = DG.Resources.Images.IconGet(ME_NAME, "ico1EA");
			
			//Init List Gui
			lstWarehouses = new CustomBoundList<CoICWarehouseSequencingRuleDetail>();
			
			lstWarehousesListSurface.InitCustomBoundListToSurface(lstWarehouses);
			lstWarehouses.Init(this, null);
			lstWarehouses.MultiSelect = false;
			//Init Lookups
			Ex.LookupsHelper.Init(this);
			Ex.LookupsHelper.AddLookupControl(lkupWarehouse, "IC_WAREHOUSE", false);
		}
		
		/// <summary>
		/// Name of the secured object checked for this form's permissions.
		/// </summary>
		protected override string[] SecuredObjectGet()
		{
			return (new string[] {"ICWarehouseSequencingRules"});
		}
		
		/// <summary>
		/// With no ID, a blank rule is created; otherwise the stored rule is loaded by _iID.
		/// </summary>
		protected override void ObjectLoad()
		{
			//Handle Foreign Key
			if (!(_iID == DG.DB.Utils.Basic.IDNull))
			{
				_oWarehouseSeqRule = new CoICWarehouseSequencingRule();
				_oWarehouseSeqRule.Load(_iID);
				
				// In copy mode the loaded rule is prepared as a new record, so saving it creates a
				// copy rather than overwriting the source rule.
				if (_enmOpenMode == DialogOpenMode.FORM_OPENMODE_COPY)
				{
					_oWarehouseSeqRule.SetForCopy();
				}
			}
			else
			{
				_oWarehouseSeqRule = new CoICWarehouseSequencingRule();
			}
		}
		
		/// <summary>
		/// Fills the form from _oWarehouseSeqRule; it must follow ObjectLoad, because it reads the
		/// rule and its Details.
		/// </summary>
		protected override void ObjectToScreen()
		{
			// VIEW matches no case here; the second switch below disables its controls.
			switch (_enmOpenMode)
			{
				case DialogOpenMode.FORM_OPENMODE_NEW:
					//GUI
					DG.Utils.UI.Forms.DisableControlsOnForm(this, true);
					SetMultiAdd(_bMultiAdd);
					break;
				case DialogOpenMode.FORM_OPENMODE_EDIT:
				case DialogOpenMode.FORM_OPENMODE_REUSE:
				case DialogOpenMode.FORM_OPENMODE_COPY:
					//GUI
					DG.Utils.UI.Forms.DisableControlsOnForm(this, true);
					SetMultiAdd(false);
					break;
			}
			
			//Set Header Props
			this.txtWarehouseSequencingRule.Text = _oWarehouseSeqRule.WarehouseSequencingRule;
			this.txtDesc.Text = _oWarehouseSeqRule.Description;
			this.chkActive.Checked = _oWarehouseSeqRule.Active;
			
			//Add list items
			lstWarehouses.Init(this, _oWarehouseSeqRule.Details);
			lstWarehouses.InitView();
			lstWarehouses.LoadView();
			
			// Runs after the list is loaded so the lookup already excludes the warehouses of the
			// loaded rule.
			SetWarehouseConstraint();
			
			// Setting the header text boxes above fires their TextChanged handlers, so the flag is
			// reset only after they are filled; otherwise every load would look like a user edit.
			_blnRuleChanged = false;
			// COPY and REUSE match no case, so they keep whatever caption the form already has.
			switch (_enmOpenMode)
			{
				case DialogOpenMode.FORM_OPENMODE_NEW:
					this.Text = DG.Resources.Strings.StringGet(ME_NAME, "NewWarehouseSequencingRule");
					break;
				case DialogOpenMode.FORM_OPENMODE_EDIT:
					this.Text = DG.Resources.Strings.StringGet(ME_NAME, "EditWarehouseSequencingRule");
					break;
				case DialogOpenMode.FORM_OPENMODE_VIEW:
					this.Text = DG.Resources.Strings.StringGet(ME_NAME, "ViewWarehouseSequencingRule");
					//GUI
					DG.Utils.UI.Forms.DisableControlsOnForm(this);
					break;
			}
			
			// Focus starts on the rule code box in every mode.
			InitialControl = txtWarehouseSequencingRule;
			
			//Host form will access this from OnEAEvent which will be called
			//'after' FormLoad has been called, hence need to call this in final setup
			Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
		}
		
		/// <summary>
		/// Always reports success; an exception from Save propagates out of ScreenValidateAndSave,
		/// and the button handler displays it.
		/// </summary>
		protected override bool ObjectSave()
		{
			_oWarehouseSeqRule.Save();
			return true;
		}
		
		/// <summary>
		/// With OK, _iID keeps the saved rule's ID; with Apply, ScreenValidateAndSave clears _iID
		/// again right after this.
		/// </summary>
		protected override void ObjectPostSave()
		{
			_iIDLastAdded = _oWarehouseSeqRule.ID;
			_iID = _iIDLastAdded;
		}
		
		/// <summary>
		/// Deletes by _iID, the ID the form was opened with.
		/// </summary>
		protected override bool EntityDelete()
		{
			const string STR_SURE = "AreYouSure";
			const string STR_RECORD = "Record";
			string sQuestion = DG.Resources.Strings.StringGet(ME_NAME, STR_SURE);
			string sRecord = DG.Resources.Strings.StringGet(ME_NAME, STR_RECORD);
			// The prompt names the rule by its description; Delete runs only on an explicit Yes,
			// and returning false leaves the record in place.
			if (DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", new object[] {sRecord,
	_oWarehouseSeqRule.Description}), sQuestion, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_oWarehouseSeqRule.Delete(_iID);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Errors are shown and the dialog stays open; on success Apply has already reset the form
		/// to a new blank rule.
		/// </summary>
		void cmdApply_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				ScreenValidateAndSave(true);
			}
			catch (System.Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}
		
		void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				// Cancel clears the last-added ID so the caller does not pick up a rule saved
				// earlier in this session with Apply.
				_iIDLastAdded = DG.DB.Utils.Basic.IDNull;
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (System.Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}
		
		/// <summary>
		/// The dialog closes with OK only when validation and save succeed; a false result leaves
		/// it open on the message already shown.
		/// </summary>
		void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				if (ScreenValidateAndSave(false))
				{
					FormManager.FormHide(this, DialogResult.OK);
				}
			}
			catch (System.Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}
		
		/// <summary>
		/// Returns false without touching the rule object if a required field is empty or the code
		/// is a duplicate; the object is updated only after every check passes.
		/// </summary>
		protected override bool ScreenToObject()
		{
			CFieldRequired oField = new CFieldRequired();
			oField.AddControl(txtWarehouseSequencingRule, lblWarehouseSequencingRule);
			oField.AddControl(this.txtDesc, lblDesc);
			
			if (oField.CheckRequiredControls() == false) {return false;}
			
			if (_blnRuleChanged || _enmOpenMode == DialogOpenMode.FORM_OPENMODE_COPY)
			{
				// The duplicate check runs when the code or description text changed since the
				// last load or successful check, and always for a copy; excluding _iID lets an
				// edited rule keep its own code, while a new rule or a copy compares every row.
				if (DG.DB.Connection.GetSingleDBValueNZInt("WarehouseSequencingRuleID", "ICWarehouseSequencingRules", string.Concat(new string[] {"WarehouseSequencingRule=",
	DG.DB.Utils.Basic.SQLQuotedString(txtWarehouseSequencingRule.Text),
	" AND WarehouseSequencingRuleID <> ",
	(_enmOpenMode == DialogOpenMode.FORM_OPENMODE_COPY ? DG.DB.Utils.Basic.IDNull : _iID).ToString()})) != DG.DB.Utils.Basic.IDNull)
				{
					
					DGMessagebox.Show(DG.Resources.Strings.MessageStringGet(ME_NAME, "ThisRuleIsAlreadyInUse"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtDesc.Focus();
					return false;
				}
				// Cleared only after a passing check, so a failed check is repeated on the next OK
				// or Apply even if nothing else is typed.
				_blnRuleChanged = false;
			}
			
			_oWarehouseSeqRule.WarehouseSequencingRule = txtWarehouseSequencingRule.Text;
			_oWarehouseSeqRule.Description = txtDesc.Text;
			_oWarehouseSeqRule.Active = chkActive.Checked;
			return true;
		}
		
		/// <summary>
		/// ScreenToObject, ObjectSave and ObjectPostSave run in that order, and the first false
		/// stops the sequence. The finally block restores the cursor on every path, including
		/// exceptions, which pass up to the click handler.
		/// </summary>
		protected virtual bool ScreenValidateAndSave(bool bApplyClicked)
		{
			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				if (ScreenToObject() == false) {return false;}
				if (ObjectSave() == false) {return false;}
				// Set before post-save so the last-added ID is known even if ObjectPostSave
				// throws; its errors are shown but do not fail the save.
				_iIDLastAdded = _iID;
				//Handle Post Save (non critical)
				try
				{
					ObjectPostSave();
				}
				catch (System.Exception ex)
				{
					ErrMod.DisplayError(ex);
				}
				
				// Apply saves and then resets to a blank new rule in the same dialog, so several
				// rules can be entered without closing it; OK leaves _iID pointing at the saved
				// rule.
				if (bApplyClicked)
				{
					//Reset form
					_iID = DG.DB.Utils.Basic.IDNull;
					// With _iID at IDNull, ObjectLoad creates an empty rule, and ObjectToScreen
					// rebinds the list, resets the lookup constraint and clears _blnRuleChanged.
					ObjectLoad();
					ObjectToScreen();
				}
				
				return true;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
		}
		
		/// <summary>
		/// Both the code and the description text boxes are wired to this handler, so either edit
		/// arms the duplicate check in ScreenToObject.
		/// </summary>
		void txtDesc_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			try
			{
				_blnRuleChanged = true;
			}
			catch (System.Exception e)
			{
				ErrMod.DisplayError(e);
			}
		}
		
		/// <summary>
		/// Drops the parent reference and clears the interface object so neither is held after the
		/// form is disposed.
		/// </summary>
		void FormTerminate()
		{
			_frmParent = null;
			
			//COM API
			if (_oFormEx != (DG.EA.UI.clsFormEXInterface) null)
			{
				_oFormEx.Clear();
				_oFormEx = (DG.EA.UI.clsFormEXInterface) null;
			}
		}
		
		/// <summary>
		/// Restore and save both use the key FORM_KEY + "Warehouses List", so the column layout
		/// saved by one form instance is the one restored by the next.
		/// </summary>
		void GUIStateRestore()
		{
			MachineSettings.RestoreListState(string.Concat(FORM_KEY, "Warehouses List"), lstWarehouses);
		}
		
		void GUIStateSave()
		{
			MachineSettings.SaveListState(string.Concat(FORM_KEY, "Warehouses List"), this.lstWarehouses);
		}
		/// <summary>
		/// LocalizeCommit sits in finally, so the localisation started by LocalizeInit is always
		/// completed even if one string lookup throws.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		void Localize()
		{
			try
			{
				DG.Resources.Global.LocalizeInit(ME_NAME, this);
				// Strings
				this.chkActive.Text = Strings.ControlStringGet(ME_NAME, "Active", this.chkActive);
				this.Text = Strings.ControlStringGet(ME_NAME, "NewBudget", this);
				this.cmdApply.Text = Strings.ControlStringGet(ME_NAME, "Apply", this.cmdApply);
				this.cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", this.cmdCancel, DG.Resources.Ops.OPS_ADDELLIPSIS);
				this.lblWarehouseSequencingRule.Text = Strings.ControlStringGet(ME_NAME, "SequencingRule", this.lblWarehouseSequencingRule, DG.Resources.Ops.OPS_ADDCOLON);
				this.lblDesc.Text = Strings.ControlStringGet(ME_NAME, "Description", this.lblDesc, DG.Resources.Ops.OPS_ADDCOLON);
				this.lblWarehouse.Text = Strings.ControlStringGet(ME_NAME, "Warehouse", this.lblWarehouse, DG.Resources.Ops.OPS_ADDCOLON);
				this.lblWarehouseSequence.Text = Strings.ControlStringGet(ME_NAME, "WarehouseSequence", this.lblWarehouseSequence, DG.Resources.Ops.OPS_ADDCOLON);
				this.cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", this.cmdOK, DG.Resources.Ops.OPS_ADDELLIPSIS);
				this.cmdQuickAdd.Text = Strings.ControlStringGet(ME_NAME, "QuickAdd", this.cmdQuickAdd, DG.Resources.Ops.OPS_ADDELLIPSIS);
				this.cmdRemove.Text = Strings.ControlStringGet(ME_NAME, "Remove", this.cmdRemove, DG.Resources.Ops.OPS_ADDELLIPSIS);
			}
			finally
			{
				DG.Resources.Global.LocalizeCommit(this);
			}
		}
		
		/// <summary>
		/// Returns INDEX_INVALID for every message except Remove, which returns 0.
		/// </summary>
		public int OnCustomBoundListCallback(object sender, CustomBoundList<CoICWarehouseSequencingRuleDetail>.ListCallbackEventArgs args)
		{
			CustomBoundList<CoICWarehouseSequencingRuleDetail> lb = (CustomBoundList<CoICWarehouseSequencingRuleDetail>)sender;
			int nReturn = DG.Utils.Consts.INDEX_INVALID;
			string sKey = string.Empty;
			CoICWarehouseSequencingRuleDetail oCurrent = null;
			switch (args.Message)
			{
				case CoLVCollectionEnums.COLVC_MSG.Init: //Init Columns
					lstWarehouses.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "SortOrder", DG.Resources.Ops.OPS_ADDELLIPSIS), 60);
					lstWarehouses.ColumnAdd(DG.Resources.Strings.StringGet(ME_NAME, "Warehouse", DG.Resources.Ops.OPS_ADDELLIPSIS), 300);
					lb = null;
					break;
				case CoLVCollectionEnums.COLVC_MSG.LVAddUpdate: //LoadView - Add / Update
				case CoLVCollectionEnums.COLVC_MSG.LVAdd: //LoadView - Add
					// LVAdd appends a new row, while LVAddUpdate rewrites the existing row with
					// the same key; both then fill the same two columns in the order they were
					// added under Init.
					oCurrent = args.CurrentObject;
					sKey = args.CurrentKey;
					if (args.Message == CoLVCollectionEnums.COLVC_MSG.LVAdd)
					{
						lb.RowAdd(sKey);
					}
					else
					{
						lb.SetRowForUpdate(args.CurrentKey);
					}
					
					// The sort-order column is the row's key turned into an ID plus one, so a
					// zero-based key of 0 shows as 1, 1 as 2 and so on.
					lb.FieldAdd(DG.Utils.Conversion.General.KeyToID(sKey) + 1);
					lb.FieldAdd(oCurrent.Warehouse);
					
					lb.RowCommit();
					oCurrent = null;
					break;
				case CoLVCollectionEnums.COLVC_MSG.IndexByID:
					// Any list operation that sends IndexByID or GetID ends in
					// NotImplementedException, which the calling button handler displays.
					throw new System.NotImplementedException("IndexByID not implemented");
				case CoLVCollectionEnums.COLVC_MSG.GetID:
					throw new System.NotImplementedException("GetID not implemented");
				case CoLVCollectionEnums.COLVC_MSG.Add:
					// Add an item to the collection
					nReturn = DG.Utils.Consts.INDEX_INVALID;
					// The detail is appended to the end of the bound collection, so its position
					// in the sequence is the order in which it was added.
					lb.Col.Add(args.CurrentObject);
					break;
				// The collection entry and the list row are removed by their own indexes, ColIndex
				// and LVIndex, which the list supplies for the selected row.
				case CoLVCollectionEnums.COLVC_MSG.Remove:
					// Remove an item from the collection
					lb.Col.Remove(lb.ColIndex);
					nReturn = 0;
					lb.Rows.RemoveAt(lb.LVIndex);
					break;
				default: 
					break;
			}
			return nReturn;
		}
		void cmdRemove_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// RemoveSelected changes the collection; LoadView then redraws the rows so the
				// sort-order numbers of the remaining warehouses close up.
				lstWarehouses.RemoveSelected();
				lstWarehouses.LoadView();
				SetWarehouseConstraint();
			}
			catch (System.Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}
		
		/// <summary>
		/// Nothing is added unless a warehouse is picked; CheckRequiredControls reports the empty
		/// lookup against its label.
		/// </summary>
		void cmdQuickAdd_Click(System.Object sender, System.EventArgs e)
		{
			CoICWarehouseSequencingRuleDetail oLine;
			
			try
			{
				CFieldRequired oField = new CFieldRequired();
				oField.AddControl(lkupWarehouse, this.lblWarehouse);
				if (oField.CheckRequiredControls() == false) {return;}
				
				oLine = new CoICWarehouseSequencingRuleDetail();
				oLine.WarehouseID = lkupWarehouse.ID;
				// The list column shows code and description joined by " - ", for example a
				// warehouse with code W1 and description Main shows as "W1 - Main".
				oLine.Warehouse = lkupWarehouse.CodeField + " - " + lkupWarehouse.DescriptionField;
				
				// The list's Add goes through the callback's Add message, which appends to the
				// bound collection; the new warehouse therefore lands at the end of the sequence.
				lstWarehouses.Add(oLine);
				
				// Clearing the lookup before SetWarehouseConstraint means the next pick starts
				// empty and the just-added warehouse is no longer offered.
				lkupWarehouse.ID = DG.DB.Utils.Basic.IDNull;
				
				lkupWarehouse.Focus();
				
				oLine = null;
				SetWarehouseConstraint();
			}
			catch (System.Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}
		
		/// <summary>
		/// Keeps the warehouse lookup limited to active warehouses not already in the details, so
		/// one warehouse cannot appear twice in a rule; must be called again after every add,
		/// remove or reload of the list.
		/// </summary>
		void SetWarehouseConstraint()
		{
			// The ID list comes from the current details; for IDs 3 and 7 the constraint becomes
			// "w.Active = 1 AND w.WarehouseID NOT IN (3,7)".
			var sOtherWarehouseIDs = _oWarehouseSeqRule.GetCommaDelimitedListOfAllTheWarehouseIDsInTheDetails();
			// An empty list would yield "NOT IN ()", which is not valid SQL, so the exclusion is
			// added only when there is at least one ID.
			if (sOtherWarehouseIDs.Length > 0)
			{
				Ex.LookupsHelper.SetAdditionalConstraintEx(this.lkupWarehouse, "w.Active = 1 AND w.WarehouseID NOT IN (" + sOtherWarehouseIDs + ")");
			}
			else
			{
				Ex.LookupsHelper.SetAdditionalConstraintEx(this.lkupWarehouse, "w.Active = 1");
			}
		}
		
		/// <summary>
		/// Creates a new instance when none exists or the previous one is disposed; the flag tells
		/// the constructor to register that instance as the default.
		/// </summary>
		[Obsolete("Avoid using default instances in new code.  Instead, request instances from the DG.Utils.UI.FormManager.")]
		private static frmICWarehouseSequencingRuleEdit VBDefInstance
		{
			
			get {
				if (_vb6FormDefInstance == null || _vb6FormDefInstance.IsDisposed)
				{
					_InitializingDefInstance = true;
					_vb6FormDefInstance = new frmICWarehouseSequencingRuleEdit();
					_InitializingDefInstance = false;
				}
				return _vb6FormDefInstance;
			}
			set {
				_vb6FormDefInstance = value;
			}
		}
		
		public System.Windows.Forms.Label[] lblReq = new System.Windows.Forms.Label[2];
		/// <summary>
		/// InitializeComponent must run before Localize, because Localize writes captions into the
		/// controls it creates.
		/// </summary>
		public frmICWarehouseSequencingRuleEdit() : 
			base()
		{
			// Only the first instance can become the default instance: either the one created by
			// VBDefInstance, or one whose type is the entry point's declaring type.
			if (_vb6FormDefInstance == null)
			{
				if (_InitializingDefInstance)
				{
					_vb6FormDefInstance = this;
				}
				else
				{
					try
					{
						// Any exception here, such as there being no entry assembly, is swallowed,
						// and the instance is then not made the default.
						if (System.Reflection.Assembly.GetEntryAssembly().EntryPoint.DeclaringType == this.GetType())
						{
							_vb6FormDefInstance = this;
						}
					}
					catch
					{
					}
				}
			}
			InitializeComponent();
			Localize();
		}
		/// <summary>
		/// Disposing is true only for an explicit Dispose; only then are FormTerminate and the
		/// component container cleaned up before the base class runs.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				// The flag makes FormTerminate run at most once even if Dispose is called more
				// than once.
				if (!bTerminateCalled_Dispose)
				{
					FormTerminate();
					bTerminateCalled_Dispose = true;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private DG.Controls.DGLabel lblDesc;
		private TableLayoutPanel tableLayoutPanel3;
		private DG.Controls.DGButton cmdCancel;
		private DG.Controls.DGButton cmdOK;
		private DGButton cmdApply;
		private DG.Controls.DGTextbox txtDesc;
		public DG.Controls.DGCheckBox chkActive;
		private DG.Controls.CustomLists.CustomBoundListSurface lstWarehousesListSurface;
		private TableLayoutPanel tableLayoutPanel2;
		private DGLabel lblWarehouse;
		private DGLookup lkupWarehouse;
		private DGButton cmdQuickAdd;
		private DGButton cmdRemove;
		private DGLabel lblWarehouseSequence;
		private DGLabel lblWarehouseSequencingRule;
		private DGTextbox txtWarehouseSequencingRule;
		/// <summary>
		/// Builds the layout: the code and description boxes, the warehouse list, the lookup row
		/// with Quick Add and Remove, and the button row. The code box takes up to 32 characters
		/// and the description up to 100. Enter triggers OK and Escape triggers Cancel.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.chkActive = new DG.Controls.DGCheckBox();
			this.cmdApply = new DG.Controls.DGButton();
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.lstWarehousesListSurface = new DG.Controls.CustomLists.CustomBoundListSurface();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.lblWarehouse = new DG.Controls.DGLabel();
			this.lkupWarehouse = new DG.Controls.DGLookup();
			this.cmdQuickAdd = new DG.Controls.DGButton();
			this.cmdRemove = new DG.Controls.DGButton();
			this.lblWarehouseSequence = new DG.Controls.DGLabel();
			this.lblDesc = new DG.Controls.DGLabel();
			this.lblWarehouseSequencingRule = new DG.Controls.DGLabel();
			this.txtDesc = new DG.Controls.DGTextbox();
			this.txtWarehouseSequencingRule = new DG.Controls.DGTextbox();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.lkupWarehouse)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.lstWarehousesListSurface, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.lblWarehouseSequence, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblDesc, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.lblWarehouseSequencingRule, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.txtDesc, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.txtWarehouseSequencingRule, 1, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(514, 327);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 5;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 2);
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.chkActive, 1, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdApply, 4, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdCancel, 3, 0);
			this.tableLayoutPanel3.Controls.Add(this.cmdOK, 2, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 303);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(514, 24);
			this.tableLayoutPanel3.TabIndex = 7;
			// 
			// chkActive
			// 
			this.chkActive.AutoSize = true;
			this.chkActive.BackColor = System.Drawing.SystemColors.Control;
			this.chkActive.Checked = true;
			this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActive.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActive.Location = new System.Drawing.Point(3, 3);
			this.chkActive.Name = "chkActive";
			this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkActive.Size = new System.Drawing.Size(70, 18);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "[&Active]";
			this.chkActive.UseVisualStyleBackColor = false;
			// 
			// cmdApply
			// 
			this.cmdApply.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdApply.AutoSize = true;
			this.cmdApply.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdApply.BackColor = System.Drawing.SystemColors.Control;
			this.cmdApply.CausesValidation = false;
			this.cmdApply.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdApply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdApply.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdApply.Location = new System.Drawing.Point(444, 0);
			this.cmdApply.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdApply.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdApply.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdApply.Size = new System.Drawing.Size(70, 24);
			this.cmdApply.TabIndex = 3;
			this.cmdApply.Text = "[Apply]";
			this.cmdApply.UseVisualStyleBackColor = false;
			this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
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
			this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(368, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(292, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// lstWarehousesListSurface
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.lstWarehousesListSurface, 2);
			this.lstWarehousesListSurface.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstWarehousesListSurface.Location = new System.Drawing.Point(3, 79);
			this.lstWarehousesListSurface.MultiSelect = false;
			this.lstWarehousesListSurface.Name = "lstWarehousesListSurface";
			this.lstWarehousesListSurface.Size = new System.Drawing.Size(508, 163);
			this.lstWarehousesListSurface.SortKey = -1;
			this.lstWarehousesListSurface.TabIndex = 5;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.lblWarehouse, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lkupWarehouse, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.cmdQuickAdd, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.cmdRemove, 2, 1);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 245);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 2;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(418, 40);
			this.tableLayoutPanel2.TabIndex = 6;
			// 
			// lblWarehouse
			// 
			this.lblWarehouse.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblWarehouse.AutoSize = true;
			this.lblWarehouse.Location = new System.Drawing.Point(0, 2);
			this.lblWarehouse.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblWarehouse.Name = "lblWarehouse";
			this.lblWarehouse.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblWarehouse.Required = true;
			this.lblWarehouse.ReserveSpace = true;
			this.lblWarehouse.Size = new System.Drawing.Size(86, 17);
			this.lblWarehouse.TabIndex = 0;
			this.lblWarehouse.Text = "[Warehouse:]";
			this.lblWarehouse.WordWrapWidth = 0;
			// 
			// lkupWarehouse
			// 
			this.lkupWarehouse.Location = new System.Drawing.Point(0, 19);
			this.lkupWarehouse.Margin = new System.Windows.Forms.Padding(0);
			this.lkupWarehouse.Name = "lkupWarehouse";
			this.lkupWarehouse.Padding = new System.Windows.Forms.Padding(2);
			this.lkupWarehouse.Size = new System.Drawing.Size(262, 20);
			this.lkupWarehouse.TabIndex = 1;
			// 
			// cmdQuickAdd
			// 
			this.cmdQuickAdd.AutoSize = true;
			this.cmdQuickAdd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdQuickAdd.BackColor = System.Drawing.SystemColors.Control;
			this.cmdQuickAdd.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdQuickAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdQuickAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdQuickAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdQuickAdd.Location = new System.Drawing.Point(268, 19);
			this.cmdQuickAdd.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdQuickAdd.MaximumSize = new System.Drawing.Size(0, 21);
			this.cmdQuickAdd.MinimumSize = new System.Drawing.Size(70, 21);
			this.cmdQuickAdd.Name = "cmdQuickAdd";
			this.cmdQuickAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdQuickAdd.Size = new System.Drawing.Size(74, 21);
			this.cmdQuickAdd.TabIndex = 2;
			this.cmdQuickAdd.Text = "[QuickAdd]";
			this.cmdQuickAdd.UseVisualStyleBackColor = false;
			this.cmdQuickAdd.Click += new System.EventHandler(this.cmdQuickAdd_Click);
			// 
			// cmdRemove
			// 
			this.cmdRemove.AutoSize = true;
			this.cmdRemove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdRemove.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRemove.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.cmdRemove.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRemove.Location = new System.Drawing.Point(348, 19);
			this.cmdRemove.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdRemove.MaximumSize = new System.Drawing.Size(0, 21);
			this.cmdRemove.MinimumSize = new System.Drawing.Size(70, 21);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdRemove.Size = new System.Drawing.Size(70, 21);
			this.cmdRemove.TabIndex = 3;
			this.cmdRemove.Text = "[Remove]";
			this.cmdRemove.UseVisualStyleBackColor = false;
			this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
			// 
			// lblWarehouseSequence
			// 
			this.lblWarehouseSequence.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblWarehouseSequence.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.lblWarehouseSequence, 2);
			this.lblWarehouseSequence.Location = new System.Drawing.Point(0, 59);
			this.lblWarehouseSequence.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblWarehouseSequence.Name = "lblWarehouseSequence";
			this.lblWarehouseSequence.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblWarehouseSequence.Required = false;
			this.lblWarehouseSequence.ReserveSpace = true;
			this.lblWarehouseSequence.Size = new System.Drawing.Size(135, 17);
			this.lblWarehouseSequence.TabIndex = 4;
			this.lblWarehouseSequence.Text = "[Warehouse sequence:]";
			this.lblWarehouseSequence.WordWrapWidth = 0;
			// 
			// lblDesc
			// 
			this.lblDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDesc.AutoSize = true;
			this.lblDesc.Location = new System.Drawing.Point(0, 27);
			this.lblDesc.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDesc.Name = "lblDesc";
			this.lblDesc.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDesc.Required = true;
			this.lblDesc.ReserveSpace = true;
			this.lblDesc.Size = new System.Drawing.Size(84, 17);
			this.lblDesc.TabIndex = 2;
			this.lblDesc.Text = "[&Description:]";
			this.lblDesc.WordWrapWidth = 0;
			// 
			// lblWarehouseSequencingRule
			// 
			this.lblWarehouseSequencingRule.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblWarehouseSequencingRule.AutoSize = true;
			this.lblWarehouseSequencingRule.Location = new System.Drawing.Point(0, 4);
			this.lblWarehouseSequencingRule.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblWarehouseSequencingRule.Name = "lblWarehouseSequencingRule";
			this.lblWarehouseSequencingRule.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblWarehouseSequencingRule.Required = true;
			this.lblWarehouseSequencingRule.ReserveSpace = true;
			this.lblWarehouseSequencingRule.Size = new System.Drawing.Size(107, 17);
			this.lblWarehouseSequencingRule.TabIndex = 0;
			this.lblWarehouseSequencingRule.Text = "[Sequencing rule:]";
			this.lblWarehouseSequencingRule.WordWrapWidth = 0;
			// 
			// txtDesc
			// 
			this.txtDesc.AcceptsReturn = true;
			this.txtDesc.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDesc.BackColor = System.Drawing.SystemColors.Window;
			this.txtDesc.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtDesc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.txtDesc.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtDesc.Location = new System.Drawing.Point(107, 23);
			this.txtDesc.Margin = new System.Windows.Forms.Padding(0);
			this.txtDesc.MaxLength = 100;
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtDesc.Size = new System.Drawing.Size(407, 21);
			this.txtDesc.TabIndex = 3;
			this.txtDesc.TextChanged += new System.EventHandler(this.txtDesc_TextChanged);
			// 
			// txtWarehouseSequencingRule
			// 
			this.txtWarehouseSequencingRule.AcceptsReturn = true;
			this.txtWarehouseSequencingRule.BackColor = System.Drawing.SystemColors.Window;
			this.txtWarehouseSequencingRule.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtWarehouseSequencingRule.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.txtWarehouseSequencingRule.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtWarehouseSequencingRule.Location = new System.Drawing.Point(107, 0);
			this.txtWarehouseSequencingRule.Margin = new System.Windows.Forms.Padding(0);
			this.txtWarehouseSequencingRule.MaxLength = 32;
			this.txtWarehouseSequencingRule.Name = "txtWarehouseSequencingRule";
			this.txtWarehouseSequencingRule.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtWarehouseSequencingRule.Size = new System.Drawing.Size(284, 21);
			this.txtWarehouseSequencingRule.TabIndex = 1;
			this.txtWarehouseSequencingRule.TextChanged += new System.EventHandler(this.txtDesc_TextChanged);
			// 
			// frmICWarehouseSequencingRuleEdit
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(534, 381);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(11, 28);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmICWarehouseSequencingRuleEdit";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[Add Warehouse Sequencing Rule]";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize) (this.lkupWarehouse)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
