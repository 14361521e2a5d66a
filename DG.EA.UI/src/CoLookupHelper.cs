using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Text;
using DG.Controls;
using DG.Exceptions;
using DG.Resources;
using DG.Environment;
using DG.Utils;
using DG.Utils.Exceptions;
using DG.Utils.UI;
using static DG.Utils.Consts;
using DG.Utils.Conversion;
using DG.DB;
using static DG.DB.Utils.Core;
using static DG.DB.Utils.Basic;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;

namespace DG.EA.UI
{
	public partial class CoLookupHelper : IDisposable
	{
		private const string ME_NAME = "CoLookupHelper";

		//Local mirror of DGLookupHelper.m_lkupControl and exposure of this type as LookupControl
		private DGLookup _m_lkupControl = null;
		private DGLookup _lkupControl
		{
			get
			{
				return _m_lkupControl;
			}
			set
			{
				// Handlers are moved only when the control actually changes, so reassigning the
				// same control never subscribes twice.
				if (_m_lkupControl != value)
				{
					if (_m_lkupControl != null)
					{
						_lkupControl.KeyUp -= new KeyEventHandler(_lkupControl_KeyUp);
						_lkupControl.KeyDown -= new KeyEventHandler(_lkupControl_KeyDown);
						_lkupControl.MenuSelected -= new DGLookup.DGLookupMenuSelectedEventHandler(_lkupControl_MenuEvent);
						_lkupControl.MenuClick -= new EventHandler(_lkupControl_MenuClickEvent);
						_lkupControl.LookupID -= new DGLookup.DGLookupIDEventHandler(_lkupControl_LookUpID);
						_lkupControl.ListClosing -= new DGLookup.ListEventHandler(_lkupControl_ListClosing);
						_lkupControl.ListOpening -= new DGLookup.ListEventHandler(_lkupControl_ListOpening);

					}
					_m_lkupControl = value;
					if (_m_lkupControl != null)
					{
						_lkupControl.KeyUp += new KeyEventHandler(_lkupControl_KeyUp);
						_lkupControl.KeyDown += new KeyEventHandler(_lkupControl_KeyDown);
						_lkupControl.MenuSelected += new DGLookup.DGLookupMenuSelectedEventHandler(_lkupControl_MenuEvent);
						_lkupControl.MenuClick += new EventHandler(_lkupControl_MenuClickEvent);
						_lkupControl.LookupID += new DGLookup.DGLookupIDEventHandler(_lkupControl_LookUpID);
						_lkupControl.ListClosing +=new DGLookup.ListEventHandler(_lkupControl_ListClosing);
						_lkupControl.ListOpening += new DGLookup.ListEventHandler(_lkupControl_ListOpening);
					}
				}
			}
		}

        //Reset the state of the class
        internal void ResetState()
        {
            _enmOpenMode = DialogOpenMode.COMODE_NONE;
            _bDirty = false;
           _strAdditionalConstraint = "";
            _bLookupLocked = false;
            _bLookupLockedInternally = false;
            _bMyFormIsLoaded = false;
            _lPreviousLookupID = IDNull;
            HandleLockedState();
        }
        //set the OpenMode
        internal void SetOpenMode(DialogOpenMode enmOpenMode)
        {
            _enmOpenMode = enmOpenMode;
        }

		//indicates whether a code dependent filter has been set
		internal bool CodeDependentFilterSet
		{
            get { return _bCodeDependentFilterSet; }
		}

		//Sets the form loaded indicator and remembers the current lookup id
		internal bool MyFormIsLoaded
		{
			set
			{
				_bMyFormIsLoaded = value;
				// MyFormIsLoaded records the current ID as the fallback for a later rejected
				// account protection check.
				_lPreviousLookupID = _lkupControl.ID;
			}
		}

		//Sets the protection indicator so methods will not be placed on the lookup menu per the OpenMode or Lookup's Protection
		internal bool LookupLockedInternally
		{
			set
			{
				// In COMODE_NA, lock changes are ignored.
				if (_oFormExParent.OpenMode != DialogOpenMode.COMODE_NA)
				{
					_bLookupLocked = value;
					_bLookupLockedInternally = value;
					HandleLockedState();
				}
			}
		}
		//Sets the Protection Indicator so the ***ONLY*** methods that can access this lookup are "edit" and "view" methods 
		public bool LookupLocked
		{
			set 
			{
				// An internal lock cannot be undone through the public setter.
				if (_oFormExParent.OpenMode != DialogOpenMode.COMODE_NA && _bLookupLockedInternally == false)
				{
					_bLookupLocked = value;
					HandleLockedState();
				}
			}
		}

		//Exposes the associated lookup control
		internal DGLookup LookupControl
		{
			get { return _lkupControl; }
		}

		//Indicates whether the lookup changes on any new forms that it invokes are ignored.  This is primarily used on forms that can go right into edit mode.
		public bool OnEditHideRefreshMsg
		{
			set { _bOnEditHideRefreshMsg = value; }
		}

		//This constraint will be appended to the End of the Filter Constraint 
		public string AdditionalConstraintEx
		{
			set
			{
				_strAdditionalConstraint = value;
				SetLookupContraint();
			}
		}

		//Exposes the lookup Name
		public string LookupName
		{
			get { return _strLookupName; }
		}

        //add method init params -- may already have some param values that came from the Mother's InitParams
        public clsFormInitParams InitParamsNew
        {
            get
            {
                if (_oInitParamsNew == null)
                {
                    _oInitParamsNew = new clsFormInitParams();
                    _oInitParamsNew.Init(_oFormExParent);
                }
                return _oInitParamsNew;
            }
        }
        //edit method init params -- may already have some param values that came from the Mother's InitParams
        public clsFormInitParams InitParamsEdit
        {
            get
            {
                if (_oInitParamsEdit == null)
                {
                    _oInitParamsEdit = new clsFormInitParams();
                    _oInitParamsEdit.Init(_oFormExParent);
                }
                return _oInitParamsEdit;
            }
        }

        //retrieve the current lookup item id 
		public int LookupID
		{
            get { return _lkupControl.ID; }
		}
        //retrieve the current lookup item description
        public string LookupDescriptionField
        {
            get { return _lkupControl.DescriptionField; }
        }


		//Exposes the collection of filters
		public CoLookupFilters Filters
		{
			get { return _objFilter; }
		}

		//Exposes the current filter name
		public string CurrentFilterName
		{
			get { return _strCurrentFilterName; }
		}


		private void HandleLockedState()
		{
			if (_lkupControl != null && _lkupControl.IsDisposed == false)
			{
				_lkupControl.LockLookup = DG.Utils.Conversion.General.BoolToVBInt(_bLookupLocked);
			}
		}

		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName, string strAcctProtectionColumnName, string strAcctProtection)
		{
			_MyForm = (DGFormBase)MyForm;
            _oFormExParent = ((IFormEx)(this._MyForm)).Ex;
            _bIsIDGForm = this._MyForm is INavKeyEvents;
			_enmOpenMode = _oFormExParent.OpenMode;
			_lkupControl = (DGLookup)lkupControl;
			_strLookupCtrlType = strLookupCtrlType;

			_objSQLReplaceValues = new CoSQLReplaceValues();
			_bIsGLAccountLookup = (iLookupType == (int)CoLookupType.LOOKUP_GL_ACCOUNT);

            _objAcctProtection = objAcctProtection;
            _bIsGLProtectedAccountLookup = false;

			//Retrieve Account Protection
			if (_bIsGLAccountLookup)
			{
				// A caller-supplied protection object is used as is; only when none is given is
				// one loaded from the table and column names.
				if (_objAcctProtection == null)
				{
					_objAcctProtection = new CoGLAcctProtection();
					_objAcctProtection.Load(strAcctProtectionTableName, strAcctProtectionColumnName, (int)eGLAcctProtectForm.Standard, strAcctProtection);
				}
				// The lookup counts as protected when the protection names a type, and its filter
				// choice is then never read from or written to machine settings.
				_bIsGLProtectedAccountLookup = (_objAcctProtection.AcctProtectionTypeID != IDNull);
			}
			
			//Field Key (based on form name and control name)
			_strClassKey = "Lookup\\" + _MyForm.Name + "\\" + _lkupControl.Name + "\\" + strLookupCtrlType + "\\Filters\\";
			// Marks initialization, so filter events raised during setup do not set _bDirty.
			_bInitializing=true; 
			//Clear Filters and Other Add-In Menu Item Captions
			_lkupControl.ClearAllMenuItems();
			_lkupControl.SetConstraintEx("");

            // Control type definitions are cached by name. On a cache miss, the definition is
            // loaded once from the database and stored.
            _oLookup = (CoLookupCtrlType)Cache.LookupCtrlTypes.ReadValue(_strLookupCtrlType);
            // attempt to load from DB
            if (_oLookup == null)
            {
                _oLookup = new CoLookupCtrlType();
                _oLookup.Load(_strLookupCtrlType);
                Cache.LookupCtrlTypes.WriteValue(_strLookupCtrlType, _oLookup, false);
            }
			if (Core.FilterByBranches)
			{
                _lkupControl.SetBranchIDList(Cache.BranchIDList);
			}
			_lkupControl.SetControlType(_oLookup);

			_lFormID = _oLookup.InterfaceObjectID;
			_nInterfaceObjectMode= _oLookup.InterfaceObjectMode;

			if (bShowMenuButtons)
			{
				//Load Filters and Other Non-Add Method Add-In Captions
				_lkupControl.ShowMenuButton();
				SetUpMenuButtons();
			}
			else
			{
				_lkupControl.HideMenuButton();
			}

			_strLookupName = _lkupControl.Name;
			_bInitializing=false; 
			_bMyFormIsLoaded = false;
		}


		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName, string strAcctProtectionColumnName)
		{
			this.Init(MyForm, lkupControl, strLookupCtrlType, bShowMenuButtons, iLookupType, objAcctProtection, strAcctProtectionTableName, strAcctProtectionColumnName, "");
		}

		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection, string strAcctProtectionTableName)
		{
			this.Init(MyForm, lkupControl, strLookupCtrlType, bShowMenuButtons, iLookupType, objAcctProtection, strAcctProtectionTableName, "", "");
		}

		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType, CoGLAcctProtection objAcctProtection)
		{
			this.Init(MyForm, lkupControl, strLookupCtrlType, bShowMenuButtons, iLookupType, objAcctProtection,"","","");
		}

		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons, int iLookupType)
		{
			this.Init(MyForm, lkupControl, strLookupCtrlType, bShowMenuButtons, iLookupType, null, "", "", "");
		}

		public void Init(object MyForm, object lkupControl, string strLookupCtrlType, bool bShowMenuButtons)
		{
			this.Init(MyForm, lkupControl, strLookupCtrlType, bShowMenuButtons, (int)CoLookupType.LOOKUP_BASIC, null, "", "", "");
		}
		
		private void SetUpMenuButtons()
		{
			int iCaps = 0;
			// This is set before the early return, so a form-less lookup is not set up again on
			// every menu click.
			_bIsPopupMenuLoaded=true;

            // menu buttons are based on form caps; without a form only the filters are set up
			if (_lFormID == IDNull)
			{
				_objOtherFormCaps= new CoOtherFormCaps();
				LoadMenuFilters();
				return;
			}
			_objOtherFormCaps= new CoOtherFormCaps();
			_lFormCaps = FormManager.GetFormCaps(_lFormID, _nInterfaceObjectMode, _objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource.LookupCtrl);                 //Pull all the FormCaps that Apply to this new form
            _bOverridesForAddMethod = false;

            // loop thru the form caps contraints and add menu buttons for them - if any no settings in display menu items
			if (_objOtherFormCaps.Count > 0)
			{
				for (int i=0; i<_objOtherFormCaps.Count; i++)
				{
                    // check for overrides, which are separate from the passed-in form caps 
					if ((_objOtherFormCaps[i].OverrideFormCap & 1) != 0)
					{
						_bOverridesForAddMethod = true;
						_lkupControl.AddMenuItem(_objOtherFormCaps[i].DisplayName, _objOtherFormCaps[i].FormCap, 0, (int)AddMenuItemMaskEnum.mnuInstanceOnly);
					}
                    // other forms caps not treated as overrides
					else
					{
						iCaps++;
					}
				}
			}
            // no form caps constraints loaded
            else
            {
				// With no entries loaded, the entries are derived from the form caps mask itself.
				CoOtherFormCaps.AssignFormCapsByMask(_lFormCaps, _objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource.LookupCtrl);
                iCaps = _objOtherFormCaps.Count;
            }

            // add onto the menu button options if there were any settings in display menu item to add onto
			if (iCaps > 0)
			{
				for (int i=0; i<_objOtherFormCaps.Count; i++)
				{
                    // non-override methods that apply to the lookup control
					if (_objOtherFormCaps[i].OverrideFormCap == 0 && ((int)_objOtherFormCaps[i].AppliesTo & (int)CoOtherFormCaps.eAppliesTo.LookupCtrl) != 0)
					{
						if (_objOtherFormCaps[i].TypeSeparator)
							_lkupControl.AddMenuSeparator();
						else
							_lkupControl.AddMenuItem(_objOtherFormCaps[i].DisplayName, _objOtherFormCaps[i].FormCap, 0, (int)AddMenuItemMaskEnum.mnuInstanceOnly);
					}
				}
			}

            // custom menu buttons based on the settings in Items Lookups Add-Ins tab
			if (_oLookup.AddIns.Count > 0)
			{
				_lkupControl.AddMenuSeparator();
				for (int i=0; i< _oLookup.AddIns.Count; i++)
				{
					_lkupControl.AddMenuItem(_oLookup.AddIns[i].GetGUILinkName, _oLookup.AddIns[i].AddInName, 0, (int)AddMenuItemMaskEnum.mnuInstanceOnly);
				}
			}

            // cleanup extra sepearators
            this._lkupControl.MenuItemsClearTrailingSeps();

            // load the filters
			LoadMenuFilters();
        }


		public void LoadMenuFilters ()
		{
            string strFilterAcctStr = string.Empty;
            CoLookupFilter objFilter=null;
            System.Text.StringBuilder altFilterNameString = new System.Text.StringBuilder();

            //Load Filters
			_objFilter = new CoLookupFilters();
			_objFilter.Load(_oFormExParent.FormID, _strLookupCtrlType, _lkupControl.Name);

            //Add "special" GL Account Protection Filters
            altFilterNameString.Append(string.Empty);
			// The account type filters are built only when the filters did not come from the
			// cache, which suggests the cached set already holds them. Adding them again would
			// duplicate the menu entries.
			if (_bIsGLAccountLookup && !_objFilter.LoadedFromCache)
			{
				for (int i=0; i<_objAcctProtection.AccountTypes.Count ; i++)
				{
					altFilterNameString.Append(_objAcctProtection.AccountTypes[i].AccountType + ", ");
                    strFilterAcctStr = strFilterAcctStr + _objAcctProtection.AccountTypes[i].AccountTypeID.ToString() + ",";

					objFilter = new CoLookupFilter();
					objFilter.FilterName = "ShowOnly" + _objAcctProtection.AccountTypes[i].AccountType + "Accounts";
					objFilter.DisplayName = "Show only " + _objAcctProtection.AccountTypes[i].AccountType.ToLower() + " accounts";
					objFilter.FilterString = "GLA.AccountTypeID = " + _objAcctProtection.AccountTypes[i].AccountTypeID.ToString();
					objFilter.CodeDependent = false;
					objFilter.Complex = false;

					_objFilter.Add(objFilter);
					objFilter=null;
				}

				if (_objAcctProtection.AccountTypes.Count == 1)
				{
					// With a single account type, its filter was added last, so the last filter in
					// the collection becomes the current one.
					_strCurrentFilterName = _objFilter[_objFilter.Count-1].FilterName;
				}
				else if (_objAcctProtection.AccountTypes.Count > 1)
				{
                    // Trims the trailing comma from the ID list. With IDs 3 and 7 the list goes
                    // from "3,7," to "3,7", giving "GLA.AccountTypeID IN (3,7)".
                    strFilterAcctStr = strFilterAcctStr.Substring(0, strFilterAcctStr.Length-1);
                    // Drops the trailing space of the ", " separator; the comma before it stays,
                    // so the text still ends in a comma.
                    altFilterNameString = new System.Text.StringBuilder(altFilterNameString.ToString().Substring(0,altFilterNameString.ToString().Length - 1));

					objFilter = new CoLookupFilter();
					objFilter.FilterName = "UseAllGLAccountFilters";
					objFilter.DisplayName = "Use all account type filters listed above";
                    objFilter.FilterString = "GLA.AccountTypeID IN (" + strFilterAcctStr + ")";
					objFilter.CodeDependent = false;
					objFilter.Complex = false;

					_objFilter.Add(objFilter);
					// A remembered "NoFilter" choice is kept, so the user's no-filter choice wins
					// over the combined account type filter.
					if (_strCurrentFilterName != "NoFilter")
					{
						_strCurrentFilterName = objFilter.FilterName; 
					}
					objFilter=null;
				}
			}
			else if (_bIsGLAccountLookup && _objFilter.LoadedFromCache)
			{
				if (_objAcctProtection.AccountTypes.Count == 1)
				{
					// Relies on the cached collection ending with that single account type filter,
					// the same order the uncached branch produces.
					_strCurrentFilterName = _objFilter[_objFilter.Count - 1].FilterName;
				}
                else if (_objAcctProtection.AccountTypes.Count > 1 && _strCurrentFilterName != "NoFilter")
				{
					// Must match the FilterName given to the combined filter in the uncached
					// branch above.
					_strCurrentFilterName = "UseAllGLAccountFilters";
				}
			}

			//Add filter captions to the menu
			_lkupControl.ClearFilters();
			// The separator is needed only when form-cap menu items sit above the filters.
			if (_objFilter.Count > 0 && _lFormCaps != 0)
			{
				_lkupControl.AddMenuSeparator(); 
			}
			if (_objFilter.Count > 0)
			{
				// The "NoFilter" entry appears only when at least one filter exists.
				// SetNoFilterState relies on the same count test.
				_lkupControl.AddMenuItem(_oFormExParent.LookupsHelper.NoFilterMenuDisplay, "NoFilter", 1, (int)AddMenuItemMaskEnum.mnuFilter);	
			}

			_bStaticFilterSet=false;
            for (int i = 0; i < _objFilter.Count; i++)
			{
				_lkupControl.AddMenuFilterItem(_objFilter[i].DisplayName, _objFilter[i].FilterName);
				// Only the first static filter is applied, and applying it marks the lookup so
				// that ReadFilterSettings later skips the remembered filter.
				if (_objFilter[i].StaticFilter && !_bStaticFilterSet)
				{
					SetLookupFilter(_objFilter[i].FilterName, true);
					_bStaticFilterSet = true; 
				}
			}
		}



		//Fires the unconstrained add event
		//This is kept as a public open because there are other controls that have an "Add Button" that we may want to have use
		//the unconstrained add even
		public void FireAddEvent()
		{
			_lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "New"));
		}

		//Fires the edit event
		//This is kept as a public open because there are other controls that have an "Edit Button" that we may want to have use
		//the edit event
		public void FireEditEvent()
		{
			_lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "Edit"));
		}

		//Fires the view event
		//This is kept as a public open because there are other controls that have an "View Button" that we may want to have use
		//the view event
		public void FireViewEvent()
		{
			_lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "View"));
		}
		
		//Fires the view notes event
		//This is kept as a public open because there are other controls that have an "Notes Button" that we may want to have use
		//the Notes event
		public void FireNotesEvent()
		{
			_lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "Notes"));
		}
		
        // converted to a method just to shrink the actual code blocks
        private DGFormBase GetForm(ref bool bIsNewDGEntityForm, ref DGFormEntity frmNew, ref DGEntityFormOld frmOld)
        {
            DGFormBase frm;
            // get the form
            frm = FormManager.GetForm(this._lFormID, _oLookup.InterfaceObjectMode);
            // determine which graph it is
            bIsNewDGEntityForm = frm is DGFormEntity;
            frmNew = null;
            frmOld = null;

            // cast to what it is
            if (bIsNewDGEntityForm)
                frmNew = (DGFormEntity)frm;
            else
                frmOld = (DGEntityFormOld)frm;

            return frm;
        }

		//Executes the new, edit and view events
		private void _lkupControl_MenuEvent(object eventSender, DGLookup.DGLookupMenuSelectedEventArgs eventArgs)
		{
			int lForm = IDNull;
			DGFormBase frm = null;
			bool bFilterFound = false;
			bool bGotOtherCap = false;
			string strMsg = string.Empty;
			bool bLoadChanges = false;
			DGFormEntity frmNew = null;
			DGEntityFormOld frmOld = null;
            bool IsNewDGEntityForm = false;
            try
			{
                string sItemKey = eventArgs.sItemKey;
                // One handler serves the menu, the shortcuts and the Fire methods; the key chooses
                // the action.
                switch (sItemKey)
                {
                    // handle new...
                    case "New":
                        frm = GetForm(ref IsNewDGEntityForm, ref frmNew, ref frmOld);
                        // set the add method parameters
                        SetInitParamsNew(frm);
                        if (IsNewDGEntityForm)
                            lForm = frmNew.Add(this._MyForm, true, new object[] { });
                        else
                            lForm = frmOld.Add(this._MyForm, true);
                        // process new item and refresh lookup
                        if (lForm != IDNull)
                        {
                            // The event is raised before the ID is set on the lookup, so handlers
                            // see the new item before the lookup events fire.
                            ItemAdded(this, new COLookupHelperItemEventArgs(lForm));
                            _lkupControl.SetIDFireLookupID(lForm);
                        }
                        break;
                    // handle edit...
                    case "Edit":
                        if (_lkupControl.ID != IDNull)
                        {
                            // check security first
                            CheckRights("AllowEditOnLookup", CO_RIGHTS_ENUM.CO_READ_WRITE);
                            frm = GetForm(ref IsNewDGEntityForm, ref frmNew, ref frmOld);
                            // set the edit method parameters
                            SetInitParamsEdit(frm);
                            if (IsNewDGEntityForm)
                            {
                                if (frmNew.Edit(_MyForm, _lkupControl.ID))
                                    lForm = _lkupControl.ID;
                            }
                            else
                                lForm = frmOld.Edit(_MyForm, _lkupControl.ID); // just take the defaults
                            if (lForm != IDNull)
                            {
                                if (!_bOnEditHideRefreshMsg)
                                {
                                    strMsg = DG.Resources.Strings.MessageStringGet(ME_NAME, "YouHaveJustEditedSomeDataOnThePreviousScreenDoYouwantToRefreshThisScreenWithTheDataFromTheEditedScreennoteUseCautionThisCouldResetSomeUnexpectedValuesOnThisScreen");
                                    bLoadChanges = (DGMessagebox.Show(_MyForm, strMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
                                }
                                else
                                    bLoadChanges = true;

                                ItemEdited(this, new COLookupHelperItemEventArgs(lForm));

                                if (bLoadChanges)
                                {
                                    // The lookup event is enabled only for this assignment, so the
                                    // refreshed item raises the lookup events, then it is switched
                                    // back off.
                                    _lkupControl.ID = lForm;
                                    _lkupControl.DoLookupEvent = true;
                                    _lkupControl.SetIDFireLookupID(lForm);
                                    _lkupControl.DoLookupEvent = false;
                                }
                            }
                        }
                        break;
                    // handle view...
                    case "View":
                        if (_lkupControl.ID != IDNull)
                        {
                            frm = GetForm(ref IsNewDGEntityForm, ref frmNew, ref frmOld);
                            if (IsNewDGEntityForm)
                                frmNew.View(_MyForm, _lkupControl.ID);
                            else
                                frmOld.View(_MyForm, _lkupControl.ID); // just take the defaults
                        }
                        break;
                    // handle notes...
                    case "Notes":
                        frm = GetForm(ref IsNewDGEntityForm, ref frmNew, ref frmOld);
                        if (IsNewDGEntityForm)
                            frmNew.Notes(_MyForm, _lkupControl.ID);
                        else
                            frmOld.Notes(_MyForm, _lkupControl.ID); // just take the defaults
                        break;
                    case "NoFilter":
                        _lkupControl.UncheckAllFilters();
                        _iCurrentFilterIndex = INDEX_INVALID;
                        SetLookupContraint();
                        // Filter changes count as dirty only when the user makes them, not during
                        // setup or restore.
                        if (!_bInitializing)
                            _bDirty = true;
                        break;
                    case CUSTOMIZE_FILTERS:
                        break;
                    default:
                        // handle user defined filters (loop thru filter menu options)
                        for (int i = 0; i < _objFilter.Count; i++)
                        {
                            if (_objFilter[i].FilterName == eventArgs.sItemKey)
                            {
                                if (eventArgs.bChecked)
                                {
                                    _iCurrentFilterIndex = i;
                                    SetLookupContraint();
                                }
                                else
                                {
                                    _iCurrentFilterIndex = INDEX_INVALID;
                                    SetLookupContraint();
                                }
                                if (!_bInitializing)
                                    _bDirty = true;
                                bFilterFound = true;
                                break;
                            }
                        }

                        // handle "other" commands defined for the form
                        if (!bFilterFound && ((_lFormCaps & (int)FormCapMask.mscFormOther) != 0))
                        {
                            for (int i=0; i<_objOtherFormCaps.Count; i++)
                            {
                                if (_objOtherFormCaps[i].FormCap == eventArgs.sItemKey)
                                {
                                    if (((int)_objOtherFormCaps[i].AppliesTo & (int)CoOtherFormCaps.eAppliesTo.LookupCtrl) != 0)
                                    {
                                        frm = GetForm(ref IsNewDGEntityForm, ref frmNew, ref frmOld);
                                        if (IsNewDGEntityForm)
                                            lForm = frmNew.OtherCommand(this._MyForm, _objOtherFormCaps[i].FormCap, this._lkupControl.ID);
                                        else
                                            lForm = frmOld.OtherCommand(this._MyForm, _objOtherFormCaps[i].FormCap, this._lkupControl.ID); // just take the defaults

                                        // handle the result
                                        if (lForm != IDNull)
                                            _lkupControl.SetIDFireLookupID(lForm);
                                        bGotOtherCap=true;
                                    }
                                }
                            }
                        }

                        // handle any add-ins on the lookup object - just call into ListModalDialogs function
                        if (!bGotOtherCap && _oLookup.AddIns.Count > 0)
                        {
                            for (int i=0; i< _oLookup.AddIns.Count; i++)
                            {
                                if (_oLookup.AddIns[i].AddInName == eventArgs.sItemKey)
                                {
                                    string strMess = "";
                                    lForm = CoListModalDialogTypes.RunAddIn(_oLookup.AddIns[i], _lFormID, _lkupControl.ID, ref strMess);
                                    if (strMess.Length > 0)
                                        DGMessagebox.Show(this._MyForm, strMess);
                                }
                            }
                        }
                        break;
                }

                // force form closed
                FormManager.FormUnload(frm);
                frm = null;
			}
			catch( Exception excep)
			{
				DG.Utils.ErrMod.DisplayError(excep);
                // If an exception occurs after the form opens, it is unloaded so it does not stay
                // hidden in memory.
                if (FormManager.FormIsLoaded(frm))
                {
                    if (frm != null)
                    {
                        FormManager.FormUnload(frm);
                        frm = null;
                    }
                }
            }
        }


        /// <summary>
        /// Fills one replace value from the source lookup and reports whether the filter using it
        /// may stay enabled.
        /// </summary>
        private bool SetFilterReplaceValue(CoSQLReplaceValue oReplaceValue, CoLookupHelper oSourceLookupHelper, CoLookupFilter oFilter, CoLookupHelper oDestLookupHelper)
        {
            // attempt to load the value
            if (oReplaceValue.LookupFieldName == "")
            {
                oReplaceValue.ReplaceValue = oSourceLookupHelper.LookupID.ToString();
            }
            else
            {
                oReplaceValue.ReplaceValue = oSourceLookupHelper.LookupControl.GetFieldValueString(oReplaceValue.LookupFieldName);
                // A missing field value becomes IDNull so the numeric parse below always has a
                // number to read.
                if (oReplaceValue.ReplaceValue == "" || oReplaceValue.ReplaceValue == null)
                    oReplaceValue.ReplaceValue = IDNull.ToString();
            }

            // also attempt to load the display value
            oReplaceValue.DisplayValue = oSourceLookupHelper.LookupDescriptionField;

            //Disable filters if required and no item is selected in the source lookup
            return (oReplaceValue.Required == false || !(System.Double.Parse(oReplaceValue.ReplaceValue) == IDNull));
        }

		/// <summary>
		/// Refreshes the replace values of every filter on this lookup from lookups either on this
		/// form or on the source form that opened it, and enables each filter only if all its
		/// required values are present.
		/// </summary>
		private void SetDependentFilterReplaceValues()
		{
			CoLookupHelper oLookupHelper=null;
			CoLookupFilter oFilter=null;

			//Populate the dependent filter replace values from the other form
		    for (int i = 0; i < _objFilter.Count; i++)
			{
                bool bAllReplaceValuesValid=true;
                oFilter= _objFilter[i];
				//Enumerate the filters and set all non-enabled filters on the destination opo
				for (int j=0; j<oFilter.DependentReplaceValues.Count; j++)
				{
					if (oFilter.DependentReplaceValues[j].FormID == _oFormExParent.FormID)
					{
						for (int k=0; k<_oFormExParent.LookupsHelper.Count; k++)
						{
							oLookupHelper=_oFormExParent.LookupsHelper[k];
							if (oLookupHelper.LookupName == oFilter.DependentReplaceValues[j].ControlName)
						    {
                                // A non-short-circuit & is used so every replace value is still
                                // refreshed after one is found invalid.
                                bAllReplaceValuesValid = (SetFilterReplaceValue(oFilter.DependentReplaceValues[j], oLookupHelper, oFilter, this) & bAllReplaceValuesValid);

                                oLookupHelper = null;
                                break;
							}
							oLookupHelper = null;
						}
					}
                    else if (_oFormExParent.InitParams != null)
                    {
                        if (_oFormExParent.InitParams.SourceFormEx != null)
                        {
                            if (_oFormExParent.InitParams.SourceFormEx.LookupsHelper != null)
                            {
                                for (int k = 0; k < _oFormExParent.InitParams.SourceFormEx.LookupsHelper.Count; k++)
                                {
                                    oLookupHelper = _oFormExParent.InitParams.SourceFormEx.LookupsHelper[k];
                                    if (oLookupHelper.LookupName == oFilter.DependentReplaceValues[j].ControlName)
                                    {
                                        bAllReplaceValuesValid = SetFilterReplaceValue(oFilter.DependentReplaceValues[j], oLookupHelper, oFilter, this) & bAllReplaceValuesValid;
                                        oLookupHelper = null;
                                        break;
                                    }
                                    oLookupHelper = null;
                                }
                            }
                        }
                    }
				}
                
                //Enable or Disable the filter
				if (bAllReplaceValuesValid)
                {
                    LookupControl.EnableMenuItem(oFilter.FilterName);
				}
                else
                {
                    LookupControl.DisableMenuItem(oFilter.FilterName);
				}
				oFilter = null;
			
			}
		}

        // Allows the manual setting of all code dependent filter replace values
			public void ManuallySetDependentFilterReplaceValues(string sFilterName, string strReplaceMatch, string sReplaceValue)
			{
            CoLookupFilter oFilter=null;

		    for (int i = 0; i < _objFilter.Count; i++)
			{
				
			    oFilter= _objFilter[i];
                //Replace the match with the replace value if found
                if (oFilter.FilterName == sFilterName)
				{
					oFilter.CodeDependent = true;
                    bool bFound = false;
                    for (int k = 0; k < oFilter.DependentReplaceValues.Count; k++)
                    {
                        if (oFilter.DependentReplaceValues[k].ReplaceMatch == strReplaceMatch)
                        {
                            oFilter.DependentReplaceValues[k].ReplaceValue = sReplaceValue;
                            bFound=true;
                            break;
					}
                    }
                    if (bFound)
                    {
                        break;
                    }
                    //Not found, add a new replace value
                    oFilter.DependentReplaceValues.Add(strReplaceMatch, sReplaceValue, "");
                    // Adds at most one value, and only to the first matching filter.
                    return;
				}
                oFilter= null;
				}
	        }
	
            /// <summary>
            /// Builds the constraint from the current filter and the additional constraint, and
            /// keeps the current filter name and tooltip in sync.
            /// </summary>
            public void SetLookupContraint()
            {
			string FilterReplaceMatch=string.Empty;
			string FilterReplaceValue=string.Empty;
            string FilterReplaceDisplayValue = string.Empty;

			if (_iCurrentFilterIndex > INDEX_INVALID)
			{
				_strCurrentFilterName = _objFilter[_iCurrentFilterIndex].FilterName;
				if (_objFilter[_iCurrentFilterIndex].CodeDependent)
				{
					_bCodeDependentFilterSet=true;
					_objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue="";
					// The substitutions run on a copy of FilterString, so the template keeps its
					// placeholders for later selections.
					_objFilter[_iCurrentFilterIndex].FilterStringToExec = _objFilter[_iCurrentFilterIndex].FilterString;
					for (int i=0; i< _objFilter[_iCurrentFilterIndex].DependentReplaceValues.Count; i++)
					{
						// Placeholders in FilterString are written as the match name in angle
						// brackets, e.g. "<Item>" when ReplaceMatch is "Item".
						FilterReplaceMatch = "<" + _objFilter[_iCurrentFilterIndex].DependentReplaceValues[i].ReplaceMatch + ">";
						FilterReplaceValue = _objFilter[_iCurrentFilterIndex].DependentReplaceValues[i].ReplaceValue;
						FilterReplaceDisplayValue = _objFilter[_iCurrentFilterIndex].DependentReplaceValues[i].DisplayValue;

						if (_objFilter[_iCurrentFilterIndex].FilterString.IndexOf(FilterReplaceMatch) >= 0)
						{
							_objFilter[_iCurrentFilterIndex].FilterStringToExec = _objFilter[_iCurrentFilterIndex].FilterStringToExec.Replace(FilterReplaceMatch, FilterReplaceValue);
							_objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue = _objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue + FilterReplaceDisplayValue + ",";
						}
					}
					if (_objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue.Length > 0 && _objFilter[_iCurrentFilterIndex].DependentReplaceValues.Count > 0)
					{
						// Drops the trailing comma: "A,B," becomes " (A,B)".
						_objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue = " (" + _objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue.Substring(0, _objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue.Length-1) + ")";
					}
					else
					{
						_objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue = " ("+ _objFilter[_iCurrentFilterIndex].CodeDependentDisplayValue + ")";
					}							
				}
				else
				{
					_bCodeDependentFilterSet=false;
					_objFilter[_iCurrentFilterIndex].FilterStringToExec = _objFilter[_iCurrentFilterIndex].FilterString;
				}
		        // When the additional constraint is blank, the filter is wrapped alone. When both
		        // are present they are joined with AND.
		        if (_strAdditionalConstraint.Trim() == "")
				{
					_lkupControl.SetConstraintEx("(" + _objFilter[_iCurrentFilterIndex].FilterStringToExec + ")");
				}
		        else if (_objFilter[_iCurrentFilterIndex].FilterStringToExec != "")
		        {
					_lkupControl.SetConstraintEx("(" + _strAdditionalConstraint + ") AND (" + _objFilter[_iCurrentFilterIndex].FilterStringToExec + ")");
                }
				else
				{
					_lkupControl.SetConstraintEx("(" + _strAdditionalConstraint + ")");
				}
				_lkupControl.FilterToolTipText = "Filter: " + _objFilter[_iCurrentFilterIndex].DisplayName;
			}
			else
			{
				_strCurrentFilterName="";
		        if (_strAdditionalConstraint.Trim() == "")
		        {
					_lkupControl.SetConstraintEx("");
		        }
				else
				{
					_lkupControl.SetConstraintEx("(" + _strAdditionalConstraint + ")");
				}
		        _lkupControl.FilterToolTipText = "";
			}
            // While initializing, the "NoFilter" check state is left alone; the caller sets it
            // afterwards.
            if (_bInitializing == false)
                SetNoFilterState();
		}

		internal void ReadFilterSettings()
		{
		    //Check to see if this filter has been set by another lookup on the form (e.g. this is dependent on an Items Lookup)
		    if (_bStaticFilterSet)
		        return;
	 
		    // The filter is set while initializing so this restore does not mark the settings
		    // dirty and write them back.
		    _bInitializing=true; 
            AuProperties oProps = new AuProperties();
            // The current name is passed in as the default, so it remains in effect when no
            // setting has been saved under this key.
            oProps.AddString("Default Filter", _strCurrentFilterName);
            MachineSettings.ReadSettings(_strClassKey, oProps);
            // For protected GL account lookups the saved value is ignored, so the account type
            // filter chosen in LoadMenuFilters stays in force.
            if (!_bIsGLProtectedAccountLookup)
				_strCurrentFilterName = System.Convert.ToString(oProps.Property("Default Filter").Value);
			if (_strCurrentFilterName != "")
            {
                SetLookupFilter(_strCurrentFilterName, true);
            }
			SetNoFilterState();
			oProps = null;
			_bInitializing=false; 
		}

        private void SetNoFilterState()
        {
            if ((_objFilter != null) && _objFilter.Count > 0)
            {
                if (_lkupControl.IsFiltered())
                {
                    _lkupControl.EnableMenuItem("NoFilter");
                    _lkupControl.UncheckMenuItem("NoFilter");
                }
                else
                {
                    _lkupControl.DisableMenuItem("NoFilter");
                    _lkupControl.CheckMenuItem("NoFilter");
                }
            }
        }
           
		public void SetLookupFilter(string strFilterName, bool bChecked)
		{
            SetLookupFilter(strFilterName, bChecked, "");
		}

        //Used to set a specific filter SQL in addition to enabling the filter for the lookup
        public void SetLookupFilter(string strFilterName, bool bChecked, string sFilterSQL)
        {

            // "NoFilter" is not in the filter collection and is cleared through the menu event
            // instead.
            if (strFilterName == "NoFilter")
            {
                return;
            }
            if (_objFilter == null)
            {
                return;
            }

            for (int i = 0; i < _objFilter.Count; i++)
            {
                if (_objFilter[i].FilterName == strFilterName)
                {
                    // A non-empty SQL permanently replaces the filter's stored FilterString, not
                    // just this run's.
                    if (sFilterSQL != "")
                    {
                        _objFilter[i].FilterString = sFilterSQL;
                    }
                    if (bChecked)
                    {
                        _lkupControl.CheckMenuItem(_objFilter[i].FilterName);
                    }
                    else
                    {
                        _lkupControl.UncheckMenuItem(_objFilter[i].FilterName);
                    }
                    if (_objFilter[i].CodeDependent)
                    {
                        // Values are refreshed before the menu event so the constraint gets the
                        // source lookups' current values.
                        SetDependentFilterReplaceValues();
                    }
                    _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, bChecked, _objFilter[i].FilterName));
                }
                else if (bChecked && strFilterName != _objFilter[i].FilterName)
                {
                    _lkupControl.UncheckMenuItem(_objFilter[i].FilterName);
                }
            }
        }


		public bool MenuItemIsChecked( string strFilterName)
		{
            return _lkupControl.MenuItemIsChecked(strFilterName);
		}
		
		public void MenuItemEnabled( string strFilterName, bool bEnable)
		{
            for (int i = 0; i < _objFilter.Count; i++)
			{
				if (_objFilter[i].FilterName == strFilterName)
				{
                    if (bEnable)
                    {
                        _lkupControl.EnableMenuItem(_objFilter[i].FilterName);
					}
                    else
                    {
                        _lkupControl.DisableMenuItem(_objFilter[i].FilterName);
					}
				}
			}
		}

        public void EnableMenuItem(string strFilterName)
        {
            _lkupControl.EnableMenuItem(strFilterName);
        }

        public void DisableMenuItem(string strFilterName)
        {
            _lkupControl.DisableMenuItem(strFilterName);
        }
	
		internal void SaveFilterSettings()
		{
            AuProperties oProps=null;

	        // Only user-made filter changes are saved, and never for protected GL account lookups,
	        // since their filter is forced.
	        if (_bDirty && !_bIsGLProtectedAccountLookup)
			{
                //Write the settings
                oProps = new AuProperties();
                if (_bIsGLAccountLookup)
                {
                    // For GL account lookups an empty name is stored as "NoFilter", so "no filter"
                    // survives a reload instead of being replaced by the account type default,
                    // which LoadMenuFilters skips for "NoFilter".
                    if (_strCurrentFilterName == "")
                    {
                        _strCurrentFilterName = "NoFilter";
                    }
                    oProps.AddString("Default Filter", _strCurrentFilterName);
                }
                else
                {
                    oProps.AddString("Default Filter", _strCurrentFilterName);
                }
                MachineSettings.WriteSettings(_strClassKey, oProps);
                oProps = null;
            }
	    }

        private void _lkupControl_ListClosing(object sender, DGLookup.ListEventArgs args)
        {
            try
            {
                MachineSettings.SaveListState(args.ListKey, args.List);
            }
            catch (Exception excep)
            {
                ErrMod.DisplayError(excep);
            }
        }

        private void _lkupControl_ListOpening(object sender, DGLookup.ListEventArgs args)
        {
            try
            {
                MachineSettings.RestoreListState(args.ListKey, args.List);
            }
            catch (Exception excep)
            {
                ErrMod.DisplayError(excep);
            }
        }

        //Fires the filter menu event for CTRL + CHAR keystrokes on the lookup control.
        private void _lkupControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                //if Ctrl pressed
                if (e.Control)
                {
                    switch ((System.Windows.Forms.Keys)e.KeyCode)
                    {
                        // These keys are handled and ignored.
                        case System.Windows.Forms.Keys.P:
                        case System.Windows.Forms.Keys.Q:
                        case System.Windows.Forms.Keys.R:
                        case System.Windows.Forms.Keys.S:
                            break;
                        // Ctrl shortcuts follow the same form caps as the menu. Edit, View and
                        // Notes also need a selected item.
                        case System.Windows.Forms.Keys.N:
                            if ((_lFormCaps & (int)FormCapMask.mscFormNew) != 0)
                            {
                                _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "New"));
                            }
                            break;
                        case System.Windows.Forms.Keys.E:
                            if ((((_lFormCaps & (int)FormCapMask.mscFormEdit) != 0) && (_lkupControl.ID != IDNull)))
                            {
                                _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "Edit"));
                            }
                            break;
                        case System.Windows.Forms.Keys.W:
                            if ((((_lFormCaps & (int)FormCapMask.mscFormView) != 0) && (_lkupControl.ID != IDNull)))
                            {
                                _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "View"));
                            }
                            break;
                        case System.Windows.Forms.Keys.T:
                            if ((((_lFormCaps & (int)FormCapMask.mscFormNotes) != 0) && (_lkupControl.ID != IDNull)))
                            {
                                _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "Notes"));
                            }
                            break;
                        case System.Windows.Forms.Keys.O:
                            _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, false, "NoFilter"));
                            break;
                    }
                }
            }
            catch (Exception excep)
            {
                ErrMod.DisplayError(excep);
            }
        }

        //Passes key up events on to the owning form if it handles navigation keys
        private void _lkupControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Key-up is forwarded only when the owning form implements INavKeyEvents.
            if (_bIsIDGForm)
            {
                ((INavKeyEvents)_MyForm).NavKeyUp(sender, e);
            }
        }


        private void ProtectAccount(int iAccountID, int iProtectionID)
        {
            bool blnOptTrans = false;
            try
            {
                CheckRights("GLAccounts", CO_RIGHTS_ENUM.CO_READ_WRITE);
                SQLStatement oSQL = new SQLStatement();
                oSQL.Reset("GLAccounts");
                oSQL.addZNInt("AcctProtectionTypeID", iProtectionID);
                oSQL.addString("UpdatorID", DG.Environment.Common.AppUserName);
                // The transaction is started through a ref flag, so commit and rollback apply only
                // to a transaction opened here.
                Connection.BeginTrans("GLAccount", ref blnOptTrans);
                oSQL.addPreparedString("LastUpdate", "GETDATE()");
                oSQL.Where.Append("AccountID = [@AccountID]");
                oSQL.Where.addInt("@AccountID", iAccountID);
                //runs the statement against the connection
                Connection.ExecuteStatement(oSQL, SQLStatement.StatementType.SQL_UPDATE);
                Connection.CommitTrans("GLAccount", ref blnOptTrans);
            }
            catch (Exception excep)
            {
                Connection.RollbackTrans("GLAccount", blnOptTrans);
                // The rollback runs before the exception is rethrown, so no partial update is left
                // behind.
                throw DG.Exceptions.Utils.ReissuedException(excep);
            }
        }

        private void SetInitParamsNew(DGFormBase frm)
        {
			CoLookupHelper oLkupHelper;
			clsFormInitParam oInitParam;
		    
            //exit if nothing is defined
			if (InitParamsNew == null)
			{
				return;
			}
			
  			// add any init params that have a SourceControlName equal to this lookup  
  			for ( int i=0; i<_oInitParamsNew.Count; i++)
		    {
				oInitParam = _oInitParamsNew[i];
				for (int j=0; j<_oFormExParent.LookupsHelper.Count; j++)
				{
					oLkupHelper=_oFormExParent.LookupsHelper[j];
					if (oLkupHelper.LookupName == oInitParam.SourceControlName)     
					{   
						// Each param whose source control names a lookup on this form takes that
						// lookup's current ID as its value.
						oInitParam.Value=oLkupHelper.LookupID;
						break;
					}
					oLkupHelper = null;
				}
				oInitParam = null;
			}
			//append params
			if (frm is IFormEx)
				((IFormEx)frm).Ex.InitParams.AppendParams(_oInitParamsNew);
			oLkupHelper = null;
			oInitParam = null;
            }

        private void SetInitParamsEdit(DGFormBase frm)
        {
			//exit if nothing is defined
			if (InitParamsEdit == null)
			{
				return;
			}
			//add these to the edit method that will be called below
			if (frm is IFormEx)
				((IFormEx)frm).Ex.InitParams.AppendParams(_oInitParamsEdit);
        }
        
        private void _lkupControl_LookUpID(object eventSender, DGLookup.DGLookupIDEventArgs eventArgs)
		{
			//Variables
            string strMsg = string.Empty;
            int iPrompt = 0;
			CoLookupHelper objLkupControl=null;
			CoLookupFilter objLkupFilter=null;
			bool bFilterDependentFilters=false;

			try
			{
				//Validate the item (Account Protection)				
                if (_bIsGLAccountLookup && !_objAcctProtection.Validate(eventArgs.iD, ref strMsg, ref iPrompt, _oFormExParent.FormID))
				{
					//If a warning ocurred, logic below handles how to proceed (allow user to ignore or override with auto-protection change)
					switch(iPrompt)
					{
						case 1:
						{
							//Alert user user and prevent protection from continuing
							DGMessagebox.Show(_MyForm, strMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							// Restores the last accepted ID, so a rejected account never stays
							// selected.
							_lkupControl.ID = _lPreviousLookupID;
							return;
						}
						case 2:
						{
							//Alert user with OverRide options that can be used to change the protection for the account on this screen
							if (_objAcctProtection.AcctProtectionTypeID != IDNull)
							{
								//Native (DG) Integration auto protection
								iPrompt = (int) DGMessagebox.Show(_MyForm, strMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
								if (iPrompt == (int)DialogResult.Cancel)
								{
									//User Cancelled, restore previous lookup id and exit.
									_lkupControl.ID = _lPreviousLookupID;
									return;
								}
								else if (iPrompt == (int)DialogResult.Yes)
								{
									//User requested auto protection change, honor it.
									ProtectAccount(eventArgs.iD, _objAcctProtection.AcctProtectionTypeID);
								}
							}
							else
							{
								//Non native integration, just alert the user
								if (DGMessagebox.Show(_MyForm, strMsg, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								{
									//User Cancelled, restore previous lookup id and exit.
									_lkupControl.ID = _lPreviousLookupID;
									return;
								}
							}
							break;
						}
					}
				}

				//Set the previous lookup ID.
				_lPreviousLookupID = eventArgs.iD;
				
                //Disable / Enable and Set Replace Values on Dependent Filters Open On This Form
                for (int i = 0; i < _oFormExParent.LookupsHelper.Count; i++)
				{ 
					bFilterDependentFilters = false;
					objLkupControl = _oFormExParent.LookupsHelper[i];
					// Only other lookups that already have a code-dependent filter set are
					// updated. This lookup is skipped by name.
					if (objLkupControl.LookupName != _lkupControl.Name && objLkupControl.CodeDependentFilterSet && objLkupControl.Filters != null)
					{
						for (int j=0; j<objLkupControl.Filters.Count; j++)
						{ 
							bool bAllReplaceValuesValid = true;
							objLkupFilter = objLkupControl.Filters[j];
							for (int k=0; k<objLkupFilter.DependentReplaceValues.Count; k++)
							{
								if (objLkupFilter.DependentReplaceValues[k].ControlName == _lkupControl.Name)
								{
                                    bAllReplaceValuesValid = SetFilterReplaceValue(objLkupFilter.DependentReplaceValues[k], this, objLkupFilter, objLkupControl) & bAllReplaceValuesValid;
									bFilterDependentFilters = true;
								}
							}

                            //Enable or Disable the filter
                            if (bAllReplaceValuesValid)
							{
								objLkupControl.LookupControl.EnableMenuItem(objLkupFilter.FilterName);
							}
							else
							{
								objLkupControl.LookupControl.DisableMenuItem(objLkupFilter.FilterName);
							}

							objLkupFilter = null;
						}
					}
					
					//Reset Constraints on dependent lookups
					if (bFilterDependentFilters)
					{
						objLkupControl.SetLookupContraint();
					}
					objLkupControl = null;
				}
			}
			catch (Exception excep)
			{
                DG.Utils.ErrMod.DisplayError(excep);
            }
		}


        public void ClearAllFilters()
        {
            _lkupControl_MenuEvent(_lkupControl, new DGLookup.DGLookupMenuSelectedEventArgs(0, true, "NoFilter"));
        }

        private void _lkupControl_MenuClickEvent(object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // Menus that were hidden at Init are built on the first click.
                if (_bIsPopupMenuLoaded == false)
                    SetUpMenuButtons();
                SetDependentFilterReplaceValues();

                // enable/disable intrinsic options
                for (int i = 0; i < _objOtherFormCaps.Count; i++)
				{ 
                    if (!_objOtherFormCaps[i].TypeSeparator)
					{
                        // if no overrides
						if (((_objOtherFormCaps[i].OverrideFormCap & 1) == 0) && (_objOtherFormCaps[i].FormCap != "New"))
                        {
							if (_lkupControl.ID != IDNull)
                            {
								_lkupControl.EnableMenuItem(_objOtherFormCaps[i].FormCap);
                            }
							else
                            {
								_lkupControl.DisableMenuItem(_objOtherFormCaps[i].FormCap);
                            }
                        }
                        // if override and not locked
                        else if (_bLookupLocked == false)
                        {
							_lkupControl.EnableMenuItem(_objOtherFormCaps[i].FormCap);
                        }
                        else
                        {
							_lkupControl.DisableMenuItem(_objOtherFormCaps[i].FormCap);
                        }
					}
                }
                
                // pop
				_lkupControl.PopupMenu();
			}
			catch (Exception excep)
			{
				DG.Utils.ErrMod.DisplayError(excep);
			}
		}

        /// <summary>
        /// The finalizer only drops references; errors are reported rather than thrown.
        /// </summary>
        ~CoLookupHelper()
        {
            try
            {
                Dispose();
            }
            catch (Exception excep)
            {
                DG.Utils.ErrMod.DisplayError(excep);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                // Assigning null through the property also unhooks every event handler from the
                // control.
                _lkupControl = null;
                _MyForm = null;
                _objFilter = null;
                _objSQLReplaceValues = null;
                _objOtherFormCaps = null;
                _objAcctProtection = null;
                _oInitParamsNew = null;
                _oInitParamsEdit = null;
                _oFormExParent = null;
                _oLookup = null;
            }
        }


        public class COLookupHelperItemEventArgs : EventArgs
        {
            public int ID;
            public COLookupHelperItemEventArgs(int id)
            {
                ID = id;
            }
        }
        public delegate void COLookupHelperItemEventHandler(object sender, COLookupHelperItemEventArgs e);
        /// <summary>
        /// Initialising the events with empty delegates means they can be raised without a null
        /// check.
        /// </summary>
        public event COLookupHelperItemEventHandler ItemAdded = delegate { };
        public event COLookupHelperItemEventHandler ItemEdited = delegate { };

        internal void Item_Added(int id)
        {
            ItemAdded(this, new COLookupHelperItemEventArgs(id));
        }

        protected void Item_Edited(int id)
        {
            ItemEdited(this, new COLookupHelperItemEventArgs(id));
        }


		#region  DGLookupHelper Class Members
		//Private Members

		DGFormBase _MyForm;
		clsFormEXInterface _oFormExParent;
		CoLookupFilters _objFilter;
		CoSQLReplaceValues _objSQLReplaceValues;
		CoOtherFormCaps _objOtherFormCaps;
		CoGLAcctProtection _objAcctProtection;
			
		clsFormInitParams _oInitParamsNew;
		clsFormInitParams _oInitParamsEdit;
           
		int _nInterfaceObjectMode=0;
		int _lFormID = IDNull;
		int _lFormCaps = 0;
		string _strLookupName = string.Empty;
		
		DialogOpenMode _enmOpenMode = DialogOpenMode.COMODE_NONE;	//Mother's Form Level openmode
		DB.Utils.ControlBL.CoLookupCtrlType _oLookup = null;

        #region  Constants 
		private const string CUSTOMIZE_FILTERS = "Customize";
        #endregion 

		bool _bDirty = false;
		bool _bInitializing = false;
		bool _bIsGLAccountLookup = false;                  //Indicates if the lookup is a GL Account lookup (and therefore subject to account protection)
		bool _bIsGLProtectedAccountLookup = false;         //Indicates if the GL Account is protected (filters are not saved for protected accounts)
		bool _bIsPopupMenuLoaded = false;
		bool _bLookupLocked = false;
		bool _bLookupLockedInternally = false;
		bool _bMyFormIsLoaded = false;
		string _strCurrentFilterName = string.Empty;
		string _strAdditionalConstraint = string.Empty;
		bool _bCodeDependentFilterSet = false;
		bool _bOnEditHideRefreshMsg = false;                //This variable indicates whether we should hide the "the previous screen will be refreshed message" if
		//the lookup change invokes a new form and then chains to edit mode.
		int _iCurrentFilterIndex = INDEX_INVALID;

        string _strLookupCtrlType = string.Empty;
        bool _bStaticFilterSet=false;                       // indicates that a filter was turned on internally (through code or another lookup)
		bool _bOverridesForAddMethod=false;					// indicates whether there are some overriding methods for the add method and we want to allow overrides (needed for order of precedence should a class also be set...)

		//Misc Vars
		string _strClassKey = string.Empty;
        int _lPreviousLookupID = IDNull;                    //Stores the previous lookup id in the event that account protection validation fails.
        #endregion

        //capture whether it is a new form
        private bool _bIsIDGForm = false;

	}
}
