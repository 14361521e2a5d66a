/*
 * Edits one queued tax voucher and also serves as the command host for the list that shows such
 * vouchers. As an editor, ObjectLoad fills _oQVoucher, ObjectToScreen copies it into the controls
 * and keeps the summary total in step with the adjustment, and OK runs ScreenToObject, ObjectSave
 * and ObjectPostSave in that order. As a command host, GetFormCapsEx registers toolbar keys and
 * OtherCommand stores the parent in _frmParent, then routes each key to a method that opens a
 * modal dialog over that parent. Most of those methods check rights first. All but Details return
 * 1 when the dialog was not canceled, so the caller knows to refresh.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DG;
using DG.Utils.UI;
using DG.Resources;
using DG.Utils;
using static DG.Utils.Consts;
using DG.DB;
using DG.EA.UI;
using DG.DB.Utils;
using DG.Controls;
using DG.Environment;

namespace eaAddIns
{
	/// <summary>
	/// One class plays two roles: a modal edit dialog for a single voucher, and a set of command
	/// handlers invoked through OtherCommand on an instance whose voucher may never be shown.
	/// </summary>
	public class frmAPQVoucherEdit : DGFormEntity , IFormEx
	{
		/// <summary>
		/// Used as the resource key for every localized string, caption and message in this form,
		/// so it must match the string table entries.
		/// </summary>
		const string ME_NAME = "frmAPVoucherEdit";
		/// <summary>
		/// Holds the interface built by the Ex property; null until first read and again after
		/// FormTerminate.
		/// </summary>
		private clsFormEXInterface _oFormEx;
		/// <summary>
		/// The voucher being edited. ObjectLoad and Details replace it, ObjectToScreen, CalcTotal
		/// and EntityDelete read it, and ScreenToObject writes the edited fields back into it.
		/// </summary>
		private CoAPQVoucher _oQVoucher;
		/// <summary>
		/// Written only by CreateQueue, from the registry, and read only within that same call.
		/// </summary>
		private bool _bTaxCyclesUsed;

		#region Designer Variables - Do Not Change Names

		// Temporary Ex functions
		public clsFormEXInterface Ex
		{
			get
			{
				if (_oFormEx == null)
				{
					_oFormEx = new clsFormEXInterface();
					// The interface is created lazily on first access and kept until FormTerminate
					// clears it.
					_oFormEx.Init(CoConsts.SH_IO_frmAPQVoucherEdit);
				}
				// Refreshed on every read, not only when first created, so the shared interface
				// always reflects the form's current open mode.
				_oFormEx.OpenMode = _enmOpenMode;
				return _oFormEx;
			}
		}

		/// <summary>
		/// Static, so the command list can be built before any instance of the form exists.
		/// </summary>
		public static int GetFormCaps()
		{
			// Bit mask of standard form capabilities, passed to AssignFormCapsByMask in
			// GetFormCapsEx.
			return 262;
		}

		/// <summary>
		/// Adds the commands to objOtherFormCaps in the order they should appear, with a separator
		/// after each group. The first argument of each Add is the key that OtherCommand later
		/// switches on, so a key renamed here must also be renamed there. The return value is the
		/// same mask that GetFormCaps gives.
		/// </summary>
		public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
		{

			//----- Queue Commands -----
			objOtherFormCaps.Add("CreateQueue", Strings.ControlStringGet(ME_NAME, "CreateQueue", "FormCaps_Text", Ops.Normal), "Queue", Strings.ControlStringGet(ME_NAME, "CreateQueue", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToGlobal, ToolbarButtonReqs.Nothing);

			// The standard commands come from the GetFormCaps mask. They are inserted after the
			// queue command and before the helper commands, so the order of these calls sets the
			// toolbar order.
			CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
			objOtherFormCaps.AddSeparator();

			//----- Helper Commands -----
			objOtherFormCaps.Add("Details", Strings.ControlStringGet(ME_NAME, "ViewDetails", "FormCaps_Text", Ops.Normal), "View", Strings.ControlStringGet(ME_NAME, "Details", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToSelectedItems, ToolbarButtonReqs.Nothing);
			objOtherFormCaps.AddSeparator();


			//----- Global Commands -----
			objOtherFormCaps.Add("CreatePayables", Strings.ControlStringGet(ME_NAME, "CreatePayables", "FormCaps_Text", Ops.Normal), "CustomerPrices", Strings.ControlStringGet(ME_NAME, "CreatePayables", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToGlobal, ToolbarButtonReqs.Nothing);
			objOtherFormCaps.AddSeparator();


			//----- Individual Commands -----
			objOtherFormCaps.Add("CreatePayables2", Strings.ControlStringGet(ME_NAME, "CreatePayables", "FormCaps_Text", Ops.Normal), "CustomerPrices", Strings.ControlStringGet(ME_NAME, "CreatePayables", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToSpecificItem, ToolbarButtonReqs.Nothing);
			objOtherFormCaps.AddSeparator();

			//----- Options Commands ------
			objOtherFormCaps.Add("Options", Strings.ControlStringGet(ME_NAME, "Options", "FormCaps_Text", Ops.Normal), "Approve", Strings.ControlStringGet(ME_NAME, "Options", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToGlobal, ToolbarButtonReqs.Nothing);
			objOtherFormCaps.AddSeparator();

			//----- Print Commands ------
			objOtherFormCaps.Add("PrintReports", Strings.ControlStringGet(ME_NAME, "Print", "FormCaps_Text", Ops.Normal), "Print", Strings.ControlStringGet(ME_NAME, "Print", "FormCaps_ToolTip", Ops.Normal), CoOtherFormCaps.enmFormCapsAppliesTo.enmFormCapsAppliesToGlobal, ToolbarButtonReqs.Nothing);
			return GetFormCaps();
		}

		/// <summary>
		/// Names the single object whose rights govern this form; CreateQueue checks the add right
		/// on this same name.
		/// </summary>
		protected override string[] SecuredObjectGet()
		{
			return new string[]{"APQVoucherARTaxDetails"};
		}

		/// <summary>
		/// A real ID loads that voucher in tax utility mode; IDNull leaves a new, empty voucher, so
		/// _oQVoucher is never null after this runs.
		/// </summary>
		protected override void ObjectLoad()
		{
			//If no new item, retrieve record from db or filter, else create new object
			if (_iID != Basic.IDNull)
			{
				_oQVoucher = new CoAPQVoucher();
				_oQVoucher.LoadInTaxUtilityMode(_iID);
			}
			else
			{
				_oQVoucher = new CoAPQVoucher();
			}
		}

		/// <summary>
		/// Each request gets a fresh form rather than the default instance.
		/// </summary>
		public override DGFormBase NewInstance => new frmAPQVoucherEdit();

		/// <summary>
		/// A key not matched by any case returns 0, the same value as a canceled dialog.
		/// </summary>
		public override int OtherCommand(DGFormBase frmParent, string strKey, int lItemID)
		{
			int nOtherCommand = 0;

			_frmParent = frmParent;
			switch (strKey)
			{
				case "Details":
					nOtherCommand = Details(frmParent, lItemID);
					break;
				case "CreateQueue":
					nOtherCommand = CreateQueue();
					break;
				case "CreatePayables":
					// Requires the parent to be a frmListModalEz, or the cast throws. IDNull means
					// no single item, so payables are built from whatever the list's current query
					// selects.
					nOtherCommand = CreatePayables(frmParent, Basic.IDNull, ((frmListModalEz)(object)_frmParent).GetListQuery());
					break;
				case "CreatePayables2":
					// A single selected item; the empty where string means no list filter is
					// applied.
					nOtherCommand = CreatePayables(frmParent, lItemID, "");
					break;
				case "Options":
					nOtherCommand = LoadOptions(frmParent);
					break;
				case "PrintReports":
					nOtherCommand = PrintReports(frmParent, true);
					break;
			}
			return nOtherCommand;
		}

		/// <summary>
		/// Called from ObjectToScreen and from every ValueChange of the adjustment control, so the
		/// total label always follows the current adjustment.
		/// </summary>
		private void CalcTotal()
		{
			// Total is the queued amount plus the signed adjustment, for example 100.00 + (-5.25)
			// = 94.75.
			lblTotalValue.Text = (_oQVoucher.Amount + (currency)calcAdjAmount.NumericValue).ToString();
		}

		/// <summary>
		/// Copies the voucher into the controls. Disabling comes first, so the values are shown but
		/// cannot be edited in those modes.
		/// </summary>
		protected override void ObjectToScreen()
		{
			switch (_enmOpenMode)
			{
				// Every mode listed here disables all controls, so the form is editable only in
				// modes that fall through to default.
				case DialogOpenMode.OPEN_PREVIEW:
					//Don't allow editing in visual utility mode
					Forms.DisableControlsOnForm(this, true);
					break;
				case DialogOpenMode.OPEN_NEW_MODAL:
				case DialogOpenMode.OPEN_EDIT_MODAL:
				case DialogOpenMode.OPEN_DELETE_MODAL:
					//Don't allow editing in tax utility mode
					Forms.DisableControlsOnForm(this, true);
					break;
				default:
					break;
			}

			// Shows the voucher's own amount, without the adjustment; CalcTotal puts the adjusted
			// figure in lblTotalValue.
			lblItemsTotalValue.Text = _oQVoucher.Amount.ToString();
			lblTaxVendor.Text = _oQVoucher.VendorNumber + " - " + _oQVoucher.VendorName;
			txtDescription.Text = _oQVoucher.Description;
			txtVendorInvoice.Text = _oQVoucher.VendorInvoice;
			txtPrimaryNote.Text = _oQVoucher.PrimaryNote;
			// Setting the value may raise ValueChange, which recalculates the total. The explicit
			// CalcTotal below still ensures the total is set when the form is first shown.
			calcAdjAmount.NumericValue = (double)_oQVoucher.AdjAmount;
			
			CalcTotal();
			
			// When TaxConsumptionTypeID is 2, the amount, adjustment and divider line are hidden
			// and only the total stays visible.
			calcAdjAmount.Visible = lblAdjAmount.Visible = lblAmount.Visible = lblItemsTotalValue.Visible = _Line_1.Visible = _oQVoucher.TaxConsumptionTypeID != 2;
						
			// In every other mode the caption stays as Localize set it, the NewVoucher string.
			if (_enmOpenMode == DialogOpenMode.OPEN_EDIT_MODAL)
			{
				this.Text = Strings.StringGet(ME_NAME, "EditVoucher");
			}
		}

		/// <summary>
		/// Called once, from the constructor after InitializeComponent, because it writes to
		/// controls that must already exist. DebuggerStepThrough makes the debugger step over it.
		/// </summary>
		[DebuggerStepThrough]
		private void Localize()
		{
			try
			{
				Global.LocalizeInit(ME_NAME, this);

				Text = Strings.ControlStringGet(ME_NAME, "NewVoucher", this);

				//----- Controls -----
				cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.Normal);
				cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.Normal);
				lblVendorInvoice.Text = Strings.ControlStringGet(ME_NAME, "VendorInvoice", lblVendorInvoice, Ops.Colon);
				lblDescription.Text = Strings.ControlStringGet(ME_NAME, "Description", lblDescription, Ops.Colon);
				lblPrimaryNote.Text = Strings.ControlStringGet(ME_NAME, "PrimaryNote", lblPrimaryNote, Ops.Colon);

				// --- Summary Section
				lblSummary.Text = Strings.ControlStringGet(ME_NAME, "Summary", lblSummary, Ops.Normal);
				lblAmount.Text = Strings.ControlStringGet(ME_NAME, "Amount", lblAmount, Ops.Normal | Ops.Colon);
				lblAdjAmount.Text = Strings.ControlStringGet(ME_NAME, "AdjAmount", lblAdjAmount, Ops.Normal | Ops.Colon);
				lblTotal.Text = Strings.ControlStringGet(ME_NAME, "Total", lblTotal, Ops.Normal | Ops.Colon);
				lblTaxVendorLabel.Text = Strings.ControlStringGet(ME_NAME, "TaxVendor", lblTaxVendorLabel, Ops.Colon);
			}
			finally
			{
				// Runs even if a string lookup throws, so a localization pass that has begun is
				// always committed.
				Global.LocalizeCommit(this);
			}
		}
		#endregion Designer variables
		//***************************************************************************************
		public int CreateQueue()
		{
			// Starts at 0, the result when the queue dialog is canceled. The checks run in a fixed
			// order: missing vendor, then missing billing cycle, then rights, and only after all
			// three does the dialog open.
			int iOtherCommand = 0;

			// Reread from the registry on every call, so a change to the option applies to the
			// next queue run without reopening the form.
			_bTaxCyclesUsed = Core.GetRegValueEZBool(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles");


					// Any tax authority row with no vendor stops queueing before any dialog opens;
					// the return of -1 tells the caller nothing was queued.
					if (Connection.GetSingleDBValueNZInt("TaxAuthorityID", "SHTaxAuthorities", "VendorID IS NULL") != Basic.IDNull) {
							DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "VendorIsMissingOnAtLeastOneTaxAuthority."), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return -1;
					}		

			//Make sure only tax authorities with appropriate tax cycle are used
			if (_bTaxCyclesUsed)
			{
				// This check applies only when tax cycles are turned on; every authority must then
				// have a billing cycle.
				if (Connection.GetSingleDBValueNZInt("TaxAuthorityID", "ShTaxAuthorities", "TaxBillingCycleID IS NULL") != Basic.IDNull)
				{
					DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "TaxCycleIsMissingOnAtLeastOneTaxAuthority"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return -1;
				}
			}

			// Rights are checked before the queue dialog is created.
			Core.CheckRights("APQVoucherARTaxDetails", Core.CO_RIGHTS_ENUM.cgAddCommand, string.Empty);

			// The dialog is shown over _frmParent, so this relies on OtherCommand having set that
			// field first.
			frmARSalesTaxCreateQueue oCreateQueue = new frmARSalesTaxCreateQueue();
			oCreateQueue.Init();
			oCreateQueue.ShowDialog(_frmParent);

			// Returns 1 only when the dialog was not canceled, which lets the caller know the list
			// needs refreshing.
			if (!FormManager.FormIsCanceled(oCreateQueue))
			{
				iOtherCommand = 1;
			}

			// Unloaded whether or not it was canceled, after its result has been read.
			FormManager.FormUnload(oCreateQueue);
			return iOtherCommand;
		}

		/// <summary>
		/// Follows the same pattern as CreateQueue: rights check, modal dialog over _frmParent, 1
		/// unless canceled, then unload.
		/// </summary>
		public int LoadOptions(DGFormBase frmParent)
		{
			int iOtherCommand = 0;
			
			// The rights check runs before the options dialog is created, so the dialog is never
			// built when this check stops the call.
			Core.CheckRights("SA", Core.CO_RIGHTS_ENUM.cgDeleteCommand, string.Empty);
			
			frmARSalesTaxOptions oOptions = new frmARSalesTaxOptions();
			oOptions.Init(_frmParent);
			oOptions.ShowDialog(_frmParent);

			if (!FormManager.FormIsCanceled(oOptions))
			{
				iOtherCommand = 1;
			}
			FormManager.FormUnload(oOptions);
			
			return iOtherCommand;
		}

		/// <summary>
		/// bQMode is passed straight to the report dialog; OtherCommand always passes true.
		/// </summary>
		public int PrintReports(DGFormBase frmParent, bool bQMode)
		{
			int iOtherCommand = 0;
			frmPrintReports oReports = new frmPrintReports();
			// Also casts the parent to frmListModalEz, so the reports use the same list query as
			// the parent list.
			oReports.Init(_frmParent, bQMode, ((frmListModalEz)(object)_frmParent).GetListQuery(), "");
			oReports.ShowDialog(_frmParent);
			if (!FormManager.FormIsCanceled(oReports))
			{
				iOtherCommand = 1;
			}
			FormManager.FormUnload(oReports);
			return iOtherCommand;
		}

		/// <summary>
		/// The two OtherCommand keys call this in two shapes. One passes IDNull with the list's
		/// query, the other passes one item with an empty where string. Both values go to the
		/// dialog unchanged.
		/// </summary>
		public int CreatePayables(DGFormBase frmParent, int lItemID, string sListDialogWhere)
		{
			int iOtherCommand = 0;

			// Checks the add right on "APInvoices" rather than this form's secured object.
			Core.CheckRights("APInvoices", Core.CO_RIGHTS_ENUM.cgAddCommand, string.Empty);
			
			frmARSalesTaxCreatePayable oPayables = new frmARSalesTaxCreatePayable();
			// Init receives the frmParent argument while ShowDialog uses _frmParent; OtherCommand
			// sets both to the same form before calling.
			oPayables.Init(frmParent, lItemID, sListDialogWhere);
			oPayables.ShowDialog(_frmParent);

			if (!FormManager.FormIsCanceled(oPayables))
			{
				iOtherCommand = 1;
			}
			FormManager.FormUnload(oPayables);
			return iOtherCommand;
		}

		/// <summary>
		/// Opens a read-only list of the detail rows for one queued voucher, titled with that
		/// voucher's vendor.
		/// </summary>
		public int Details(DGFormBase frmParent, int lItemID)
		{
			int lReturn = 0;


			// With no item selected there are no details to show. This method returns 0 on every
			// path, so the caller never gets a refresh request from it.
			if (lItemID == Basic.IDNull) { return lReturn; }

			// Created as a plain list form; the settings below make it load its rows on open,
			// appear in the taskbar and show its extended commands.
			frmListModalEz oDetailsList = new frmListModalEz();
			// Overwrites this form's ID and reloads the voucher so the caption can show that
			// item's vendor; the form's loaded object stays on this item afterward.
			_iID = lItemID;
			ObjectLoad();
			oDetailsList.RefreshListOnLoad = true;
			oDetailsList.ShowInTaskbar = true;
			oDetailsList.ShowExtendedFormCaps = true;
			// The details list is limited to rows of this one queued voucher.
			oDetailsList.Init(this, "AP_QUEUE_VOUCHER_TAXES_DET_CASH", Strings.StringGet(ME_NAME, "QueuedSalesTaxPayableDetailsFor", Ops.Normal) + " [" + _oQVoucher.VendorNumber + " : " + _oQVoucher.VendorName + "]", "QVoucherID = " + lItemID.ToString(), "");
			oDetailsList.ShowDialog(_frmParent);

			// Unloaded after the modal list closes; it is dropped once it has closed.
			FormManager.FormUnload(oDetailsList);
			oDetailsList = null;

			return lReturn;
		}

		/// <summary>
		/// Clears the last-added ID and hides the form with Cancel; any error is shown to the user
		/// instead of escaping the handler.
		/// </summary>
		private void cmdCancel_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				// Cleared so that a canceled dialog never reports an added ID to its caller.
				_iIDLastAdded = Basic.IDNull;
				FormManager.FormHide(this, DialogResult.Cancel);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Returns false without touching the voucher when a required field is empty, which stops
		/// ScreenValidateAndSave before any save.
		/// </summary>
		protected override bool ScreenToObject()
		{
			CFieldRequired oRequired = new CFieldRequired();
			oRequired.AddControl(txtVendorInvoice, lblVendorInvoice);
			oRequired.AddControl(txtDescription, lblDescription);
			// Vendor invoice and description must be filled in. The check runs before any field is
			// copied, so on failure the voucher object is left unchanged.
			if (!oRequired.CheckRequiredControls()) { return false; }

			_oQVoucher.VendorInvoice = txtVendorInvoice.Text;
			_oQVoucher.Description = txtDescription.Text;
			_oQVoucher.AdjAmount = (currency)calcAdjAmount.NumericValue;
			_oQVoucher.PrimaryNote = txtPrimaryNote.Text;

			//Add tax adjustment
			_oQVoucher.AdjARSalesTaxDetail.Amount = (currency)calcAdjAmount.NumericValue;
			_oQVoucher.AdjARSalesTaxDetail.Description = "Tax Adjustment";

			return true;
		}

		/// <summary>
		/// Runs the steps in order: screen to object, save, record the ID, post-save. A false from
		/// either of the first two ends the call with false and the form stays open.
		/// </summary>
		protected virtual bool ScreenValidateAndSave(bool bApplyClicked)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (!ScreenToObject()) { return false; }

				// Save runs only after the screen values have been copied and validated; if either
				// step fails, nothing after it runs.
				if (!ObjectSave()) { return false; }

				// Set from _iID first, so a value is already recorded if ObjectPostSave throws;
				// ObjectPostSave then replaces it with the voucher's ID.
				_iIDLastAdded = _iID;

				// Errors after the save are shown but do not undo it, so the method still returns
				// true and the dialog closes.
				try { ObjectPostSave(); }
				catch (Exception ex) { ErrMod.DisplayError(ex); }

				return true;
			}
			finally
			{
				// The wait cursor is restored on every path, including the early returns and
				// exceptions.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs once from Dispose. It drops the parent reference and clears and releases the Ex
		/// interface, so a later read of Ex builds a new one.
		/// </summary>
		private void FormTerminate()
		{
			_frmParent = null;
			if (_oFormEx != null)
			{
				_oFormEx.Clear();
				_oFormEx = null;
			}

		}

		/// <summary>
		/// Uses the string table of "frmAPVoucherEdit", the same name as ME_NAME. The prompt names
		/// the record as "vendor number - vendor name".
		/// </summary>
		protected override bool EntityDelete()
		{
			const string cPARENT_NAME = "frmAPVoucherEdit";

			string sConfirm = Strings.StringGet(cPARENT_NAME, "AreYouSure");
			string sRecord = Strings.StringGet(cPARENT_NAME, "Record");


			// Deletes only after the user answers Yes; No returns false and the record is kept.
			if (DGMessagebox.Show(Strings.MessageStringGet(cPARENT_NAME, "AreYouSureYouWantToDeleteTheItemnameItemtext", sRecord, (_oQVoucher.VendorNumber + " - " + _oQVoucher.VendorName)), sConfirm, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_oQVoucher.Delete(_iID);
				return true;
			}
			else { return false; }
		}

		/// <summary>
		/// The form hides with OK only when validation and save succeed; on false it stays open so
		/// the user can fill in the required fields.
		/// </summary>
		private void cmdOK_Click(object eventSender, EventArgs eventArgs)
		{
			try
			{
				if (ScreenValidateAndSave(false))
				{
					FormManager.FormHide(this, DialogResult.OK);
				}
			}
			catch (Exception ex) { ErrMod.DisplayError(ex); }
		}

		/// <summary>
		/// Returns true unconditionally; a failing save surfaces as an exception, which passes
		/// through ScreenValidateAndSave's finally and is shown by cmdOK_Click.
		/// </summary>
		protected override bool ObjectSave()
		{
			_oQVoucher.SaveARSalesTaxMode();

			return true;
		}

		protected override void ObjectPostSave()
		{
			// Taken from the voucher after the save, so a newly created record reports the ID it
			// was given on save.
			_iIDLastAdded = _oQVoucher.ID;
		}

		#region EventHandlers

		/// <summary>
		/// Wired to the adjustment control in InitializeComponent; an error while recalculating is
		/// shown rather than thrown out of the event.
		/// </summary>
		private void calcAdjAmount_ValueChange(object sender, EventArgs e)
		{
			try
			{
				CalcTotal();
			}
			catch (Exception ex) { ErrMod.DisplayError(ex); }
		}

		/// <summary>
		/// KeyPreview is true on this form, so keys pressed in child controls also reach this
		/// handler, which passes them to the help system with this dialog's context ID.
		/// </summary>
		private void frmAPQVoucherEdit_KeyUp(object sender, KeyEventArgs e)
		{
			HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.contextID_AP_Quick_Tax_DLG);
		}

		#endregion EventHandlers


		#region  Windows VB6 Code

		#region VB6 Compatibility

		/// <summary>
		/// Builds a default instance on first use and builds a new one whenever the stored instance
		/// has been disposed. The flag set around the constructor call lets the constructor adopt
		/// the new object as the default instance.
		/// </summary>
		[Obsolete("Avoid using default instances in new code.  Instead, request instances from the DG.Utils.UI.FormManager.")]
		private static frmAPQVoucherEdit VBDefInstance
		{
			get
			{
				if (_vb6FormDefInstance == null || _vb6FormDefInstance.IsDisposed)
				{
					_InitializingDefInstance = true;
					_vb6FormDefInstance = new frmAPQVoucherEdit();
					_InitializingDefInstance = false;
				}
				return _vb6FormDefInstance;
			}
			set
			{
				_vb6FormDefInstance = value;
			}
		}
		#endregion

		#region Top Level Form Methods
		/// <summary>
		/// Runs the default-instance bookkeeping first, then builds the controls, then localizes
		/// them; Localize needs the controls, so it must come after InitializeComponent.
		/// </summary>
		public frmAPQVoucherEdit()
		{
			// The first instance becomes the default instance only while VBDefInstance is building
			// it, or when this form type holds the entry point.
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
						//For the start-up form, the first instance created is the default instance.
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
			//This call is required by the Windows Form Designer.
			InitializeComponent();

			this.Localize();
		}


		#endregion


		/// <summary>
		/// Disposing is false when called from a finalizer; then only the base class runs, and
		/// neither FormTerminate nor the components are touched.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				// The flag ensures FormTerminate runs only once, even if Dispose is called more
				// than once.
				if (!this.bTerminateCalled_Dispose)
				{
					FormTerminate();
					this.bTerminateCalled_Dispose = true;
				}
				if (!(this.components == null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

		#region Static Variables
		/// <summary>
		/// Shared by every instance of this form; set by VBDefInstance or by the constructor in the
		/// two cases it allows.
		/// </summary>
		static private frmAPQVoucherEdit _vb6FormDefInstance;
		/// <summary>
		/// True only while VBDefInstance is running the constructor, so that constructor call
		/// adopts its instance.
		/// </summary>
		static private bool _InitializingDefInstance;
		#endregion

		/// <summary>
		/// Set after the first FormTerminate, so repeated Dispose calls skip it.
		/// </summary>
		private bool bTerminateCalled_Dispose;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private DG.Controls.DGLabel lblVendorInvoice;
		private DG.Controls.DGTextbox txtVendorInvoice;
		private DG.Controls.DGTextbox txtDescription;
		private DG.Controls.DGLabel lblDescription;
		private DG.Controls.DGLabel lblPrimaryNote;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private DG.Controls.DGButton cmdCancel;
		private DG.Controls.DGButton cmdOK;
		private DG.Controls.DGLabel lblTaxVendorLabel;
		private DG.Controls.DGLabel lblTaxVendor;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		public DG.Controls.DGCheckBox chkActive;
		private DG.Controls.DGButton cmdApply;
		private System.Windows.Forms.Panel pnlSummary;
		private System.Windows.Forms.TableLayoutPanel tblSummary;
		/// <summary>
		/// Rewritten by CalcTotal each time the adjustment changes.
		/// </summary>
		public DG.Controls.DGLabel lblTotalValue;
		/// <summary>
		/// Shows the voucher amount before adjustment; hidden together with the adjustment rows
		/// when TaxConsumptionTypeID is 2.
		/// </summary>
		public DG.Controls.DGLabel lblItemsTotalValue;
		private DG.Controls.DGDividerLabel lblSummary;
		/// <summary>
		/// A 2-pixel gray label drawn as the rule above the total.
		/// </summary>
		private DG.Controls.DGLabel _Line_1;
		private DG.Controls.DGLabel lblTotal;
		private DG.Controls.DGLabel lblAmount;
		private DG.Controls.DGLabel lblAdjAmount;
		/// <summary>
		/// Holds the adjustment with 2 decimal places, from -999999999999 to 999999999999, and
		/// cannot be left empty, so CalcTotal always has a number to add.
		/// </summary>
		private DG.Controls.DGCalc calcAdjAmount;
		private DG.Controls.DGTextbox txtPrimaryNote;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.lblTaxVendorLabel = new DG.Controls.DGLabel();
			this.lblTaxVendor = new DG.Controls.DGLabel();
			this.pnlSummary = new System.Windows.Forms.Panel();
			this.tblSummary = new System.Windows.Forms.TableLayoutPanel();
			this.lblTotalValue = new DG.Controls.DGLabel();
			this.lblItemsTotalValue = new DG.Controls.DGLabel();
			this.lblSummary = new DG.Controls.DGDividerLabel();
			this._Line_1 = new DG.Controls.DGLabel();
			this.lblTotal = new DG.Controls.DGLabel();
			this.lblAmount = new DG.Controls.DGLabel();
			this.lblAdjAmount = new DG.Controls.DGLabel();
			this.calcAdjAmount = new DG.Controls.DGCalc();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.lblVendorInvoice = new DG.Controls.DGLabel();
			this.txtVendorInvoice = new DG.Controls.DGTextbox();
			this.txtDescription = new DG.Controls.DGTextbox();
			this.lblDescription = new DG.Controls.DGLabel();
			this.lblPrimaryNote = new DG.Controls.DGLabel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.cmdCancel = new DG.Controls.DGButton();
			this.cmdOK = new DG.Controls.DGButton();
			this.txtPrimaryNote = new DG.Controls.DGTextbox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.chkActive = new DG.Controls.DGCheckBox();
			this.cmdApply = new DG.Controls.DGButton();
			this.pnlSummary.SuspendLayout();
			this.tblSummary.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcAdjAmount)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTaxVendorLabel
			// 
			this.lblTaxVendorLabel.AutoSize = true;
			this.lblTaxVendorLabel.Location = new System.Drawing.Point(0, 2);
			this.lblTaxVendorLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblTaxVendorLabel.Name = "lblTaxVendorLabel";
			this.lblTaxVendorLabel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblTaxVendorLabel.Required = false;
			this.lblTaxVendorLabel.ReserveSpace = true;
			this.lblTaxVendorLabel.RightToModify = 0;
			this.lblTaxVendorLabel.RightToView = 0;
			this.lblTaxVendorLabel.Size = new System.Drawing.Size(78, 17);
			this.lblTaxVendorLabel.TabIndex = 0;
			this.lblTaxVendorLabel.Text = "Tax Vendor:";
			this.lblTaxVendorLabel.WordWrapWidth = 0;
			// 
			// lblTaxVendor
			// 
			this.lblTaxVendor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTaxVendor.Location = new System.Drawing.Point(95, 2);
			this.lblTaxVendor.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblTaxVendor.Name = "lblTaxVendor";
			this.lblTaxVendor.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblTaxVendor.Required = false;
			this.lblTaxVendor.ReserveSpace = false;
			this.lblTaxVendor.RightToModify = 0;
			this.lblTaxVendor.RightToView = 0;
			this.lblTaxVendor.Size = new System.Drawing.Size(289, 20);
			this.lblTaxVendor.TabIndex = 1;
			this.lblTaxVendor.WordWrapWidth = 0;
			// 
			// pnlSummary
			// 
			this.pnlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlSummary.AutoSize = true;
			this.pnlSummary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.pnlSummary.BackColor = System.Drawing.SystemColors.Info;
			this.pnlSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSummary.Controls.Add(this.tblSummary);
			this.pnlSummary.Location = new System.Drawing.Point(396, 0);
			this.pnlSummary.Margin = new System.Windows.Forms.Padding(0);
			this.pnlSummary.Name = "pnlSummary";
			this.pnlSummary.Padding = new System.Windows.Forms.Padding(2);
			this.tableLayoutPanel1.SetRowSpan(this.pnlSummary, 3);
			this.pnlSummary.Size = new System.Drawing.Size(234, 90);
			this.pnlSummary.TabIndex = 6;
			// 
			// tblSummary
			// 
			this.tblSummary.AutoSize = true;
			this.tblSummary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblSummary.BackColor = System.Drawing.Color.Transparent;
			this.tblSummary.ColumnCount = 3;
			this.tblSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.tblSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblSummary.Controls.Add(this.lblTotalValue, 2, 4);
			this.tblSummary.Controls.Add(this.lblItemsTotalValue, 2, 1);
			this.tblSummary.Controls.Add(this.lblSummary, 0, 0);
			this.tblSummary.Controls.Add(this._Line_1, 2, 3);
			this.tblSummary.Controls.Add(this.lblTotal, 0, 4);
			this.tblSummary.Controls.Add(this.lblAmount, 1, 1);
			this.tblSummary.Controls.Add(this.lblAdjAmount, 1, 2);
			this.tblSummary.Controls.Add(this.calcAdjAmount, 2, 2);
			this.tblSummary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblSummary.Location = new System.Drawing.Point(2, 2);
			this.tblSummary.Name = "tblSummary";
			this.tblSummary.RowCount = 5;
			this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblSummary.Size = new System.Drawing.Size(228, 84);
			this.tblSummary.TabIndex = 0;
			// 
			// lblTotalValue
			// 
			this.lblTotalValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblTotalValue.BackColor = System.Drawing.Color.Transparent;
			this.lblTotalValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTotalValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotalValue.ForeColor = System.Drawing.Color.Black;
			this.lblTotalValue.Location = new System.Drawing.Point(112, 67);
			this.lblTotalValue.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
			this.lblTotalValue.Name = "lblTotalValue";
			this.lblTotalValue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblTotalValue.Required = false;
			this.lblTotalValue.ReserveSpace = false;
			this.lblTotalValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTotalValue.RightToModify = 0;
			this.lblTotalValue.RightToView = 0;
			this.lblTotalValue.Size = new System.Drawing.Size(86, 16);
			this.lblTotalValue.TabIndex = 7;
			this.lblTotalValue.Text = "[$0.00";
			this.lblTotalValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblTotalValue.WordWrapWidth = 0;
			// 
			// lblItemsTotalValue
			// 
			this.lblItemsTotalValue.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblItemsTotalValue.BackColor = System.Drawing.Color.Transparent;
			this.lblItemsTotalValue.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblItemsTotalValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblItemsTotalValue.ForeColor = System.Drawing.Color.Black;
			this.lblItemsTotalValue.Location = new System.Drawing.Point(112, 16);
			this.lblItemsTotalValue.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
			this.lblItemsTotalValue.Name = "lblItemsTotalValue";
			this.lblItemsTotalValue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblItemsTotalValue.Required = false;
			this.lblItemsTotalValue.ReserveSpace = false;
			this.lblItemsTotalValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblItemsTotalValue.RightToModify = 0;
			this.lblItemsTotalValue.RightToView = 0;
			this.lblItemsTotalValue.Size = new System.Drawing.Size(86, 16);
			this.lblItemsTotalValue.TabIndex = 2;
			this.lblItemsTotalValue.Text = "[$0.00";
			this.lblItemsTotalValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.lblItemsTotalValue.WordWrapWidth = 0;
			// 
			// lblSummary
			// 
			this.lblSummary.BackColor = System.Drawing.Color.Transparent;
			this.tblSummary.SetColumnSpan(this.lblSummary, 3);
			this.lblSummary.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSummary.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblSummary.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSummary.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblSummary.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
			this.lblSummary.Location = new System.Drawing.Point(0, 0);
			this.lblSummary.Margin = new System.Windows.Forms.Padding(0);
			this.lblSummary.MinimumSize = new System.Drawing.Size(57, 12);
			this.lblSummary.Name = "lblSummary";
			this.lblSummary.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblSummary.Required = false;
			this.lblSummary.ReserveSpace = false;
			this.lblSummary.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSummary.RightToView = 0;
			this.lblSummary.Size = new System.Drawing.Size(228, 16);
			this.lblSummary.TabIndex = 0;
			this.lblSummary.TabStop = false;
			this.lblSummary.Text = "[Summary]";
			// 
			// _Line_1
			// 
			this._Line_1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._Line_1.BackColor = System.Drawing.Color.Gray;
			this._Line_1.Location = new System.Drawing.Point(112, 63);
			this._Line_1.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
			this._Line_1.Name = "_Line_1";
			this._Line_1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this._Line_1.Required = false;
			this._Line_1.ReserveSpace = true;
			this._Line_1.RightToModify = 0;
			this._Line_1.RightToView = 0;
			this._Line_1.Size = new System.Drawing.Size(86, 2);
			this._Line_1.TabIndex = 5;
			this._Line_1.WordWrapWidth = 0;
			// 
			// lblTotal
			// 
			this.lblTotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblTotal.AutoSize = true;
			this.lblTotal.BackColor = System.Drawing.Color.Transparent;
			this.tblSummary.SetColumnSpan(this.lblTotal, 2);
			this.lblTotal.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblTotal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotal.ForeColor = System.Drawing.Color.Black;
			this.lblTotal.Location = new System.Drawing.Point(3, 67);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblTotal.Required = false;
			this.lblTotal.ReserveSpace = false;
			this.lblTotal.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblTotal.RightToModify = 0;
			this.lblTotal.RightToView = 0;
			this.lblTotal.Size = new System.Drawing.Size(49, 17);
			this.lblTotal.TabIndex = 6;
			this.lblTotal.Text = "[Total:]";
			this.lblTotal.WordWrapWidth = 0;
			// 
			// lblAmount
			// 
			this.lblAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAmount.AutoSize = true;
			this.lblAmount.BackColor = System.Drawing.Color.Transparent;
			this.lblAmount.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblAmount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAmount.ForeColor = System.Drawing.Color.Black;
			this.lblAmount.Location = new System.Drawing.Point(18, 16);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblAmount.Required = false;
			this.lblAmount.ReserveSpace = false;
			this.lblAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblAmount.RightToModify = 0;
			this.lblAmount.RightToView = 0;
			this.lblAmount.Size = new System.Drawing.Size(62, 17);
			this.lblAmount.TabIndex = 1;
			this.lblAmount.Text = "[Amount:]";
			this.lblAmount.WordWrapWidth = 0;
			// 
			// lblAdjAmount
			// 
			this.lblAdjAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblAdjAmount.AutoSize = true;
			this.lblAdjAmount.BackColor = System.Drawing.Color.Transparent;
			this.lblAdjAmount.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblAdjAmount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAdjAmount.ForeColor = System.Drawing.Color.Black;
			this.lblAdjAmount.Location = new System.Drawing.Point(18, 39);
			this.lblAdjAmount.Name = "lblAdjAmount";
			this.lblAdjAmount.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblAdjAmount.Required = false;
			this.lblAdjAmount.ReserveSpace = false;
			this.lblAdjAmount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblAdjAmount.RightToModify = 0;
			this.lblAdjAmount.RightToView = 0;
			this.lblAdjAmount.Size = new System.Drawing.Size(85, 17);
			this.lblAdjAmount.TabIndex = 3;
			this.lblAdjAmount.Text = "[Adj. Amount:]";
			this.lblAdjAmount.WordWrapWidth = 0;
			// 
			// calcAdjAmount
			// 
			this.calcAdjAmount.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.calcAdjAmount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.calcAdjAmount.CalculatorVisible = true;
			this.calcAdjAmount.CanBeEmpty = false;
			this.calcAdjAmount.CtlEnabled = -1;
			this.calcAdjAmount.DecimalPlaces = 2;
			this.calcAdjAmount.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.DefaultPrecision;
			this.calcAdjAmount.Location = new System.Drawing.Point(110, 36);
			this.calcAdjAmount.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this.calcAdjAmount.MinimumSize = new System.Drawing.Size(4, 23);
			this.calcAdjAmount.Name = "calcAdjAmount";
			this.calcAdjAmount.NumericMaxValue = 999999999999D;
			this.calcAdjAmount.NumericMinValue = -999999999999D;
			this.calcAdjAmount.NumericValue = 0D;
			this.calcAdjAmount.Padding = new System.Windows.Forms.Padding(2);
			this.calcAdjAmount.RightToModify = 0;
			this.calcAdjAmount.RightToView = 0;
			this.calcAdjAmount.Size = new System.Drawing.Size(108, 23);
			this.calcAdjAmount.TabIndex = 4;
			this.calcAdjAmount.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Numeric;
			this.calcAdjAmount.UseThousandsSeparator = true;
			this.calcAdjAmount.ValueChange += new System.EventHandler(this.calcAdjAmount_ValueChange);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.lblTaxVendorLabel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.pnlSummary, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblTaxVendor, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblVendorInvoice, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.txtVendorInvoice, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.txtDescription, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblPrimaryNote, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 5);
			this.tableLayoutPanel1.Controls.Add(this.txtPrimaryNote, 0, 4);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(630, 317);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// lblVendorInvoice
			// 
			this.lblVendorInvoice.AutoSize = true;
			this.lblVendorInvoice.Location = new System.Drawing.Point(0, 25);
			this.lblVendorInvoice.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblVendorInvoice.Name = "lblVendorInvoice";
			this.lblVendorInvoice.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblVendorInvoice.Required = true;
			this.lblVendorInvoice.ReserveSpace = true;
			this.lblVendorInvoice.RightToModify = 0;
			this.lblVendorInvoice.RightToView = 0;
			this.lblVendorInvoice.Size = new System.Drawing.Size(95, 17);
			this.lblVendorInvoice.TabIndex = 2;
			this.lblVendorInvoice.Text = "Vendor Invoice:";
			this.lblVendorInvoice.WordWrapWidth = 0;
			// 
			// txtVendorInvoice
			// 
			this.txtVendorInvoice.Location = new System.Drawing.Point(95, 23);
			this.txtVendorInvoice.Margin = new System.Windows.Forms.Padding(0);
			this.txtVendorInvoice.Name = "txtVendorInvoice";
			this.txtVendorInvoice.RightToModify = 0;
			this.txtVendorInvoice.RightToView = 0;
			this.txtVendorInvoice.Size = new System.Drawing.Size(149, 21);
			this.txtVendorInvoice.TabIndex = 3;
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription.Location = new System.Drawing.Point(95, 46);
			this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
			this.txtDescription.MaxLength = 255;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.RightToModify = 0;
			this.txtDescription.RightToView = 0;
			this.txtDescription.Size = new System.Drawing.Size(289, 38);
			this.txtDescription.TabIndex = 5;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(0, 48);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblDescription.Required = true;
			this.lblDescription.ReserveSpace = true;
			this.lblDescription.RightToModify = 0;
			this.lblDescription.RightToView = 0;
			this.lblDescription.Size = new System.Drawing.Size(72, 17);
			this.lblDescription.TabIndex = 4;
			this.lblDescription.Text = "Description";
			this.lblDescription.WordWrapWidth = 0;
			// 
			// lblPrimaryNote
			// 
			this.lblPrimaryNote.AutoSize = true;
			this.lblPrimaryNote.Location = new System.Drawing.Point(0, 92);
			this.lblPrimaryNote.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.lblPrimaryNote.Name = "lblPrimaryNote";
			this.lblPrimaryNote.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this.lblPrimaryNote.Required = false;
			this.lblPrimaryNote.ReserveSpace = true;
			this.lblPrimaryNote.RightToModify = 0;
			this.lblPrimaryNote.RightToView = 0;
			this.lblPrimaryNote.Size = new System.Drawing.Size(85, 17);
			this.lblPrimaryNote.TabIndex = 7;
			this.lblPrimaryNote.Text = "Primary Note:";
			this.lblPrimaryNote.WordWrapWidth = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.cmdCancel, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.cmdOK, 0, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(478, 293);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(152, 24);
			this.tableLayoutPanel2.TabIndex = 9;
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
			this.cmdCancel.Location = new System.Drawing.Point(82, 0);
			this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.RightToView = 0;
			this.cmdCancel.Size = new System.Drawing.Size(70, 24);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "[Cancel]";
			this.cmdCancel.UseVisualStyleBackColor = false;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.cmdOK.AutoSize = true;
			this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(6, 0);
			this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOK.RightToView = 0;
			this.cmdOK.Size = new System.Drawing.Size(70, 24);
			this.cmdOK.TabIndex = 0;
			this.cmdOK.Text = "[OK]";
			this.cmdOK.UseVisualStyleBackColor = false;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// txtPrimaryNote
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.txtPrimaryNote, 3);
			this.txtPrimaryNote.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtPrimaryNote.Location = new System.Drawing.Point(0, 109);
			this.txtPrimaryNote.Margin = new System.Windows.Forms.Padding(0);
			this.txtPrimaryNote.Multiline = true;
			this.txtPrimaryNote.Name = "txtPrimaryNote";
			this.txtPrimaryNote.RightToModify = 0;
			this.txtPrimaryNote.RightToView = 0;
			this.txtPrimaryNote.Size = new System.Drawing.Size(630, 169);
			this.txtPrimaryNote.TabIndex = 8;
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 5;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.chkActive, 1, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(200, 100);
			this.tableLayoutPanel3.TabIndex = 0;
			// 
			// chkActive
			// 
			this.chkActive.AutoSize = true;
			this.chkActive.BackColor = System.Drawing.SystemColors.Control;
			this.chkActive.Checked = true;
			this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActive.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkActive.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkActive.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkActive.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkActive.Location = new System.Drawing.Point(3, 3);
			this.chkActive.Name = "chkActive";
			this.chkActive.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkActive.RightToModify = 0;
			this.chkActive.RightToView = 0;
			this.chkActive.Size = new System.Drawing.Size(70, 18);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "[Acti&ve]";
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
			this.cmdApply.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdApply.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdApply.Location = new System.Drawing.Point(363, 0);
			this.cmdApply.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.cmdApply.MaximumSize = new System.Drawing.Size(0, 24);
			this.cmdApply.MinimumSize = new System.Drawing.Size(70, 24);
			this.cmdApply.Name = "cmdApply";
			this.cmdApply.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdApply.RightToView = 0;
			this.cmdApply.Size = new System.Drawing.Size(70, 24);
			this.cmdApply.TabIndex = 3;
			this.cmdApply.Text = "[Apply]";
			this.cmdApply.UseVisualStyleBackColor = false;
			// 
			// frmAPQVoucherEdit
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(676, 366);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAPQVoucherEdit";
			this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmAPQVoucherEdit";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmAPQVoucherEdit_KeyUp);
			this.pnlSummary.ResumeLayout(false);
			this.pnlSummary.PerformLayout();
			this.tblSummary.ResumeLayout(false);
			this.tblSummary.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.calcAdjAmount)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
} //end of root namespace
