/*
 * Edits contract records (SCQContracts) in a Windows Forms entity form and supplies list-level
 * commands for them. The form keeps its contract, address, customer and row-selection state in
 * fields, and creates three child edit forms only when they are first needed, hooking each one to
 * this form for navigation. GetFormCapsEx builds the extra toolbar commands. OtherCommand stores
 * the calling parent form and routes the chosen command key to its handler; the bulk handlers read
 * that stored parent. Bulk delete and bulk equipment creation run their database work on a worker
 * thread while the UI thread pumps events behind a wait form, then rethrow any worker exception on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DG.Common.Utils.TrackedThreads;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.EA.UI;
using DG.Resources;
using DG.Utils;
using DG.Utils.Net;
using DG.Utils.UI;
using DG.Utils.ProgressIndicatorUtils;

namespace eaAddIns
{
	public partial class frmSCQContractEdit : DGFormEntity, IDGFormEntityNavParent, IFormEx, CustomBoundList<CoSCQContractDetail>.ICustomBoundListCallback, CustomBoundList<CoSCQContractDetailMeter>.ICustomBoundListCallback, CustomBoundList<CoSCQContractMeterGroup>.ICustomBoundListCallback
	{
		#region CONSTANTS / VARIABLES

		/// <summary>
		/// Key under which every localized string in this form is looked up.
		/// </summary>
		private const string ME_NAME = "frmSCQContractEdit";
		private bool _bLoading;
		private clsFormEXInterface _oFormEx;
		private CoSCQContract _oQContract;
		private const string FORM_KEY = "Service\\QContracts\\";
		private bool _bDeptReq;
		private bool _bReqTaxCode;
		/// <summary>
		/// Both selection indexes start at Consts.INDEX_INVALID rather than at a real row index.
		/// </summary>
		private int _SelectedQContractDetailIndex = Consts.INDEX_INVALID;
		private int _SelectedQContractMeterGroupIndex = Consts.INDEX_INVALID;
		private bool _BranchShown;
		private bool _DivisionShown;
		private bool _bContractCodeAllowsAccruals;
		private CoAddress _oAddress;
		private bool _bStartDateChanged;
		private bool _bTaxExemptCodeRequired;
		/// <summary>
		/// Customer ID and base bill date start at the library's null markers Basic.IDNull and
		/// Basic.DateNull, not at 0 or DateTime.MinValue.
		/// </summary>
		private int _lCustomerID = Basic.IDNull;
		private string _strTitleCaption = "";
		private DateTime _dBaseToBillDate = Basic.DateNull;

		private CoCollection<CoSCQContractDetail> _oRemovedDetails;
		/// <summary>
		/// Page positions within tabMain, numbered from zero in tab order.
		/// </summary>
		private const int TAB_BASE = 0;
		private const int TAB_EQUIPMENT = 1;
		private const int TAB_METER = 2;
		private const int TAB_MISC = 3;
		private const int TAB_BILLING = 4;
		private const int TAB_REMARKS = 5;
		private const int TAB_NOTES = 6;

		private const int MISC_BILL_BASE = 0;
		private const int MISC_BILL_OVG = 1;
		private const int MISC_BILL_BASE_OR_OVG = 2;

		private string _strMeterGroupBaseRateMsg = "";

		/// <summary>
		/// Backing fields for the child edit forms; read them through frmDetail, frmMeterGroup and
		/// frmMeter so each form is hooked to this one before use.
		/// </summary>
		private frmSCQContractDetailEdit _frmDetail;
		private frmSCQContractMeterGroupEdit _frmMeterGroup;
		private frmSCQContractMeterEdit _frmMeter;

		private List<bool> _TabsThatNeedToBeRefreshed = new List<bool>();

		/// <summary>
		/// Bound lists for equipment details, their meters and meter groups; this form implements
		/// each list's ICustomBoundListCallback interface.
		/// </summary>
		private CustomBoundList<CoSCQContractDetail> lstEquipment;
		private CustomBoundList<CoSCQContractDetailMeter> lstMeters;
		private CustomBoundList<CoSCQContractMeterGroup> lstMeterGroups;

		private int iBasePreBilling_PopulatecboPreBill;
		private int iBaseRatePeriod_PopulatecboBaseRatePeriodType;
		#endregion

		#region CONTROLS

		private System.ComponentModel.IContainer components;
		private DGTabControl tabMain;
		private DGTabControl.DGTabPage tabMainEquipment;
		private DGTabControl.DGTabPage tabMainBillingContact;
		private DGTabControl.DGTabPage tabMainBase;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private DGLabel lblCustomer;
		private DGLabel lblContractType;
		private DGLabel lblContractBillCode;
		public DGDateTimePicker dtpExpiration;
		private DGLabel lblDescription;
		public DGLookup lkupCustomer;
		public DGLookup lkupContractCode;
		public DGDateTimePicker dtpStart;
		public DGLookup lkupBillCode;
		private DGLabel lblStartDate1;
		private DGLabel lblExpirationDate1;
		private DGTextbox txtDescription;
		public DGCheckBox chkRenewable;
		private DGLabel lblRenewalCycle;
		public DGLookup lkupRenewalCycle;
		private TableLayoutPanel fraInstallment;
		private TableLayoutPanel _fraBillingType_0;
		private DGLabel lblBillDateBaseValue;
		public DGComboBox cboPreBill;
		public DGCalc calcBasePreBilling;
		public DGCheckBox chkBaseArrears;
		private DGDividerLabel lblBaseRates;
		public DGCheckBox chkSumIndividualBaseRates;
		public DGLabel lblBaseRateOf;
		public DGDateTimePicker dtpBaseStart;
		public DGLookup lkupBaseBillingCycle;
		public DGLabel lblBaseNextBill;
		public DGCalc calcBaseRate;
		public DGLabel lblEndDate;
		public DGLabel lblEvery;
		public DGCalc calcBaseRatePeriod;
		public DGLabel lblBaseBC;
		public DGLabel lblStartDate;
		private DGLabel lblBillingOnBase;
		public DGLabel lblBasePrebill;
		private TableLayoutPanel _fraBillingType_1;
		private DGLabel lblOverageNextBill;
		private DGLabel lblOverageEndDate;
		private DGLabel lblBillDateOverageValue;
		private DGLabel lblBillingOnOverage;
		private DGDividerLabel lblOverages;
		private DGLabel lblOverageStart;
		private DGLabel lblOverageCycle;
		public DGLookup lkupOverageBillingCycle;
		public DGDateTimePicker dtpOverageStart;
		private TableLayoutPanel tableLayoutPanel4;
		public DGButton cmdApply;
		public DGButton cmdCancel;
		public DGButton cmdOK;
		private DGTabControl.DGTabPage tabMainMeters;
		private TableLayoutPanel tableLayoutPanel9;
		private SplitContainer splitContainer2;
		private TableLayoutPanel tableLayoutPanel10;
		private DGLabel lblMeters;
		private TableLayoutPanel tableLayoutPanel14;
		public DGButton cmdMeterGroupRemove;
		public DGButton cmdMeterGroupAdd;
		public DGButton cmdMeterGroupEdit;
		private DGLabel lblMeterGroups;
		private TableLayoutPanel tableLayoutPanel5;
		private DGLabel lblEquipment;
		private TableLayoutPanel tableLayoutPanel7;
		public DGButton cmdEquipmentEdit;
		public DGButton cmdEquipmentAdd;
		public DGButton cmdEquipmentRemove;
		public DGButton cmdCreateContract;
		private DGLabel lblContractNumber;
		public DGTextbox txtContractMajor;
		private DGTabControl.DGTabPage tabMainRemarks;
		private TableLayoutPanel tableLayoutPanel11;
		public DGPanel fraRemarkLengthWarning;
		private DGLabel lblTextCutOff;
		private PictureBox _Image_2;
		public DGTextbox txtOneTimeRemark;
		private DGLabel lblOneTimeRemark;
		public DGTextbox txtRemarks;
		private DGLabel lblRecurringRemark;
		private DGTabControl.DGTabPage tabMainMisc;
		private TableLayoutPanel tableLayoutPanel3;
		private DGDividerLabel lblMiscCharge;
		public DGTextbox txtMiscChargeDescription;
		public DGCheckBox chkEnableUsageAlert;
		private DGLabel lblMiscChargeDescription;
		private DGLabel lblMiscChargeAmount;
		private DGDividerLabel lblItemUsageAlerts;
		private DGLabel lblMiscChargeGLAccount;
		private DGLabel lblMiscChargeDepartment;
		public DGLookup lkupAdjCode;
		private DGLabel lblMiscChargeTaxAs;
		public DGLabel lblAdjCodeCaption;
		public DGCheckBox chkPoolItemUsage;
		private DGLabel lblBillWith;
		public DGComboBox cboBillWith;
		public DGLookup lkupServiceHourCode;
		public DGLabel lblServiceHours;
		private DGDividerLabel lblCoverageHours;
		private TableLayoutPanel tableLayoutPanel13;
		public DGTextbox txtPONumber;
		private DGLabel lblBlanketPO;
		public DGTextbox txtLeaseSchedule;
		private DGLabel lblSalesRep;
		public DGLookup lkupJob;
		private DGLabel lblLeaseScheduleNumber;
		private DGLabel lblJob;
		private DGPanel shpBillingContact;
		public DGCheckBox chkTaxable;
		private DGLabel lblTerms;
		public DGCheckBox chkGroupInvoices;
		public DGCheckBox chkBill;
		public DGLookup lkupTaxCode;
		public DGLookup lkupBillGroup;
		public DGLookup lkupBranch;
		private DGLabel lblBillingGroup;
		private DGLabel lblTaxCode;
		public DGCheckBox chkUseIndividualTaxCodes;
		public DGLookup lkupTerms;
		public DGLookup lkupSalesRep;
		public DGLabel lblBranch;
		private DGPanel shpContact;
		public DGLabel lblChargeMethod;
		public DGLabel lblNewCard;
		public DGLookup lkupCustomerChargeAccount;
		public DGLookup lkupChargeMethod;
		private DGCheckBox chkAllowMeterEstimation;
		private CustomBoundListSurface lstEquipmentListSurface;
		private CustomBoundListSurface lstMeterGroupsListSurface;
		private TableLayoutPanel tableLayoutPanel6;
		private CustomBoundListSurface lstMetersListSurface;
		private TableLayoutPanel tableLayoutPanel8;
		public DGButton cmdImport;
		public DGTextbox txtNotes;
		private DGLabel lblStatus;
		public DGLookup lkupStatus;
		public DGButton cmdMeterGroupsAdvancedAdd;
		private DGLabel lblMeterFilter;
		public DGButton cmdEquipmentSelectAll;
		public DGButton cmdMetersGroupSelectAll;
		public DGButton cmdMetersSelectAll;
		public DGButton cmdMeterEdit;
		public DGButton cmdExport;
		private DGPanel dgPanel1;
		private DGPanel dgPanel2;
		private DGInfoPanel dgInfoPanel1;
		private TableLayoutPanel tableLayoutPanel18;
		private PictureBox imgBaseRateWarning;
		private DGLabel lblBaseRateMsg;
		private DGLabel lblMiscChargeCode;
		private DGLookup lkupMiscChargeCode;
		private DGLabel lblMiscChargeQuantity;
		private DGCalc calcMiscChargeQuantity;
		private DGCalc calcMiscChargeRate;
		private DGLabel lblMiscChargeAmountValue;
		private DGLabel lblMiscChargeRate;
		private DGLabel lblMiscChargeTaxAsValue;
		private DGLabel lblMiscChargeDepartmentValue;
		private DGLabel lblMiscChargeGLAccountValue;
		private DGCheckBox chkEnableBilling;
		private DGRadioButton rdoBillAlways;
		private DGRadioButton rdoBillOnlyOnce;
		private TableLayoutPanel tblBillTo;
		public DGCheckBox chkUseAlternateBillTo;
		public DGLookup lkupBillTo;
		private DGLabel lblBillTo;
		public DGLabel lblAddressBillTo;
		public DGButton cmdAlternateBillTo;
		private DGLabel lblAltBillTo;
		public DGLabel lblAltReportGroup;
		private DGLabel lblAltBillToName;
		private DGLabel lblAltReportGroupName;
		public DGLookup lkupDivision;
		private TableLayoutPanel tblContact;
		public DGLabel lblContact;
		public DGLookup lkupContact;
		public DGTextbox txtPhone;
		public DGTextbox txtContact;
		public DGLabel lblContactName;
		public DGLabel lblContactPhone;
		public DGTextbox txtFax;
		public DGLabel lblContactFax;
		public DGLabel lblDivision;
		public DGLabel lblReportGroup;
		private DGLookup lkupReportGroup;
		private DGRadioButton optMeterFilterNone;
		private DGRadioButton optMeterFilterEquip;
		private DGRadioButton optMeterFilterGroup;
		private DGRadioButton optMeterFilterNoMeterGroup;
		private Label label1;
		private Label label2;
		public DGComboBox cboBaseRatePeriodType;
		public DGLookup lkupTaxExemptCode;
		private DGLabel lblTaxExemptCode;

		#endregion

		#region FORM

		public frmSCQContractEdit()
			: base()
		{
			// Builds the designer controls; every control field declared above is null until this
			// has run.
			InitializeComponent();
		}


		/// <summary>
		/// Hands the form framework a new instance of this form rather than this one.
		/// </summary>
		public override DGFormBase NewInstance
		{
			get
			{
				return new frmSCQContractEdit();
			}
		}


		/// <summary>
		/// Created on first access through FormManager.GetForm and given NavHookUpHelper(this)
		/// once; later reads reuse the cached form. The cast throws if GetForm returns a different
		/// form type.
		/// </summary>
		private frmSCQContractDetailEdit frmDetail
		{
			get
			{
				if (_frmDetail == null)
				{
					_frmDetail = (frmSCQContractDetailEdit)(FormManager.GetForm(CoConsts.SH_IO_frmSCQContractDetailEdit));
					_frmDetail.NavHookUpHelper(this);

				}
				return _frmDetail;
			}
		}

		/// <summary>
		/// Same lazy create-and-hook pattern as frmDetail, for the meter group edit form.
		/// </summary>
		private frmSCQContractMeterGroupEdit frmMeterGroup
		{
			get
			{
				if ((_frmMeterGroup == null))
				{
					_frmMeterGroup = (frmSCQContractMeterGroupEdit)(FormManager.GetForm(CoConsts.SH_IO_frmSCQContractMeterGroupEdit));
					_frmMeterGroup.NavHookUpHelper(this);

				}
				return _frmMeterGroup;
			}
		}

		/// <summary>
		/// Same lazy create-and-hook pattern as frmDetail, for the meter edit form.
		/// </summary>
		private frmSCQContractMeterEdit frmMeter
		{
			get
			{
				if ((_frmMeter == null))
				{
					_frmMeter = (frmSCQContractMeterEdit)(FormManager.GetForm(CoConsts.SH_IO_frmSCQContractMeterEdit));
					_frmMeter.NavHookUpHelper(this);
				}
				return _frmMeter;
			}
		}

		#endregion






		#region FORM CAPS

		/// <summary>
		/// Instance wrapper so the base class can read the caps virtually, while GetFormCaps stays
		/// callable without an instance.
		/// </summary>
		protected override int GetFormCapsNonStatic()
		{
			return GetFormCaps();
		}

		/// <summary>
		/// The capability mask is a fixed value; GetFormCapsEx expands it and returns the same
		/// value.
		/// </summary>
		public static int GetFormCaps()
		{
			return 303;
		}

		/// <summary>
		/// The bulk commands are offered only when sub-feature 515 is connected.
		/// "BulkCreateContracts" is registered with its own key, so choosing it is
		/// dispatched to DoBulkCreateContracts.
		/// </summary>
		public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{
			// The mask-based commands come first, so every entry added below follows them after a
			// separator.
			CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
			objOtherFormCaps.AddSeparator();
			// The same key string is passed twice in each Add and matches a case in OtherCommand;
			// the caption and tooltip are looked up under a control name.
			objOtherFormCaps.Add("Statuses", Strings.ControlStringGet(ME_NAME, "Statuses", "FormCaps_Text", Ops.Default), "Statuses", Strings.ControlStringGet(ME_NAME, "Statuses", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Entities, Consts.ToolbarButtonReqs.Nothing);

			// DeviceItems is offered only when IsDQMInstalled returns true; its strings are read
			// under "DQMMasterModels" although its command key is "DeviceItems".
			if (CoMain.IsDQMInstalled())
			{
				objOtherFormCaps.Add("DeviceItems", Strings.ControlStringGet(ME_NAME, "DQMMasterModels", "FormCaps_Text", Ops.Default), "DeviceItems", Strings.ControlStringGet(ME_NAME, "DQMMasterModels", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Entities, Consts.ToolbarButtonReqs.Nothing);
			}

			if (DGClient.Instance.Connection.ConnectSubFeature(515))
			{
				objOtherFormCaps.AddSeparator();
				// The bulk entries apply to Searches, so they act on the list rather than on one
				// entity.
				objOtherFormCaps.Add("BulkImport", Strings.ControlStringGet(ME_NAME, "BulkImport", "FormCaps_Text", Ops.Default), "BulkImport", Strings.ControlStringGet(ME_NAME, "BulkImport", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Searches, Consts.ToolbarButtonReqs.Nothing);
				objOtherFormCaps.Add("DeleteAll", Strings.ControlStringGet(ME_NAME, "DeleteAllEntries", "FormCaps_Text", Ops.Default), "DeleteAll", Strings.ControlStringGet(ME_NAME, "DeleteAllEntries", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Searches, Consts.ToolbarButtonReqs.Nothing);
				objOtherFormCaps.AddSeparator();
				objOtherFormCaps.Add("BulkCreateEquipment", Strings.ControlStringGet(ME_NAME, "BulkCreateEquipment", "FormCaps_Text", Ops.Default), "BulkCreateEquipment", Strings.ControlStringGet(ME_NAME, "BulkCreateEquipment", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Searches, Consts.ToolbarButtonReqs.Nothing);
				objOtherFormCaps.Add("BulkCreateContracts", Strings.ControlStringGet(ME_NAME, "BulkCreateContracts", "FormCaps_Text", Ops.Default), "BulkCreateContracts", Strings.ControlStringGet(ME_NAME, "BulkCreateContracts", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Searches, Consts.ToolbarButtonReqs.Nothing);
			}

			objOtherFormCaps.AddSeparator();
			// Help is added on every path, after a final separator.
			objOtherFormCaps.Add("Help", Strings.ControlStringGet(ME_NAME, "Help", "FormCaps_Text", Ops.Default), "Help", Strings.ControlStringGet(ME_NAME, "Help", "FormCaps_ToolTip", Ops.Default), CoOtherFormCaps.enmFormCapsAppliesTo.Searches, Consts.ToolbarButtonReqs.Nothing);
			return GetFormCaps();
		}

		public override int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
		{
			var lReturn = 0;
			// Stored before dispatch because the Do* handlers read _frmParent instead of taking it
			// as an argument.
			this._frmParent = frmParent;

			// An unrecognized key matches no case and returns 0, as Help does; the shown Do*
			// handlers return -1 when they did work and 0 otherwise.
			switch (strKey)
			{
				case "Statuses":
					lReturn = Statuses(frmParent, lItemID);
					break;
				case "DeviceItems":
					lReturn = DeviceItems(frmParent, lItemID);
					break;
				case "Reactivate":
					lReturn = Reactivate(frmParent, lItemID);
					break;
				case "Help":
					TriggerHelp();
					break;
				case "DeleteAll":
					lReturn = DoDeleteAll();
					break;
				case "BulkImport":
					lReturn = DoBulkImport();
					break;
				case "BulkCreateEquipment":
					lReturn = DoBulkCreateEquipment();
					break;
				case "BulkCreateContracts":
					lReturn = DoBulkCreateContracts();
					break;
			}
			return lReturn;
		}

		/// <summary>
		/// Deletes every contract the parent list currently shows, except those the status filter
		/// in PerformBulkDelete excludes, after a Yes from the user.
		/// </summary>
		private int DoDeleteAll()
		{
			var returnValue = 0;
			var listSurf = this._frmParent.EntityList;
			var strMessage = Strings.StringGet(ME_NAME, "AreYouSure");
			// The && short-circuits, so an empty list returns 0 without a prompt; answering No
			// also returns 0.
			if (listSurf.VirtualListSize > 0 && (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "AreYouSureYouWishToDeleteAllOfTheNonCompletedListEntries"), strMessage, MessageBoxButtons.YesNo) == DialogResult.Yes))
			{
				var subQuery = new System.Text.StringBuilder("SELECT DISTINCT c.QContractID ");
				var frmWait = new DG.Utils.UI.frmPleaseWait();
				DG.Common.Utils.TrackedThreads.TrackedThread workerThread = null;
				Exception threadEx = null;
				var listSurfSQL = listSurf.GetListQuery();

				// With no WHERE, the list's own FROM is ignored and the subquery covers the whole
				// SCQContracts table, limited only by the status filter added later.
				if (!listSurfSQL.ToUpper().Contains("WHERE"))
				{
					subQuery.Append("FROM SCQContracts c");
				}
				else
				{
					// Example: for "SELECT ... FROM SCQContracts c WHERE x=1 ORDER BY y" this
					// keeps " FROM SCQContracts c WHERE x=1" and drops the ORDER BY, because
					// PerformBulkDelete nests the text inside IN ( ).
					var addString = listSurfSQL.Substring(listSurfSQL.ToUpper().IndexOf(" FROM"));
					if (addString.ToUpper().Contains("ORDER BY"))
					{
						subQuery.Append(addString.Remove(addString.ToUpper().IndexOf(" ORDER BY")));
					}
					else
					{
						subQuery.Append(addString);
					}
				}

				// The wait form is given 5 steps, which matches the last AdvanceStep value in
				// PerformBulkDelete.
				frmWait.Show(this._frmParent, Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 5);
				try
				{
					// The lambda captures returnValue and threadEx; the worker sets them, and the
					// UI thread reads them only after the loop below sees the thread finish.
					workerThread = DBThread.CreateWorkerThread("DeleteAll", () =>
					{
						try
						{
							// false keeps the status filter, so the delete is limited by it.
							PerformBulkDelete(subQuery.ToString(), false, frmWait);
							returnValue = -1;
						}
						catch (Exception ex)
						{
							threadEx = ex;
						}
					});
					// start the secondary thread
					workerThread.Start();

					// continue to process events until the thread completes
					while (!workerThread.IsDead(200))
					{
						System.Windows.Forms.Application.DoEvents();
					}
				}
				finally
				{
					if (frmWait != null)
					{
						// Runs even when creating or starting the thread throws, so the wait form
						// is closed on every path.
						frmWait.ShutDown();
					}
					frmWait = null;
				}

				// if an exception occurred in the thread, re-throw it in the primary thread
				if (threadEx != null)
				{
					// The worker's exception becomes the inner exception and its message is also
					// formatted into the localized text.
					throw new Exception(Strings.StringGet(ME_NAME, "ExceptionOccurredInBackgroundTask", Ops.None, threadEx.Message), threadEx);
				}

			}
			// -1 only when the worker finished without throwing.
			return returnValue;
		}

		/// <summary>
		/// Removes the contracts selected by filterQuery together with their detail meters, meter
		/// groups and details in one transaction, reporting progress to the wait form as it goes.
		/// </summary>
		private void PerformBulkDelete(string filterQuery, bool removeAllEntries, IProgressIndicator progress)
		{
			var myFilterQuery = filterQuery;

			// By default only delete entries in a non-COMPLETED status.  
			// If removeAllEntries is TRUE, however, no status filtering will be applied.
			if (!removeAllEntries)
			{
				if (!filterQuery.ToUpper().Contains("WHERE"))
				{
					// Only the query text is inspected, so a "WHERE" anywhere in it, even inside a
					// subquery or a column name, makes this wrap the text in an outer status filter
					// instead of appending " WHERE". The
					// filter is added after the caller's text, so that text must end in the
					// contract ID subquery's WHERE or FROM clause and hold no ORDER BY or GROUP
					// BY.
					myFilterQuery += " WHERE c.QContractStatusID <> 2";
				}
				else
				{
					// Example: an inner "... WHERE x=1" becomes "SELECT c.QContractID FROM
					// SCQContracts c WHERE c.QContractStatusID <> 2 AND c.QContractID IN ( ...
					// WHERE x=1 )", so the inner text must select a single contract ID column.
					myFilterQuery = "SELECT c.QContractID FROM SCQContracts c WHERE c.QContractStatusID <> 2 AND c.QContractID IN ( " + filterQuery + " )";
				}
			}

			// This may take several database calls...they all need to be part of the same transaction.
			Connection.BeginTrans("BulkDelete");
			try
			{
				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 1);
				// Detail meters are reached through SCQContractDetails, so they must be deleted
				// before the details, or this subquery would no longer find them.
				Connection.ExecuteSQLString(new SQLString("DELETE FROM SCQContractDetailMeters WHERE QContractDetailID IN ( SELECT QContractDetailID FROM SCQContractDetails WHERE QContractID IN ( " + myFilterQuery + " ) )"));

				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 2);
				// Meter groups and details hang directly off QContractID, so both are deleted
				// while the contracts they belong to still exist.
				Connection.ExecuteSQLString(new SQLString("DELETE FROM SCQContractMeterGroups  WHERE QContractID IN ( " + myFilterQuery + " )"));
				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 3);
				Connection.ExecuteSQLString(new SQLString("DELETE FROM SCQContractDetails      WHERE QContractID IN ( " + myFilterQuery + " )"));
				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 3);
				// Contracts go last because myFilterQuery reads SCQContracts; deleting them
				// earlier would empty the filter used by the remaining statements.
				Connection.ExecuteSQLString(new SQLString("DELETE FROM SCQContracts            WHERE  QContractID IN ( " + myFilterQuery + " )"));

				progress.AdvanceStep(Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), 5);

				Connection.CommitTrans("BulkDelete");
			}
			catch (Exception ex)
			{
				// Deletes already run in this transaction are undone, and the exception then
				// propagates to the caller, which in DoDeleteAll is the worker lambda.
				Connection.RollbackTrans("BulkDelete");
				throw ex;
			}
		}

		private int DoBulkImport()
		{
			var iReturn = 0;
			var frmBulkImport = new frmSCQContractBulkImport();

			// need to verify that we can actually add records..
			Core.CheckRights("SCQContracts", Core.CO_RIGHTS_ENUM.CO_ADD);

			frmBulkImport.Init(this._frmParent);
			frmBulkImport.ShowDialog(this._frmParent);

			// Any close that is not a cancel counts as done and returns -1.
			if (!(FormManager.FormIsCanceled(frmBulkImport)))
			{
				iReturn = -1;
			}
			// The canceled state is read before FormUnload releases the form.
			FormManager.FormUnload(frmBulkImport);
			return iReturn;
		}

		/// <summary>
		/// Creates equipment for the contracts matched by the list query and a status condition,
		/// reports counts, then refreshes sub-statuses if anything was created.
		/// </summary>
		private int DoBulkCreateEquipment()
		{

			var returnValue = 0;

			var strMessage = Strings.StringGet(ME_NAME, "AreYouSure");
			// The stored parent is cast to frmListModalEz, so this command throws
			// InvalidCastException from any other parent form type.
			var sList = ((frmListModalEz)(this._frmParent)).GetListQuery();
			// The record set built from the list query and this condition is what
			// PerformBulkCreateEquipment processes; its RecordCount both gates the work and sets
			// the wait form's step count.
			var openQContractIDs = this.ReducedForBulkCreation(sList, " c.QContractStatusID=1 AND c.QContractErrorStatusID=16 ");
			var numOpenQContracts = openQContractIDs.RecordCount();

			if (numOpenQContracts > 0)
			{
				if (DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQConfirmBulkEquipmentCreation"), strMessage, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					var frmWait = new DG.Utils.UI.frmPleaseWait();
					DG.Common.Utils.TrackedThreads.TrackedThread workerThread = null;
					Exception threadEx = null;

					var reasons = new System.Text.StringBuilder();
					Dictionary<string, int> results = null;

					frmWait.Show(_frmParent, Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), numOpenQContracts);

					try
					{
						workerThread = DBThread.CreateWorkerThread("BulkCreateEquipment", (() =>
						{
							try
							{
								// reasons is filled by the worker and is read only after the
								// thread has finished.
								results = this.PerformBulkCreateEquipment(openQContractIDs, reasons, frmWait);
								returnValue = -1;
							}
							catch (Exception ex)
							{
								threadEx = ex;
							}

						}));

						// start the secondary thread
						workerThread.Start();

						// continue to process events until the thread completes
						while (!workerThread.IsDead(200))
						{
							System.Windows.Forms.Application.DoEvents();
						}
					}
					finally
					{
						if (frmWait != null)
						{
							frmWait.ShutDown();
						}
						frmWait = null;
					}

					// if an exception occurred in the thread, re-throw it in the primary thread
					if (threadEx != null)
					{
						throw new Exception(Strings.StringGet(ME_NAME, "ExceptionOccurredInBackgroundTask", Ops.None, threadEx.Message), threadEx);
					}

					// Null here can only come from PerformBulkCreateEquipment returning null,
					// because a worker exception has already been rethrown above.
					if (results == null)
					{
						DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQBulkEquipmentNoneCreated"), Strings.MessageStringGet(ME_NAME, "SCQBulkEquipmentCreation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						// Both keys must be in the dictionary or the indexer throws
						// KeyNotFoundException; counts use N0, so 1234 shows as "1,234" in an
						// English culture, and any collected reasons follow on a new line.
						DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQBulkEquipmentCreated", results["SkippedOnException"].ToString("N0"), results["EquipmentCreated"].ToString("N0")) + (reasons.Length > 0 ? System.Environment.NewLine + reasons.ToString() : ""), Strings.MessageStringGet(ME_NAME, "SCQBulkEquipmentCreation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
						// The sub-status procedure runs only when at least one equipment item was
						// created, on the UI thread after the wait form has closed.
						if (results["EquipmentCreated"] > 0)
						{
							try
							{
								var cmd = new Command();
								cmd.SetProcedure("dbo.SC_QContractUpdateSubStatuses");
								Connection.ExecuteCommand(cmd);
							}
							catch (Exception ex)
							{
								// Wrapped with the original as the inner exception, so a
								// sub-status failure surfaces after the result message has already
								// been shown.
								throw new ApplicationException("Failed to update sub-status values: " + ex.Message, ex);
							}
						}
					}

				}

			}
			else
			{
				// Reached when no contract matches; no confirmation is asked and 0 is returned.
				DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "SCQThereAreNoEligibleEntriesToProcess"), DG.Environment.Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			// -1 only when the user confirmed and the worker finished without an exception.
			return returnValue;
		}

		#endregion
	}
}
