using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using DG.Utils;
using static DG.DB.Utils.Core;
using DG.Utils.UI;
using static DG.Utils.Consts;

using db = DG.DB;
using utl = DG.Utils;

using DG.DB;
using DG.Lookup;
using DG.Controls;

using System.Windows.Forms;
using DG.Utils.Collections;
using DG.Resources;
using DG.Accounting;

namespace DG.EA.UI {
	//=========================================================================
    [ProgId("CoLookupsHelper_NET.CoLookupsHelper")]
    public class CoLookupsHelper {

		//=========================================================

		private const string ME_NAME = "CoLookupsHelper";

		// With 2005 type binding of lambda functions to events no longer works, have to go back
		// to using a list of all "helpers" and make strong types from the derived lookup helper classes
		private  List<CoLookupHelper> _m_col = null;
		/// <summary>
		/// Created on first read, so Count, the indexers and the loops never see a null list, even
		/// after ClearControls or Dispose.
		/// </summary>
		private  List<CoLookupHelper> _col {
			get {
				if (_m_col == null) {
					_m_col = new List<CoLookupHelper>();
				}
				return _m_col;
			} 
			set {
				_m_col = value;
			}
		}
		private List<CoCalcHelper> _m_colCalc = null;
		private List<CoCalcHelper> _colCalc {
			get {
				if (_m_colCalc == null) {
					_m_colCalc = new List<CoCalcHelper>();
				}
				return _m_colCalc;
			} 
			set {
				_m_colCalc = value;
			}
		}

		private bool _bDoPostAlreadyCalled = false;

		// The form on which this is placed
		private DG.Utils.UI.DGFormBase _MyForm;
		private clsFormEXInterface _oFormExParent;

		public const string NoFilterMenuKey = "NoFilter";
		internal string NoFilterMenuDisplay {
			get {
				return _sNoFilterMenuDisplay;
			}
		}
		private string _sNoFilterMenuDisplay = "";

		//=========================================================

		/// <summary> Create a new instance of CoLookupsHelper </summary>
		public CoLookupsHelper() {
			// The display text for the no-filter menu entry is read once, keyed by this class name
			// and NoFilterMenuKey.
			_sNoFilterMenuDisplay = Strings.StringGet(CoLookupsHelper.ME_NAME, CoLookupsHelper.NoFilterMenuKey);
		}

		//-----------------------------
		/// <summary> Destructor </summary>
		~CoLookupsHelper() {
			try {
				// The finalizer runs Dispose, which calls SaveFilterSettings, so filter state is
				// saved when this object is collected without an earlier Dispose.
				this.Dispose();
			} catch (Exception ex) {
				ErrMod.DisplayError(ex);
			}
		}
		//------------------
		//' Initializes the reference to the form on which this is placed
		public void Init(Object MyForm) {
			// The form passed in must be a DGFormBase and also implement IFormEx, or the cast
			// throws before any state is reset.
			_MyForm = (DG.Utils.UI.DGFormBase)MyForm;
			_oFormExParent = ((IFormEx)MyForm).Ex;

			// Resets every helper already added and clears the post-load guard, so a second Init
			// acts like a fresh load.
			this.ResetState();
		}
		//-------------------
		/// <summary> Specify a lookup control for use in this helper </summary>
		/// <param name="lkupControl"></param>
		/// <param name="strLookupCtrlType">"Lookup" or "Box"; not actually used at this point.</param> 
		/// <param name="bShowMenuButtons"></param>
		/// <param name="iLookupType"></param>
		/// <param name="objAcctProtection">Optional, used if the lookup is to a lookup table with GL account protection fields in it</param>
		/// <param name="strAcctProtectionTableName"></param>
		/// <param name="strAcctProtectionColumnName"></param>
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName, string strAcctProtectionColumnName, string strAcctProtection) {
			// Each call adds a new helper even when the same control is already registered; a
			// lookup by name then finds the first one.
			CoLookupHelper oLUHelper = new CoLookupHelper();
			oLUHelper.Init(_MyForm, lkupControl,  strLookupCtrlType, bShowMenuButtons, iLookupType, objAcctProtection, strAcctProtectionTableName, strAcctProtectionColumnName, strAcctProtection);
			_col.Add(oLUHelper);
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName, string strAcctProtectionColumnName) {
			this.AddLookupControl(lkupControl, strLookupCtrlType,  bShowMenuButtons, iLookupType, objAcctProtection, strAcctProtectionTableName, strAcctProtectionColumnName, "");
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName) {
			this.AddLookupControl(lkupControl, strLookupCtrlType,  bShowMenuButtons, iLookupType, objAcctProtection, strAcctProtectionTableName, "", "");
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection) {
			this.AddLookupControl(lkupControl, strLookupCtrlType,  bShowMenuButtons, iLookupType, objAcctProtection, "", "", "");
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType) {
			this.AddLookupControl(lkupControl, strLookupCtrlType,  bShowMenuButtons, iLookupType, null, "", "", "");
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType) {
			this.AddLookupControl(lkupControl, strLookupCtrlType, false);
		}
		public void AddLookupControl(DG.Controls.DGLookup lkupControl, string strLookupCtrlType, bool bShowMenuButtons) {
			// Lookup type defaults to 0 and account protection to none when the shorter overloads
			// are used.
			this.AddLookupControl(lkupControl, strLookupCtrlType,  bShowMenuButtons, 0, null, "", "", "");
		}
		//-------------
		/// <summary> Specify a calculator control for use in this helper </summary>
		/// <param name="calcControl"></param>
		public void AddCalc(DG.Controls.DGCalc calcControl) {
			CoCalcHelper oCalcHelper = new CoCalcHelper();
			oCalcHelper.Init(_MyForm, calcControl);
			_colCalc.Add(oCalcHelper);
		}

		//----------------
		public void ClearControls() {
			// Disposes the helpers from the backing lists; ResetState then reads the lists again
			// through the lazy getters.
			DG.Utils.Collections.Generic<CoLookupHelper>.DisposeAll(_m_col);
			DG.Utils.Collections.Generic<CoCalcHelper>.DisposeAll(_m_colCalc);
			this.ResetState();
		}

		//-------------
		/// <summary> Called after we have tossed a different form into the edit option of the dialog, </summary>
		public void ResetState() {
			// Filter settings are saved before the post-load guard is cleared, so the values from
			// the previous form are kept for the next read.
			SaveFilterSettings();
			_bDoPostAlreadyCalled = false;
			for (int i = 0; i < _col.Count; i++) {
				_col[i].ResetState();
			}
		}

		//-------------------
		/// <summary> Number of lookup controls being managed </summary>
		public int Count {
			get { 
				return _col.Count; 
			}
		}
		//------------------
		//' (Default Property) Return a specific lookup control helper
		public CoLookupHelper this[int i] {
			get {
				return (CoLookupHelper)(_col[i]);
			}
		}
		//-------------
		//' (Default Property) Return a specific lookup control helper, based on string key (to global ID value, ie hidden textbox on form)
		public CoLookupHelper this[string sKey] {
			get {
				CoLookupHelper oHelper = null;
				foreach (CoLookupHelper thisItem in _col) {
					// Matching ignores case. If no name matches, null is returned.
					if (thisItem.LookupName.ToUpper() == sKey.ToUpper()) {
						oHelper = thisItem;
						break;
					}
				}
				return oHelper;
			}
		}

		//------------
		/// <summary> Defines a hard link from this lookup control to another lookup Control using a control on this form. </summary>
		/// <param name="lkupControl">The source lookup control</param>
		/// <param name="SourceControlName">Unused at this time.</param>
		/// <param name="DestControlName"></param>
		/// <param name="vValue">The actual value to be sent to the target lookup control</param>
		/// <remarks>This subroutine is commonly used to help refine Lookups. Please ad to the comment when adding a new TargetLookupControl.</remarks>
		public void AddLookupParamNew_DefaultValue(object lkupControl, string SourceControlName, string DestControlName, object vValue) {
			AddLookupParamNew(lkupControl, SourceControlName, DestControlName, (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.DefaultValue, vValue);
		}
		public void AddLookupParamNew_DefaultValue(object lkupControl, string SourceControlName, string DestControlName) {
			AddLookupParamNew_DefaultValue(lkupControl, SourceControlName, DestControlName, null);
		}
		public void AddLookupParamNew_DefaultValueAndLock(object lkupControl, string SourceControlName, string DestControlName, object vValue) {
			AddLookupParamNew(lkupControl, SourceControlName, DestControlName, (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.DefaultValueAndLock, vValue);
		}
		public void AddLookupParamNew_DefaultValueAndLock(object lkupControl, string SourceControlName, string DestControlName) {
			AddLookupParamNew_DefaultValueAndLock(lkupControl, SourceControlName, DestControlName, null);
		}
		private void AddLookupParamNew(object lkupControl, string SourceControlName, string DestControlName,
			int iParamType, object vValue, int lDestFormID) {
			// The lookup must be registered first; for an unregistered name the indexer returns
			// null and this line throws.
			this[((DG.Controls.DGLookup)lkupControl).Name].InitParamsNew.Add(DestControlName, (int)CoLookupHelper.clsInitParam.cenumControlTypes.Lookup, iParamType, vValue, SourceControlName, lDestFormID);
		}
		private void AddLookupParamNew(object lkupControl, string SourceControlName, string DestControlName, 
			int iParamType, object vValue) {
			// With no destination form given, the form ID is IDNull.
			AddLookupParamNew(lkupControl, SourceControlName, DestControlName, iParamType, vValue, DG.DB.Utils.Basic.IDNull);
		}
		private void AddLookupParamNew(object lkupControl, string SourceControlName, string DestControlName, 
			int iParamType) {
			AddLookupParamNew(lkupControl,  SourceControlName, DestControlName, iParamType, null, DG.DB.Utils.Basic.IDNull);
		}
		//-----------
		/// <summary> Defines a hard link between this lookup control and a textbox on a separate form.
		/// The target form has to be open in the form ex system to be able to read the values off of it correctly. </summary>
		/// <param name="lkupControl">The source lookup control</param>
		/// <param name="SourceControlName">Assumed to be a dgLookup</param>
		/// <param name="DestControlName"></param>
		/// <param name="iParamType"></param>
		/// <param name="sValue">The actual value to be sent to the target textbox</param>
		public void AddLookupParamNewForDestTextBox(object lkupControl, string SourceControlName, string DestControlName, int iParamType, string sValue, int iDestFormID) {
			CoLookupHelper oLUHelper = this[((DG.Controls.DGLookup)lkupControl).Name];
			// The loop changes the value of a matching text-box link but still falls through to
			// Add below, so a second entry is appended as well.
			for (int i = 0; i < oLUHelper.InitParamsNew.Count; i++) {
				if (oLUHelper.InitParamsNew[i].SourceControlName == SourceControlName
						&& oLUHelper.InitParamsNew[i].ControlName == DestControlName
						&& oLUHelper.InitParamsNew[i].ControlType == (int)CoLookupHelper.clsInitParam.cenumControlTypes.TextBox) {
					// We already have one of this type, replace it with this new one
					oLUHelper.InitParamsNew[i].Value = sValue;
					break;
				}
			}
			oLUHelper.InitParamsNew.Add(DestControlName, (int)CoLookupHelper.clsInitParam.cenumControlTypes.TextBox, iParamType, sValue, SourceControlName, iDestFormID);
		}

		//------------
		/// <summary> This should no longer be used unless absolutely needed, as it does not carry to
		/// NEW forms, only to EDIT forms. Defines a hard link from another lookup control to this lookup control.  If 
		/// the SourceControlName is "" the link is from this form's lookup, if it has a value that 
		/// value is used as the level definition from the calling form, always taking the top value. </summary>
		/// <param name="lkupControl"></param>
		/// <param name="DestLookupName"></param>
		/// <param name="lDestFormID"></param>
		public void AddLookupParamEdit_Locked(object lkupControl, string DestLookupName, int lDestFormID) { 
			// Locked links always carry the value 1; ReadInitParams only checks the type for
			// Locked, not the value.
			AddLookupParamEdit(lkupControl, "", DestLookupName, (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.Locked, 1, lDestFormID);
		}
		public void AddLookupParamEdit_Locked(object lkupControl, string DestLookupName) {
			AddLookupParamEdit_Locked(lkupControl, DestLookupName, DG.DB.Utils.Basic.IDNull);
		}
		//----------
		/// <summary> This call is used to both initialize and re-initialize repeated forms. </summary>
		/// <param name="lkupControl"></param>
		/// <param name="nFlag"></param>
		public void AddLookupParamNewEdit_RequireFlag(object lkupControl, int nFlag) {
			// The same flag goes into both the new and the edit lists, with empty control names,
			// so it applies in either open mode.
			AddLookupParamNew(lkupControl, "",  "", (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.RequireFlag, nFlag, DG.DB.Utils.Basic.IDNull);
			this.AddLookupParamEdit(lkupControl, "", "", (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.RequireFlag, nFlag, DG.DB.Utils.Basic.IDNull);
		}
		//--------------
		/// <summary> Defines a hard link from this lookup control to another lookup Control using a control on another form. </summary>
		/// <param name="lkupControl"></param>
		/// <param name="SourceControlName">Assumed to be a lookup control.</param>
		/// <param name="DestControlName"></param>
		/// <param name="iParamType"></param>
		/// <remarks>Call it by something like: AddLookupParamEdit(lkupBill_PatientID, "Lookup_BillID", "frmBillEdit", "Lookup_BillID", LookupBase.InitParamEntry.cenumInitParamTypes.DefaultValue <code>or</code> 
		/// AddLookupParamEdit(lkupVisit_DADoctor, "Lookup_Provider", "frmVisitEdit", "Lookup_PatientDoctor", LookupBase.InitParamEntry.cenumInitParamTypes.DefaultValue</remarks>
		private void AddLookupParamEdit(object lkupControl, string SourceControlName, string DestControlName, 
			int iParamType, object vValue, int lDestFormID) {
			this[((DG.Controls.DGLookup)lkupControl).Name].InitParamsEdit.Add(DestControlName, (int)CoLookupHelper.clsInitParam.cenumControlTypes.Lookup, iParamType, vValue, SourceControlName, lDestFormID);
		}
		private void AddLookupParamEdit(object lkupControl, string SourceControlName, string DestControlName, 
			int iParamType, object vValue) {
			this.AddLookupParamEdit(lkupControl, SourceControlName, DestControlName, iParamType, vValue, DG.DB.Utils.Basic.IDNull);
		}
		private void AddLookupParamEdit(object lkupControl, string SourceControlName, string DestControlName, 
			int iParamType) {
			this.AddLookupParamEdit(lkupControl, SourceControlName,  DestControlName, iParamType, null, DG.DB.Utils.Basic.IDNull);
		}

		//---------------
		/// <summary> Called after a form has been loaded. Expect the LoadInitParams function to already
		///	have been called. </summary>
		public void DoPostFormLoadFinalSetUp() {
			// Runs only once per reset; ResetState or Init must be called before it can run again.
			if (_bDoPostAlreadyCalled)
				return;

			// pass new form adds to all applicable lookups
			for (int i = 0; i < _col.Count; i++) {
				// Every helper gets the open mode before any init values are applied.
				_col[i].SetOpenMode(_oFormExParent.OpenMode);
			}

			// Add reads the params as a new record and CopyAdd as an existing one; Edit and other
			// modes only read filters.
			if (_oFormExParent.OpenMode == DialogOpenMode.eAdd) {
				this.ReadInitParams(true /*bNew */);
			}

			else if (_oFormExParent.OpenMode == DialogOpenMode.eCopyAdd) {
				this.ReadInitParams(false /*bNew */);
			}
			// Filters are read after the init values are set, and this also marks each helper as
			// loaded, so events register only from here on.
			ReadFilterSettings();
			_bDoPostAlreadyCalled = true;
		}

		//--------------
		/// <summary> Read the calling form's Lookup Links to determine what values to
		///	preload on this form. </summary>
		/// <param name="bNew">New or existing record?</param> 
		/// <remarks>This subroutine is commonly used to help refine Lookups. Please ad to the comment when adding a new
		/// TargetLookupControl, The lookup is always read fresh from the database.
		/// Save Filter Settings, then clear ID and fire it which reapplies the current filter and reads from DB.
		/// Loop through all the parameters sent to this form.  The most important ones are highlighted if they are found:
		/// {[======CONSTRAINT PARAMS======]}, {[======TITLE PARAMS======]} and {[======LOCKED PARAMS======]} </remarks>
		private void ReadInitParams(bool bNew) {
			int lngValue = 0;
			CoLookupHelper oLUHelper = null;
			clsFormInitParams oParams = null;
			clsFormInitParam oParam = null;

			oParams = _oFormExParent.InitParams;
			for (int i = 0; i < oParams.Count; i++) {
				oParam = oParams[i];
				foreach (CoLookupHelper thisItem in _col) {
					oLUHelper = thisItem;
					// Name matching here is case sensitive, unlike the string indexer.
					if (oLUHelper.LookupName == oParam.ControlName) {
						if (oParam.ControlType == (int)CoLookupHelper.clsInitParam.cenumControlTypes.Lookup) {
							if (oParam.ParamType == (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.DefaultValue) {
								//===[======TITLE PARAMS======]
								lngValue = 0;
								// Values that don't parse to an int are skipped silently; for
								// example "12" sets ID 12, and "abc" or null leaves the lookup
								// unchanged.
								if (int.TryParse(Convert.ToString(oParam.Value), out lngValue)) {
									// The ID is set and then set again through SetIDFireLookupID,
									// which fires the lookup for that value.
									oLUHelper.LookupControl.ID = lngValue;
									oLUHelper.LookupControl.SetIDFireLookupID(lngValue);
								}
							} else if (oParam.ParamType == (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.Locked) {
								oLUHelper.LookupLockedInternally = true;
							} else if (oParam.ParamType == (int)CoLookupHelper.clsInitParam.cenumInitParamTypes.DefaultValueAndLock) {
								
								//===[======LOCKED PARAMS======]
								lngValue = 0;
								if (int.TryParse(Convert.ToString(oParam.Value), out lngValue)) {
									oLUHelper.LookupControl.ID = lngValue;
									oLUHelper.LookupControl.SetIDFireLookupID(lngValue);
									// The lock is applied only when the value parses; a bad value
									// leaves the lookup both unset and unlocked.
									oLUHelper.LookupLockedInternally = true;
								}
							}
						}
					}
					oLUHelper = null;
				}
				oParam = null;
			}
			oParams = null;
			oParam = null;
			oLUHelper = null;	
		}

		public void SetAdditionalConstraintEx(DG.Controls.DGLookup lkupControl, string strAdditionalConstraint) {
			for (int i = 0; i < Count; i++) {
				// Only the first helper with this exact name gets the constraint.
				if (this[i].LookupName == lkupControl.Name) {
					this[i].AdditionalConstraintEx = strAdditionalConstraint;
					break;
				}
			}
		}

		//--------------------
		private void SaveFilterSettings() {
			for (int i = 0; i < Count; i++) {
				this[i].SaveFilterSettings();
			}
		}
		//----------------
		private void ReadFilterSettings() {
			for (int i = 0; i < Count; i++) {
				//Now that these ARE the calls that open up the DG constraint windows,
				// they should no longer be called on Init, but during Form_Load time.
				this[i].ReadFilterSettings();
				// Tell it its loaded so it registers events from now on
				this[i].MyFormIsLoaded = true;
			}

		}
		//-------------
		public void Dispose() {
			GC.SuppressFinalize(this);
			// Filters are saved before the form references are dropped.
			SaveFilterSettings();
			_MyForm = null;
			_oFormExParent = null;
			// The lazy getters never return null, so these checks always pass and an empty list is
			// created if needed.
			if (_col != null) {
				for (int i = 0; i < _col.Count; i++) {
					_col[i].Dispose();
				}
			}
			if (_colCalc != null) {
				for (int i = 0; i < _colCalc.Count; i++) {
					_colCalc[i].Dispose();
				}
			}
		}

	}//--cLookup

}//--namespace
