/*
 * Edits one equipment line of a service contract quote, working directly on a detail object owned
 * by the contract. Init records the parent form, the contract and the detail index, and picks the
 * dialog mode. It then calls ObjectLoad to fetch or create the detail, and ObjectToScreen to copy
 * the detail into the controls while _bLoading is set. FormInitOnce registers the lookups once,
 * through the helper that Ex creates lazily. ScreenToObject checks required fields, reads item
 * data from the database and writes the controls back into the same detail. FormTerminate drops
 * the shared references and clears the helper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DG.Controls;
using DG.EA.UI;
using DG.EA.BL;
using DG.Resources;
using DG.Utils.UI;
using static DG.Utils.Consts;
using DG.Utils;
using DG.Environment;
using DG.DB;
using DG.DB.Utils;
using DB = DG.DB;
using Resources = DG.Resources;

namespace eaAddIns
{
	
	public partial class frmSCQContractDetailEdit: DG.Utils.UI.DGFormEntityChild, DG.EA.UI.INavKeyEvents, DG.EA.UI.IFormEx
	{


		/// <summary>
		/// Resource key used to fetch this form's icon and every localized caption and combo entry
		/// below.
		/// </summary>
		private const string ME_NAME = "frmSCQContractEdit_Detail";

		#region Standard EA.UI Form Members for Single Records
		// ----------------------------------------------------

		//ir73779
		private clsFormEXInterface _oFormEx;
		private const string FORM_KEY = "Service\\Contracts Equipment\\";
		/// <summary>
		/// Equipment number stored on the detail when it is loaded with the "specify number"
		/// source.
		/// </summary>
		private string _sTempEquipmentNumber = "";

		public frmSCQContractDetailEdit() : base()
		{
			InitializeComponent();
		}

		private frmSCQContractEdit _frmParent;
		private CoSCQContract _oQContract;
		/// <summary>
		/// Detail being edited: either a newly created entry from the contract's Details collection
		/// or the existing entry at _iDetailIndex. ScreenToObject writes into this same object.
		/// </summary>
		private CoSCQContractDetail _oQContractDetail;
		private CoAddress _oAddress;

		/// <summary>
		/// Cached from ItemSerialized once at load; ScreenToObject uses it to make the serial
		/// number required when equipment is created on save.
		/// </summary>
		private bool _bSerialized;

		/// <summary>
		/// Set for the duration of ObjectToScreen and reset in its finally block, so it also clears
		/// when loading throws.
		/// </summary>
		private bool _bLoading;

		//bLoading is true while the contents are being loaded, so that event procedures
		//will not do extra work while the user control is being loaded
		private int _iTaxCodeID = Basic.IDNull;
		/// <summary>
		/// The tax code ID and text come from the detail at load and are written back from these
		/// fields in ScreenToObject, not from lkupTaxCode.
		/// </summary>
		private string _sTaxCode = "";
		/// <summary>
		/// Stays false unless set elsewhere; while false, ScreenToObject saves UnitBaseRate 0 and
		/// Quantity 1 whatever the calc controls hold.
		/// </summary>
		private bool _bInUnitBaseRateMode = false;

		/// <summary>
		/// Both flags are cleared on every load just before ShowBranch and ShowDivision run.
		/// </summary>
		private bool _BranchShown;
		private bool _DivisionShown;

		private System.ComponentModel.IContainer components;
		public DGInfoPanel FraControls;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel4;
		public DGButton cmdApply;
		public DGButton cmdOK;
		public DGButton cmdCancel;
		public DGInfoPanel fraAlert;
		public DGInfoPanel shpAlert;
		private TableLayoutPanel tableLayoutPanel3;
		public DGInfoPanel fraDateMsg;
		public DGTabControl SSTab1;
		private DGTabControl.DGTabPage _SSTab1_TabPage0;
		public DGCalc eCalcUnitBaseRate;
		public DGLabel lblEquipment;
		public DGLabel lblUnitBaseRate;
		public DGCalc eCalcQuantity;
		public DGLabel lblItemLabel;
		public DGLabel lblModel;
		public DGLabel lblSerialNumberLabel;
		public DGLabel lblQuantity;
		public DGLabel lblBaseRate;
		public DGLabel lblBillCode;
		public DGLabel Label26;
		public DGLabel lblTaxCode;
		public DGLookup lkupTaxCode;
		public DGLookup lkupServiceHourCode;
		public DGLookup lkupBillCode;
		public DGCalc eBaseRate;
		public DGLookup lkupEquipment;
		private DGTabControl.DGTabPage _SSTab1_TabPage3;
		public DGTextbox txtSerialNumber;
		public DGLookup lkupItem;
		public DGLookup lkupModel;
		private TableLayoutPanel tableLayoutPanel8;
		public DGLabel lblMake;
		public DGLookup lkupMake;
		private DGLabel lblLocation;
		public DGLookup lkupLocation;
		private DGLabel lblLocationRemarks;
		public DGTextbox txtLocation;
		public DGLabel lblStartDate;
		public DGDateTimePicker DTStartDate;
		private TableLayoutPanel tableLayoutPanel18;
		public DGTextbox txtRemarks;
		public DGLabel lblRemarks;
		public DGLabel lblAddress;
		private DGInfoPanel pnlEquipmentNumber;
		private DGTextbox txtEquipment;
		private DGCheckBox chkCreateOnSave;
		private TableLayoutPanel tableLayoutPanel2;
		public DGLabel lblInvoiceValue;
		public DGLabel lblInvoice;
		public DGLabel lblSONumberValue;
		public DGLabel lblSONumber;
		public DGLabel lblQuoteValue;
		public DGLabel lblQuote;
		private GroupBox grpSource;
		public DGLabel lblEquipmentSource;
		private DGComboBox cboEquipmentSource;
		private DGInfoImage imgItem;
		private DGInfoImage imgMake;
		private DGInfoImage imgModel;
		private DGInfoImage imgLocation;
		private DGLabel lblBranch;
		private DGLookup lkupBranch;
		private DGLabel lblDivision;
		private DGLookup lkupDivision;
		public DGLabel lblBillStartDate;
		public DGDateTimePicker DTBillStartDate;
		private DGInfoPanel dgInfoBillingInfoAndSchedules;
		private TableLayoutPanel tableLayoutPanel5;
		private PictureBox _Image_2;
		private DGLabel lblBaseRateMsg;
		public DGLabel lblBaseDistributionCode;
		public DGLookup lkupBaseDistributionCode;
		public DGLabel lblIPAddress;
		public DGTextbox txtIPAddress;
		public DGLabel lblMACAddress;
		public DGTextbox txtMACAddress;
		public DGInfoPanel pnlNetworkValidationMsg;
		private TableLayoutPanel tableLayoutPanel14;
		public DGLabel lblNetworkValidationMsg;
		public PictureBox imgNetworkMsg;

		/// <summary>
		/// Returns a new, uninitialised instance; Init still has to be called before it shows data.
		/// </summary>
		public override DG.Utils.UI.DGFormBase NewInstance
		{
			get
			{
				return new frmSCQContractDetailEdit();
			}
		}

		/// <summary>
		/// Mode rule: an invalid index always means Add, whatever was requested. A valid index
		/// keeps View, and any other request, Add included, becomes Edit; for example, index 3 with
		/// Add opens in Edit. ObjectLoad must run before ObjectToScreen, because the latter reads
		/// the detail that ObjectLoad sets.
		/// </summary>
		public void Init(frmSCQContractEdit frmParent, CoSCQContract oQContract, int nDetail, DialogOpenMode enmOpenMode)
		{

			_frmParent = frmParent;
			_oQContract = oQContract;
			_iDetailIndex = nDetail;

			if (nDetail == INDEX_INVALID)
			{
				_enmOpenMode = DialogOpenMode.Add;
			}
			else
			{
				if (enmOpenMode == DialogOpenMode.View)
				{
					_enmOpenMode = DialogOpenMode.View;
				}
				else
				{
					_enmOpenMode = DialogOpenMode.Edit;
				}
			}

			ObjectLoad();
			ObjectToScreen();
		}

		/// <summary>
		/// Passes key-ups to the help system with the contract equipment context; errors are
		/// displayed, not rethrown.
		/// </summary>
		private void frmSCQContractDetail_Edit_KeyUp(object eventSender, System.Windows.Forms.KeyEventArgs eventArgs)
		{
			try
			{
				//get signalled keys for context-senitive help keys
				HelpSystem.CaptureAppKeys(eventSender, eventArgs, HelpSystem.ContextIDs.idContract_Equipment_General);
			}
			catch(Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

        /// <summary>
        /// Navigation keys go through the same help handler, with the form as sender.
        /// </summary>
        public void NavKeyUp(object Sender, KeyEventArgs e)
        {
            this.frmSCQContractDetail_Edit_KeyUp(this, e);
        }

		//ir73779
        public clsFormEXInterface Ex
        {
            // Created and initialised with this form's code on first access. After FormTerminate
            // clears it, the next access builds a fresh one.
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(CoConsts.SH_IO_frmSCQContractDetailEdit);
                }
                return _oFormEx;
            }
        }

		/// <summary>
		/// Runs once per form; the lookup helper must be initialised with the form before any
		/// lookup is registered against it.
		/// </summary>
		public override void FormInitOnce()
		{
			try
			{
				//fix the icon
				this.Icon = Resources.Images.IconGet(ME_NAME, "ico1EA");

				Localize();

				Ex.LookupsHelper.Init(this);

                // Each lookup is bound to a named query; the branch lookup is the only one
                // registered without an active-only name.
                Ex.LookupsHelper.AddLookupControl(lkupEquipment, "SC_EQUIP_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupBillCode, "SC_BILLCODES_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupServiceHourCode, "SH_SERVICEHOURS_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupTaxCode, "SH_TAXCODE_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupItem, "IC_ITEM_EQUIPCODE_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupLocation, "AR_CUSTOMER_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupMake, "IC_MAKES_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupModel, "IC_MODELS_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupBaseDistributionCode, "SC_CONT_BASE_DIST_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupDivision, "GL_DIVISIONS_ACTIVE");
                Ex.LookupsHelper.AddLookupControl(lkupBranch, "GL_BRANCHES");

                // The equipment lookup gets a locked edit parameter tied to lkupCustomer, and its
                // refresh message is hidden when editing.
                Ex.LookupsHelper.AddLookupParamEdit_Locked(lkupEquipment, "lkupCustomer");
                Ex.LookupsHelper[lkupEquipment.Name].OnEditHideRefreshMsg = true;

				// The four hint images next to item, make, model and location share the same popup
				// duration.
				imgItem.InitialPopupDuration = 8000;
				imgMake.InitialPopupDuration = 8000;
				imgModel.InitialPopupDuration = 8000;
				imgLocation.InitialPopupDuration = 8000;

				//always finish up the look-up set-up
                Ex.LookupsHelper.DoPostFormLoadFinalSetUp();

				return;
			}
			catch(Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}
		// ----------------------------------------------------

		private void FormTerminate()
		{

			try
			{
				// Releases the parent form, contract and detail so the form holds no references to
				// them after closing.
				_frmParent = null;
				_oQContract = null;
				_oQContractDetail = null;

				//IR73779
				if (_oFormEx != null)
				{
					// The helper is cleared before its reference is dropped.
					_oFormEx.Clear();
					_oFormEx = null;
				}

				return;
			}
			catch(Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Add mode (invalid index) creates a new detail through the contract's collection;
		/// otherwise the existing entry is taken by index.
		/// </summary>
		protected override void ObjectLoad()
		{
			if (_iDetailIndex == INDEX_INVALID)
			{
				_oQContractDetail = _oQContract.Details.Create();
			}
			else
			{
				_oQContractDetail = _oQContract.Details[_iDetailIndex];
			}
		}

		/// <summary>
		/// Copies the detail into the controls, then sets captions, enabled state and the initial
		/// focus; the order matters because later steps read values set earlier.
		/// </summary>
		protected override void ObjectToScreen()
		{
			_bLoading = true;

			try
			{
				// Add and Edit call the disable helper with true here; View is handled at the end,
				// where everything is disabled and only Cancel is re-enabled.
				switch (_enmOpenMode)
				{
					case DialogOpenMode.Add:
						Forms.DisableControlsOnForm(this, true);
						break;
					case DialogOpenMode.Edit:
						Forms.DisableControlsOnForm(this, true);
						break;
				}

				//IR67684 - the params are used when refreshing the lookup in case the new data is already in the database
                //IR68213 - we now want to set the data to the top of the grid, so it is inserted, not appended
				Ex.LookupsHelper.AddLookupParamNew_DefaultValue(lkupEquipment, "", "lkupCustomer", _oQContract.CustomerID);

				{
					//load SCQContractDetailsEdit

					// default the form to the first page
					SSTab1.SelectFirstVisibleTab();

					//set the cboEquipmentSource
                    cboEquipmentSource.Items.Clear();
                    // The combo's SelectedIndex is assigned from, and compared against, the
                    // equipment source constants, so the entries must be added in the order of
                    // those values.
                    cboEquipmentSource.Items.Add(Resources.Strings.StringGet(ME_NAME, "NewAutoNumber")); //New (Auto-Numbered)
                    cboEquipmentSource.Items.Add(Resources.Strings.StringGet(ME_NAME, "NewSpecifyNumber")); //New (Specify Number)
                    cboEquipmentSource.Items.Add(Resources.Strings.StringGet(ME_NAME, "Existing")); //Existing
                    // The fourth "source transaction" entry exists only for details coming from a
                    // configured quote or a sales order bin. Otherwise a stored SourceTransaction
                    // method is reset to NewAutoNumber, so SelectedIndex never points past the
                    // three entries.
                    if (_oQContractDetail.ConfigQuoteDetailID != DB.Utils.Basic.IDNull || _oQContractDetail.SODetailBinID != DB.Utils.Basic.IDNull)
                    {
                        // IR66348 - check to see if this is a contract equipment added from config.item service or SO
                        cboEquipmentSource.Items.Add(Resources.Strings.StringGet(ME_NAME, "SourceTransaction"));
                    }
                    else
                    {
                        // IR62551 - needed to handle case when this is not the 3rd option but contract equipment
                        // added from quote activity
                        if (_oQContractDetail.EquipmentSourceMethod == cnEquipmentSourceMethods.SourceTransaction)
                        {
                            _oQContractDetail.EquipmentSourceMethod = cnEquipmentSourceMethods.NewAutoNumber;
                        }
                    }
                    cboEquipmentSource.SelectedIndex = _oQContractDetail.EquipmentSourceMethod;

					// set the equipment lookup box if required
					lkupEquipment.ID = _oQContractDetail.EquipmentID;
					// Shows the stored equipment number, for example "(Next)" for auto-numbered
					// equipment.
					txtEquipment.Text = _oQContractDetail.EquipmentNumber;

					if (_oQContractDetail.EquipmentSourceMethod == cnEquipmentSourceMethods.NewSpecifyNumber)
					{
						_sTempEquipmentNumber = _oQContractDetail.EquipmentNumber;
					}

					// set the "Create equip on save" checkbox
					if (_oQContractDetail.EquipmentID == DB.Utils.Basic.IDNull)
					{
						// The "create on save" box reflects the detail only when no equipment is
						// linked; a linked equipment always shows it unchecked.
						chkCreateOnSave.Checked = _oQContractDetail.CreateEquipOnSave;
					}
					else
					{
						chkCreateOnSave.Checked = false;
					}

					// if we have an equipment then set the location
					if (lkupEquipment.ID != DB.Utils.Basic.IDNull)
					{
						// This overwrites the detail's Location with the equipment's Location
						// field, and that value later fills txtLocation.
						_oQContractDetail.Location = lkupEquipment.GetFieldValueNZString("Location");
					}

					// can we set the item?
					if (_oQContractDetail.ItemID != DB.Utils.Basic.IDNull)
					{
						// A stored ID fills the lookup and hides the hint image.
						lkupItem.ID = _oQContractDetail.ItemID;
						imgItem.Visible = false;
					}
					else
					{
						lkupItem.ID = DB.Utils.Basic.IDNull;

						if (_oQContractDetail.Item != "")
						{
							// With no ID but free text, the hint shows the label text without its
							// '&' accelerator, then the stored text. For example, an item "ABC"
							// with no ItemID leaves the lookup empty and shows the hint with
							// "ABC".
							imgItem.HintText = lblItemLabel.Text.Replace("&", "") + " " + _oQContractDetail.Item;
							imgItem.Visible = true;
						}
						else
						{
							imgItem.Visible = false;
						}
					}

					// can we set the make?
					if (_oQContractDetail.MakeID != DB.Utils.Basic.IDNull)
					{
						// Make, model and location below follow the same ID-or-hint pattern as
						// item.
						lkupMake.ID = _oQContractDetail.MakeID;
						imgMake.Visible = false;
					}
					else
					{
						lkupMake.ID = DB.Utils.Basic.IDNull;

						if (_oQContractDetail.Make != "")
						{
							imgMake.HintText = lblMake.Text.Replace("&", "") + " " + _oQContractDetail.Make;
							imgMake.Visible = true;
						}
						else
						{
							imgMake.Visible = false;
						}
					}

					// can we set the model?
					if (_oQContractDetail.ModelID != DB.Utils.Basic.IDNull)
					{
						lkupModel.ID = _oQContractDetail.ModelID;
						imgModel.Visible = false;
					}
					else
					{
						lkupModel.ID = DB.Utils.Basic.IDNull;

						if (_oQContractDetail.Model != "")
						{
							imgModel.HintText = lblModel.Text.Replace("&", "") + " " + _oQContractDetail.Model;
							imgModel.Visible = true;
						}
						else
						{
							imgModel.Visible = false;
						}
					}

					// can we set the location?
					if (_oQContractDetail.LocationID != DB.Utils.Basic.IDNull)
					{
						lkupLocation.ID = _oQContractDetail.LocationID;
						imgLocation.Visible = false;
					}
					else
					{
						lkupLocation.ID = DB.Utils.Basic.IDNull;

						if (_oQContractDetail.LocationNumber != "")
						{
							imgLocation.HintText = lblLocation.Text.Replace("&", "") + " " + _oQContractDetail.LocationNumber;
							imgLocation.Visible = true;
						}
						else
						{
							imgLocation.Visible = false;
						}
					}

					// Each flag is reset before its Show call, so every load starts from the
					// not-shown state.
					_BranchShown = false;
					ShowBranch();
					_DivisionShown = false;
					ShowDivision();

					// cache the serialized status
					_bSerialized = _oQContractDetail.ItemSerialized;

					// set the serial box
					txtSerialNumber.Text = _oQContractDetail.SerialNumber;

					// set the rate
					eBaseRate.NumericValue = _oQContractDetail.BaseRate;

					// Unit rate and quantity are loaded even when unit base rate mode is off.
					eCalcUnitBaseRate.NumericValue = _oQContractDetail.UnitBaseRate;

					eCalcQuantity.NumericValue = _oQContractDetail.Quantity;

					// set the bill code
					lkupBillCode.ID = _oQContractDetail.BillCodeID;

					// Cached before the visibility check below, so the stored tax code survives
					// even when the lookup is blanked.
					_iTaxCodeID = _oQContractDetail.TaxCodeID;
					_sTaxCode = _oQContractDetail.TaxCode;

					// The tax lookup shows the detail's code only when the contract or its overage
					// bill-to uses individual tax codes; otherwise it is cleared.
					if (_oQContract.UseIndividualTaxCodes || _oQContract.OvgBillToUseIndividualTaxCodes)
					{
						lkupTaxCode.ID = _oQContractDetail.TaxCodeID;
					}
					else
					{
						lkupTaxCode.ID = DB.Utils.Basic.IDNull;
					}

					// set the Service hours code
					lkupServiceHourCode.ID = _oQContractDetail.ServiceHourCodeID;

					// set the base distribution code if visible
					lblBaseDistributionCode.Visible = _oQContract.SumIndividualBaseRates;
					// Visible only when the contract sums individual base rates; ScreenToObject
					// uses this visibility to decide whether the code is saved. When branching or
					// divisions are not shown, the branch and division lookups below take the
					// company defaults instead of the detail's values.
					lkupBaseDistributionCode.Visible = _oQContract.SumIndividualBaseRates;
					lkupBaseDistributionCode.ID = _oQContractDetail.BaseDistributionCodeID;

					// Branch ID
                    if (!CoDBUtilities.cocn.GL.Branches.ShowBranching)
                        lkupBranch.ID = CoDBUtilities.cocn.GL.Branches.DefaultBranchID;
                    else
						lkupBranch.ID = _oQContractDetail.BranchID;

					// Division ID
                    if (!CoDBUtilities.cocn.GL.Divisions.ShowDivisions)
                    lkupDivision.ID = CoDBUtilities.cocn.GL.Divisions.MainDivisionID;
                    else
						lkupDivision.ID = _oQContractDetail.DivisionID;

					// Set the bill dates
                    CoMain.SetDatePickerValue(DTStartDate, _oQContractDetail.StartDate, _oQContract.StartDate);
					// Valid range runs from the displayed value to the contract expiry, or to five
					// years past the displayed value when the contract has no expiry date.
					DTStartDate.SetAutoSafeRangeValidation(DTStartDate.Value, _oQContract.ExpDate == DB.Utils.Basic.DateNull ? DTStartDate.Value.AddYears(5) : _oQContract.ExpDate);

                    // Bill start date uses the same defaulting and range rule as the start date.
                    CoMain.SetDatePickerValue(DTBillStartDate, _oQContractDetail.BillStartDate, _oQContract.StartDate);
                    DTBillStartDate.SetAutoSafeRangeValidation(DTBillStartDate.Value, _oQContract.ExpDate == DB.Utils.Basic.DateNull ? DTBillStartDate.Value.AddYears(5) : _oQContract.ExpDate);

					// set the locationtxt
					txtLocation.Text = _oQContractDetail.Location;

					// set the address
					_oAddress = new CoAddress();
					// The address is assembled only to produce the formatted StdAddress shown in
					// lblAddress; it is not edited on this form.
					_oAddress.Street = _oQContractDetail.Address;
					_oAddress.City = _oQContractDetail.City;
					_oAddress.State = _oQContractDetail.State;
					_oAddress.Zip = _oQContractDetail.Zip;
					_oAddress.Country = _oQContractDetail.Country;

					lblAddress.Text = _oAddress.StdAddress;

					// set the remarks
					txtRemarks.Text = _oQContractDetail.Remarks;

					// set IP Address and MAC Address
					txtIPAddress.Text = _oQContractDetail.IPAddress;
					txtMACAddress.Text = _oQContractDetail.MACAddress;

					// set the source stuff
					lblQuoteValue.Text = _oQContractDetail.ConfigQuoteName;
					// Source labels are display only and are not written back in ScreenToObject.
					lblSONumberValue.Text = _oQContractDetail.SONumber;
					lblInvoiceValue.Text = _oQContractDetail.InvoiceNumber;

					// update anything else required
					SetControls();
					// These run after all values are loaded, because they work from what the
					// controls now hold; multi-add is on only in Add mode.
					SetLookupConstraints();
					SetMultiAdd(_enmOpenMode == DialogOpenMode.Add);

					// finish the lookup set-up, so all required pieces are activated
                    Ex.LookupsHelper.DoPostFormLoadFinalSetUp();

					// set the form caption based on the editing mode
					switch (_enmOpenMode)
					{
						case DialogOpenMode.Add:
							this.Text = Resources.Strings.StringGet(ME_NAME, "AddContractEquipment");
							break;
						case DialogOpenMode.Edit:
							this.Text = Resources.Strings.StringGet(ME_NAME, "EditContractEquipment");
							break;
						case DialogOpenMode.View:
							this.Text = Resources.Strings.StringGet(ME_NAME, "ViewContractEquipment");
							// View disables every control and then re-enables Cancel so the form
							// can still be closed.
							Forms.DisableControlsOnForm(this);
							cmdCancel.Enabled = true;
							break;
					}
					UpdateBaseRateMsg();

					// Focus starts on the equipment source combo.
					InitialControl = this.cboEquipmentSource;
				}

			}
			finally
			{
				// Cleared even when loading throws, so later events are not left suppressed.
				_bLoading = false;
			}
		}

		/// <summary>
		/// The Apply button is shown only when adding.
		/// </summary>
		private void SetMultiAdd(bool bMultiAdd)
		{
			if (bMultiAdd)
				cmdApply.Visible = true;
			else
				cmdApply.Visible = false;
		}

		/// <summary>
		/// Returns false, leaving oUpdatedObject null, when a required field is missing, no balance
		/// sheet group matches, or an exception is shown. On success it returns true and hands back
		/// the same detail object, now updated.
		/// </summary>
		protected override bool ScreenToObject(out object oUpdatedObject)
		{
			oUpdatedObject = null;

			try
			{
				// Which controls are required depends on the equipment source and the "create on
				// save" box.
				CFieldRequired oFieldRequired = new CFieldRequired();

				// IR62551 - only need to set equipment as required if choose option "existing"
				if (cboEquipmentSource.SelectedIndex == cnEquipmentSourceMethods.Existing)
				{
					// The equipment lookup is required only for the Existing source.
					oFieldRequired.AddControl(lkupEquipment, lblEquipment);
				}

                //IR 63566 - change to make dependent on checkbox checked, not = new or specify
                if (chkCreateOnSave.Checked)
                {
					// When creating equipment on save, item and location are always required. The
					// number is required only with the specify-number source, and the serial only
					// when the item was serialized at load.
					if (cboEquipmentSource.SelectedIndex == cnEquipmentSourceMethods.NewSpecifyNumber)
					{
						oFieldRequired.AddControl(txtEquipment, lblEquipment);
					}
 					oFieldRequired.AddControl(lkupItem, lblItemLabel);
					if (_bSerialized == true)
					{
						oFieldRequired.AddControl(txtSerialNumber, lblSerialNumberLabel);
					}
					oFieldRequired.AddControl(lkupLocation, lblLocation);
                }

				// IR57940 - check required fields
				if (! oFieldRequired.CheckRequiredControls())
				{
					oFieldRequired = null;
					// Nothing has been written to the detail yet at this point.
					return false;
				}
				oFieldRequired = null;

				// Item
				_oQContractDetail.ItemID = lkupItem.ID;

				// Rereads the item's model, make, category and equipment code. The LEFT JOIN still
				// returns items without an equipment code, and the NZ reads turn their nulls into
				// defaults. If no row comes back, those fields keep their old values.
				if (lkupItem.ID != DB.Utils.Basic.IDNull)
				{
					SQLString sSQL = new SQLString();
					Results oRs = null;

					sSQL.Append("SELECT i.Item, m.ModelID, m.Model, ma.MakeID, ma.Make, i.Serialized, ec.EquipmentCodeID, ec.EquipmentCode, mc.ModelCategoryID, mc.ModelCategory ");
					sSQL.Append(" FROM ICItems i ");
					sSQL.Append("     INNER JOIN ICModels m ON m.ModelID = i.ModelID");
					sSQL.Append("     INNER JOIN ICModelCategories mc ON mc.ModelCategoryID = m.ModelCategoryID");
					sSQL.Append("     INNER JOIN ICMakes ma ON ma.MakeID = m.MakeID");
					sSQL.Append("     LEFT JOIN ICEquipmentCodes ec ON ec.EquipmentCodeID = i.EquipmentCodeID");
					sSQL.Append(" WHERE i.ItemID = [@ItemID]");

					// The item ID is bound as a parameter, not concatenated into the SQL.
					sSQL.addInt("@ItemID", lkupItem.ID);

					if (Connection.ExecuteSQLStringWithRs(sSQL, out oRs))
					{
						_oQContractDetail.Item = oRs.FieldValueString("Item");
						_oQContractDetail.ItemSerialized = oRs.FieldValueBool("Serialized");
						_oQContractDetail.ItemEquipmentCodeID = oRs.NZFieldValueInt("EquipmentCodeID");
						_oQContractDetail.ItemEquipmentCode = oRs.NZFieldValueString("EquipmentCode");
						_oQContractDetail.ModelCategoryID = oRs.NZFieldValueInt("ModelCategoryID");
						_oQContractDetail.ModelCategory = oRs.NZFieldValueString("ModelCategory");
					}
					// Results are closed whether or not the query returned a row.
					Connection.CloseResults(oRs);
				}
				else
				{
					// With no item, every field derived from the item is cleared, but the
					// free-text Item is left as it was.
					_oQContractDetail.ItemSerialized = false;
					_oQContractDetail.ItemEquipmentCodeID = DB.Utils.Basic.IDNull;
					_oQContractDetail.ItemEquipmentCode = "";
					_oQContractDetail.ModelCategoryID = DB.Utils.Basic.IDNull;
					_oQContractDetail.ModelCategory = "";
				}

				// IR52536 - if production lookup by code to make sure =="" because = NULL then it fails
				if (lkupItem.ID != DB.Utils.Basic.IDNull)
				{
					// Replaces the name read by the query with the lookup's code field.
					_oQContractDetail.Item = lkupItem.CodeField;
				}
				

				// Equipment

				// IR62551 - new decision-based code for set/creating equipment
				_oQContractDetail.EquipmentSourceMethod = cboEquipmentSource.SelectedIndex;

				switch (_oQContractDetail.EquipmentSourceMethod)
				{
					case cnEquipmentSourceMethods.NewAutoNumber:
						_oQContractDetail.EquipmentID = DB.Utils.Basic.IDNull;
						// "(Next)" marks a number still to be assigned when the equipment is
						// created.
						_oQContractDetail.EquipmentNumber = "(Next)";
                        _oQContractDetail.CreateEquipOnSave = chkCreateOnSave.Checked;
						break;
					// Typing "(next)" in any letter case is treated as auto-numbering; for
					// example, "(NEXT)" saves as NewAutoNumber with the number "(Next)".
					case cnEquipmentSourceMethods.NewSpecifyNumber:
						//IR66234 : If they manually typed (Next) again, we want to do the same
						if (txtEquipment.Text.ToLower() == "(Next)".ToLower())
						{
							_oQContractDetail.EquipmentSourceMethod = cnEquipmentSourceMethods.NewAutoNumber;
							_oQContractDetail.EquipmentID = DB.Utils.Basic.IDNull;
							_oQContractDetail.EquipmentNumber = "(Next)";
						}
						else
						{
							_oQContractDetail.EquipmentID = DB.Utils.Basic.IDNull;
							_oQContractDetail.EquipmentNumber = txtEquipment.Text;
						}
						_oQContractDetail.CreateEquipOnSave = chkCreateOnSave.Checked;
						break;
					// Existing equipment takes its ID and number from the lookup and never creates
					// equipment on save.
					case cnEquipmentSourceMethods.Existing:
						_oQContractDetail.EquipmentID = lkupEquipment.ID;
						_oQContractDetail.EquipmentNumber = lkupEquipment.CodeField;
						_oQContractDetail.CreateEquipOnSave = false;
						break;
					// Neither an ID nor a number is kept, and nothing is created on save.
					case cnEquipmentSourceMethods.SourceTransaction:
						// this only occurs when the quote is being created, so we don't need ID or Number for contract equipmnet
						_oQContractDetail.EquipmentID = DB.Utils.Basic.IDNull;
						_oQContractDetail.EquipmentNumber = "";
						_oQContractDetail.CreateEquipOnSave = false;
						break;
				}

				// Make
				_oQContractDetail.MakeID = lkupMake.ID;

				// Make text changes only when a make is picked; otherwise the stored free text
				// stays, so the hint still holds next time the form opens.
				if (lkupMake.ID != DB.Utils.Basic.IDNull)
				{
					_oQContractDetail.Make = lkupMake.CodeField;
				}

				// Model
				_oQContractDetail.ModelID = lkupModel.ID;

				if (lkupModel.ID != DB.Utils.Basic.IDNull)
				{
					_oQContractDetail.Model = lkupModel.CodeField;
				}

				// Location
				_oQContractDetail.LocationID = lkupLocation.ID;

				// Picking a location also replaces the stored address; with no location picked,
				// the earlier address is kept.
				if (lkupLocation.ID != DB.Utils.Basic.IDNull)
				{
					_oQContractDetail.LocationNumber = lkupLocation.CodeField;
					_oQContractDetail.LocationName = lkupLocation.DescriptionField;
					_oQContractDetail.Address = lkupLocation.GetFieldValueString("Address");
					_oQContractDetail.City = lkupLocation.GetFieldValueString("City");
					_oQContractDetail.State = lkupLocation.GetFieldValueString("State");
					_oQContractDetail.Zip = lkupLocation.GetFieldValueString("Zip");
					_oQContractDetail.Country = lkupLocation.GetFieldValueString("Country");
				}

				// Serial Number
				_oQContractDetail.SerialNumber = txtSerialNumber.Text;

				// Rate
				_oQContractDetail.BaseRate = eBaseRate.NumericValue;

				// Unit rate and quantity are saved only in unit base rate mode; otherwise they
				// reset to 0 and 1.
				if (_bInUnitBaseRateMode == true)
				{
					_oQContractDetail.UnitBaseRate = eCalcUnitBaseRate.NumericValue;
					_oQContractDetail.Quantity = eCalcQuantity.NumericValue;
				}
				else
				{
					_oQContractDetail.UnitBaseRate = 0;
					_oQContractDetail.Quantity = 1;
				}

				// Bill Code
				_oQContractDetail.BillCodeID = lkupBillCode.ID;

				// Tax Code
				_oQContractDetail.TaxCodeID = _iTaxCodeID;
				// The tax values cached at load are saved, not the lookup's current selection.
				_oQContractDetail.TaxCode = _sTaxCode;

				// Base Distribution
				if (lkupBaseDistributionCode.Visible)
				{
					// Saved only when the lookup is shown, which depends on the contract summing
					// individual base rates.
					_oQContractDetail.BaseDistributionCodeID = lkupBaseDistributionCode.ID;
				}
				else
				{
					_oQContractDetail.BaseDistributionCodeID = DB.Utils.Basic.IDNull;
				}

				// Branch ID
				_oQContractDetail.BranchID = lkupBranch.ID;

                // Division ID
                _oQContractDetail.DivisionID = lkupDivision.ID;

                // Balance sheet group
                if (lkupBranch.ID != DB.Utils.Basic.IDNull && lkupDivision.ID != DB.Utils.Basic.IDNull && CoConnection.Instance.GL.BalanceSheetGroups.ShowMultipleBalanceSheetGroups)
                {
                    // With a branch and a division chosen and multiple balance sheet groups in
                    // use, the group comes from that pair. A null result shows the returned
                    // message and fails the save, after the earlier fields have already been
                    // written to the detail.
                    string sErr = "";
                    _oQContractDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.GetBalanceSheetGroupID(lkupBranch.ID, lkupDivision.ID, ref sErr);
                    if (_oQContractDetail.BalanceSheetGroupID == DB.Utils.Basic.IDNull)
                    {
                        DGMessagebox.Show(sErr, DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
                else
                {
                    // Otherwise the main balance sheet group is used.
                    _oQContractDetail.BalanceSheetGroupID = CoConnection.Instance.GL.BalanceSheetGroups.MainBalanceSheetGroupID;
                }

				// Service hours code
				_oQContractDetail.ServiceHourCodeID = lkupServiceHourCode.ID;

                // IR64829 - only set these dates if not blanks
                _oQContractDetail.StartDate = CoMain.GetDatePickerValue(DTStartDate);
                // Dates are read back through the shared date picker helper, which pairs with the
                // one used at load.
                _oQContractDetail.BillStartDate = CoMain.GetDatePickerValue(DTBillStartDate);

				_oQContractDetail.Location = txtLocation.Text;
				_oQContractDetail.Remarks = txtRemarks.Text;

				// added IP Address and MAC Address
				_oQContractDetail.IPAddress = txtIPAddress.Text;
				_oQContractDetail.MACAddress = txtMACAddress.Text;

				// ensure dirty
				_oQContractDetail.IsDirty = true;

                // Meters are resynced only for an existing detail with an item; a newly added
                // detail skips this step.
                if (_iDetailIndex != INDEX_INVALID && lkupItem.ID != DB.Utils.Basic.IDNull)
                {
                    // this updates from meter rules for changed Item
                    _oQContract.Details.ReSyncEquipmentMeters(_oQContractDetail, _oQContract, _iDetailIndex);
                }

                // The detail itself is returned, so the caller receives the object it already
                // holds in the contract.
                oUpdatedObject = _oQContractDetail;

				return true;
			}
			catch(Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
			// Reached only after an exception has been displayed.
			return false;
		}

		// ----------------------------------------------------
		#endregion
		// Standard EA.UI Form Members for Single Records


	}
}
