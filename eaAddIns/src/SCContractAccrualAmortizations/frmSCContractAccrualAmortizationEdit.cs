/*
 * Edits one contract's amortization through a CoSCContractAccrualAmortization object. LoadContract
 * builds a fresh object, fills the screen from the saved amortization or from contract defaults,
 * and enables editing. Calculate and Buyout copy the screen into that object through
 * ScreenToObject before asking it for a schedule. ShowSchedule redraws the list and the interest
 * total from whatever the object holds. Save and Buyout both reload the contract afterwards. A
 * lease with a termination date loads with its Calculate, Save and Buyout buttons disabled.
 */
using System;
using System.Windows.Forms;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Utils.UI;
using DG.Resources;
using DG.Environment;
using DG.Controls;

namespace eaAddIns.SCContractAccrualAmortizations
{
	/// <summary>
	/// A contract's lease amortization (MainForm "SCContractAmortizations"): pick the contract, enter the lease terms
	/// (funding date, first payment, term, annual interest rate in percent, amount financed, payment), compute and
	/// show the monthly schedule, save it to the contract (CoSCContractAccrualAmortization.Save), or buy the lease
	/// out on a date (the schedule up to the buyout, then CoSCContractAccrualAmortization.Buyout).
	/// </summary>
	public class frmSCContractAccrualAmortizationEdit : DGFormBase
	{
		#region Variables/Constants

		private const string ME_NAME = "frmSCContractAccrualAmortizationEdit";
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set by Init, and by LoadContract only once a contract has loaded; Save and Buyout act on
		/// this ID.
		/// </summary>
		private int _iContractID = Basic.IDNull;
		/// <summary>
		/// Replaced on each LoadContract. Calculate, Save and Buyout read its Amort, and their
		/// buttons stay disabled until a load has set it.
		/// </summary>
		private CoSCContractAccrualAmortization _oContractAmort = null;

		private Label lblContractNumber;
		private DGLookup lkupContract;
		private Label lblContract;
		private Label lblFundingDate;
		private DGDateTimePicker dtpFundingDate;
		private Label lblPaymentStartDate;
		private DGDateTimePicker dtpPaymentStartDate;
		private Label lblTerm;
		private DGCalc calcTerm;
		private Label lblInterestRate;
		private DGCalc calcInterestRate;
		private Label lblFinancedAmount;
		private DGCalc calcFinancedAmount;
		private Label lblPaymentAmount;
		private DGCalc calcPaymentAmount;
		private Label lblInterestTotal;
		private Label lblInterestTotalValue;
		private ListView lvwSchedule;
		private Button cmdCalculate;
		private Button cmdSave;
		private Label lblBuyoutDate;
		private DGDateTimePicker dtpBuyoutDate;
		private Label lblBuyoutGL;
		private DGLookup lkupBuyoutGL;
		private Button cmdBuyout;
		private Button cmdClose;

		#endregion

		public frmSCContractAccrualAmortizationEdit()
		{
			InitializeComponent();
			lkupContract.SetControlType(new DG.DB.Utils.ControlBL.CoLookupCtrlType("SC_CONTRACT"));
			lkupBuyoutGL.SetControlType(new DG.DB.Utils.ControlBL.CoLookupCtrlType("GL_ACCOUNTS_ACTIVE"));
			Text = Strings.StringGet(ME_NAME, "ContractAccrualAmortization", Ops.Dynamic);
			// Nothing can be edited or calculated until a contract loads.
			EnableEdit(false);
		}

		/// <summary>The contract to open (the record ID entered in the launcher); IDNull to pick one on the form.</summary>
		public void Init(int iContractID)
		{
			_iContractID = iContractID;
		}

		#region Events

		private void frmSCContractAccrualAmortizationEdit_Load(object sender, EventArgs e)
		{
			try
			{
				// IDNull means no contract was given; the user picks one with the lookup, whose
				// LookupID event loads it.
				if (_iContractID != Basic.IDNull)
				{
					lkupContract.ID = _iContractID;
					LoadContract(_iContractID);
				}
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void lkupContract_LookupID(object sender, DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				LoadContract(lkupContract.ID);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdCalculate_Click(object sender, EventArgs e)
		{
			try
			{
				Calculate();
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			try
			{
				// Recalculating first makes the saved schedule match the terms now on screen, not
				// an earlier calculation.
				Calculate();
				_oContractAmort.Save(_iContractID);
				// Reloading puts the stored record back on screen and into a new object.
				LoadContract(_iContractID);
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdBuyout_Click(object sender, EventArgs e)
		{
			try
			{
				Buyout();
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		private void cmdClose_Click(object sender, EventArgs e)
		{
			try
			{
				// Tells FormManager the form is done, with OK, before closing it.
				FormManager.FormHide(this, DialogResult.OK);
				Close();
			}
			catch (Exception ex)
			{
				ErrMod.DisplayError(ex);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>Loads the contract and its amortization. A contract without one starts from its own start date, the
		/// months to its expiry as the term and its base rate as the payment.</summary>
		private void LoadContract(int iContractID)
		{
			// A new object each time keeps nothing from the previous contract.
			_oContractAmort = new CoSCContractAccrualAmortization();
			lvwSchedule.Items.Clear();
			if (iContractID == Basic.IDNull)
			{
				lblContract.Text = "";
				EnableEdit(false);
				return;
			}
			_oContractAmort.Load(iContractID);
			// Load leaves ContractID at IDNull when there is no such contract.
			if (_oContractAmort.ContractID == Basic.IDNull)
			{
				lblContract.Text = "";
				EnableEdit(false);
				return;
			}
			// Only a contract that loaded becomes current; a failed pick returns above and keeps
			// the earlier ID.
			_iContractID = iContractID;
			lblContract.Text = _oContractAmort.FormText;

			CoSHAmortization oAmort = _oContractAmort.Amort;
			if (oAmort.AmortizationID != Basic.IDNull)
			{
				dtpFundingDate.Value = oAmort.FundingDate;
				dtpPaymentStartDate.Value = oAmort.PaymentStartDate;
				calcTerm.NumericValue = oAmort.Term;
				// The rate is stored as a fraction and shown as a percent: 0.065 shows as 6.5.
				calcInterestRate.NumericValue = oAmort.InterestRate * 100;
				calcFinancedAmount.NumericValue = (double)oAmort.FinancedAmount;
				calcPaymentAmount.NumericValue = (double)oAmort.PaymentAmount;
			}
			else
			{
				DateTime dtStart = Basic.IsDateNull(_oContractAmort.ContractStartDate) ? DateTime.Today : _oContractAmort.ContractStartDate;
				dtpFundingDate.Value = dtStart;
				dtpPaymentStartDate.Value = dtStart;
				// Whole months between the month numbers, ignoring days: starting in month 3 and
				// expiring in month 1 two years later gives 2*12 + 1 - 3 = 22. An expiry before
				// the start gives 0.
				calcTerm.NumericValue = Basic.IsDateNull(_oContractAmort.ContractExpDate) ? 0 :
					Math.Max(0, (_oContractAmort.ContractExpDate.Year - dtStart.Year) * 12 + _oContractAmort.ContractExpDate.Month - dtStart.Month);
				calcInterestRate.NumericValue = 0;
				calcFinancedAmount.NumericValue = 0;
				calcPaymentAmount.NumericValue = (double)_oContractAmort.BaseRate;
			}
			// Editing is enabled first; for a lease that was bought out, the block below then
			// turns its action buttons off again.
			EnableEdit(true);
			// A bought out lease is over: its schedule (up to the buyout) is shown, not changed.
			if (!Basic.IsDateNull(oAmort.TerminationDate))
			{
				cmdCalculate.Enabled = false;
				cmdSave.Enabled = false;
				cmdBuyout.Enabled = false;
				// Shows the date the lease ended in the buyout date box.
				dtpBuyoutDate.Value = oAmort.TerminationDate;
			}
			// Shows the saved details, or an empty list for a contract without an amortization.
			ShowSchedule();
		}

		/// <summary>The screen's terms into the amortization, the payments ending Term - 1 months after the first.</summary>
		private void ScreenToObject()
		{
			CoSHAmortization oAmort = _oContractAmort.Amort;
			oAmort.FundingDate = dtpFundingDate.Value.Date;
			oAmort.PaymentStartDate = dtpPaymentStartDate.Value.Date;
			// A fractional term is truncated: 36.7 becomes 36.
			oAmort.Term = (int)calcTerm.NumericValue;
			// Reverses the percent display: 6.5 becomes 0.065.
			oAmort.InterestRate = calcInterestRate.NumericValue / 100;
			oAmort.FinancedAmount = (currency)calcFinancedAmount.NumericValue;
			oAmort.PaymentAmount = (currency)calcPaymentAmount.NumericValue;
			// The last payment falls Term - 1 months after the first: a term of 36 ends 35 months
			// later. A term of 0 or 1 ends on the first payment date.
			oAmort.PaymentEndDate = oAmort.PaymentStartDate.AddMonths(Math.Max(oAmort.Term - 1, 0));
		}

		/// <summary>Computes the schedule of the screen's terms; the interest total is the interest of its rows.</summary>
		private void Calculate()
		{
			ScreenToObject();
			CoSHAmortization oAmort = _oContractAmort.Amort;
			// Passes the stored TerminationDate; Buyout calls the same method with the chosen
			// buyout date instead.
			oAmort.CalculateAmortizationSchedule(oAmort.FundingDate, oAmort.PaymentStartDate, oAmort.Term, oAmort.InterestRate, oAmort.PaymentAmount, oAmort.FinancedAmount, oAmort.TerminationDate);
			currency cInterest = 0;
			// The buyout row is left out, so the total holds only the interest of the regular
			// payments.
			foreach (CoSHAmortizationDetail oDetail in oAmort.Details)
				if (!oDetail.BuyOutDetail)
					cInterest = cInterest + oDetail.InterestAmount;
			oAmort.InterestTotal = cInterest;
			ShowSchedule();
		}

		/// <summary>Buys the saved lease out on the buyout date: the schedule up to that date gives the buyout amount and
		/// the buyout month's principal and interest, which are posted to the buyout account once confirmed.</summary>
		private void Buyout()
		{
			// An amortization that was never saved has no ID to post a buyout against.
			if (_oContractAmort.AccrualAmortizationID == Basic.IDNull)
			{
				DGMessagebox.Show(this, Strings.MessageStringGet(ME_NAME, "SaveTheAmortizationBeforeABuyout"), Common.ExecutingAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// A buyout account is required; CheckRequiredControls returns false when it is empty.
			CFieldRequired oRequired = new CFieldRequired();
			oRequired.AddControl(lkupBuyoutGL, lblBuyoutGL);
			if (!oRequired.CheckRequiredControls())
				return;

			// The buyout uses the terms now on screen, whether or not they were saved.
			ScreenToObject();
			CoSHAmortization oAmort = _oContractAmort.Amort;
			DateTime dtBuyout = dtpBuyoutDate.Value.Date;
			// Using the buyout date as the end date stops the schedule there and fills
			// BuyoutAmount and its principal and interest parts.
			oAmort.CalculateAmortizationSchedule(oAmort.FundingDate, oAmort.PaymentStartDate, oAmort.Term, oAmort.InterestRate, oAmort.PaymentAmount, oAmort.FinancedAmount, dtBuyout);
			// The schedule is shown before the question, so the user can check the amounts first.
			ShowSchedule();
			// Answering No posts nothing; the recalculated schedule stays on screen until the next
			// load.
			if (DGMessagebox.Show(this, Strings.MessageStringGet(ME_NAME, "BuyOutTheLeaseOnForContinue", dtBuyout.ToShortDateString(), ((double)oAmort.BuyoutAmount).ToString("N2")),
				Common.ExecutingAppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			_oContractAmort.Buyout(dtBuyout, oAmort.BuyoutAmount, oAmort.BuyoutPrincipalAmount, oAmort.BuyoutInterestAmount, lkupBuyoutGL.ID);
			// Reloading shows the lease as terminated, with its action buttons disabled.
			LoadContract(_iContractID);
		}

		private void ShowSchedule()
		{
			CoSHAmortization oAmort = _oContractAmort.Amort;
			lvwSchedule.BeginUpdate();
			lvwSchedule.Items.Clear();
			foreach (CoSHAmortizationDetail oDetail in oAmort.Details)
			{
				// The buyout row is labelled as such in place of a number.
				ListViewItem oItem = new ListViewItem(oDetail.BuyOutDetail ? Strings.StringGet(ME_NAME, "Buyout", Ops.Dynamic) : oDetail.DetailID.ToString());
				oItem.SubItems.Add(oDetail.Date.ToShortDateString());
				oItem.SubItems.Add(((double)oDetail.PaymentAmount).ToString("N2"));
				oItem.SubItems.Add(((double)oDetail.PrincipalAmount).ToString("N2"));
				oItem.SubItems.Add(((double)oDetail.InterestAmount).ToString("N2"));
				oItem.SubItems.Add(((double)oDetail.BalanceAmount).ToString("N2"));
				oItem.SubItems.Add(((double)oDetail.RemainingPaymentBalanceAmount).ToString("N2"));
				lvwSchedule.Items.Add(oItem);
			}
			lvwSchedule.EndUpdate();
			lblInterestTotalValue.Text = ((double)oAmort.InterestTotal).ToString("N2");
		}

		private void EnableEdit(bool bEnable)
		{
			// The contract lookup and the Close button are left out, so another contract can
			// always be picked and the form closed.
			foreach (Control c in new Control[] { dtpFundingDate, dtpPaymentStartDate, calcTerm, calcInterestRate, calcFinancedAmount, calcPaymentAmount, cmdCalculate, cmdSave, dtpBuyoutDate, lkupBuyoutGL, cmdBuyout })
				c.Enabled = bEnable;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Label NewLabel(string sName, string sKey, int x, int y)
		{
			Label lbl = new Label();
			lbl.Name = sName;
			lbl.Text = Strings.StringGet(ME_NAME, sKey, Ops.Dynamic);
			// Moves the label down 3 pixels so its text lines up with the 21-pixel control beside
			// it.
			lbl.Location = new System.Drawing.Point(x, y + 3);
			lbl.Size = new System.Drawing.Size(130, 20);
			Controls.Add(lbl);
			return lbl;
		}

		private T Place<T>(T c, string sName, int x, int y, int w) where T : Control
		{
			c.Name = sName;
			c.Location = new System.Drawing.Point(x, y);
			// Buttons are 23 pixels high and other controls 21; lvwSchedule's size is set again
			// after placing.
			c.Size = new System.Drawing.Size(w, c is Button ? 23 : 21);
			Controls.Add(c);
			return c;
		}

		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			SuspendLayout();

			lblContractNumber = NewLabel("lblContractNumber", "Contract", 12, 12);
			lkupContract = Place(new DGLookup(), "lkupContract", 148, 12, 250);
			lkupContract.LookupID += new DGLookup.DGLookupIDEventHandler(lkupContract_LookupID);
			lblContract = Place(new Label(), "lblContract", 410, 15, 420);
			lblContract.AutoEllipsis = true;
			lblFundingDate = NewLabel("lblFundingDate", "FundingDate", 12, 42);
			dtpFundingDate = Place(new DGDateTimePicker(), "dtpFundingDate", 148, 42, 120);
			dtpFundingDate.Format = DateTimePickerFormat.Short;
			lblPaymentStartDate = NewLabel("lblPaymentStartDate", "PaymentStartDate", 12, 69);
			dtpPaymentStartDate = Place(new DGDateTimePicker(), "dtpPaymentStartDate", 148, 69, 120);
			dtpPaymentStartDate.Format = DateTimePickerFormat.Short;
			lblTerm = NewLabel("lblTerm", "TermMonths", 12, 96);
			calcTerm = Place(new DGCalc(), "calcTerm", 148, 96, 120);
			lblInterestRate = NewLabel("lblInterestRate", "InterestRatePercent", 300, 42);
			calcInterestRate = Place(new DGCalc(), "calcInterestRate", 436, 42, 120);
			lblFinancedAmount = NewLabel("lblFinancedAmount", "AmountFinanced", 300, 69);
			calcFinancedAmount = Place(new DGCalc(), "calcFinancedAmount", 436, 69, 120);
			calcFinancedAmount.TextFormat = DGCalc.DGCalcNumericFormat.CURRENCY;
			lblPaymentAmount = NewLabel("lblPaymentAmount", "Payment", 300, 96);
			calcPaymentAmount = Place(new DGCalc(), "calcPaymentAmount", 436, 96, 120);
			calcPaymentAmount.TextFormat = DGCalc.DGCalcNumericFormat.CURRENCY;
			lblInterestTotal = NewLabel("lblInterestTotal", "InterestTotal", 588, 42);
			lblInterestTotalValue = Place(new Label(), "lblInterestTotalValue", 724, 45, 100);
			cmdCalculate = Place(new Button(), "cmdCalculate", 588, 94, 110);
			cmdCalculate.Text = Strings.StringGet(ME_NAME, "Calculate", Ops.Dynamic);
			cmdCalculate.Click += new EventHandler(cmdCalculate_Click);
			cmdSave = Place(new Button(), "cmdSave", 714, 94, 110);
			cmdSave.Text = Strings.StringGet(ME_NAME, "Save", Ops.Dynamic);
			cmdSave.Click += new EventHandler(cmdSave_Click);

			lvwSchedule = Place(new ListView(), "lvwSchedule", 12, 128, 812);
			lvwSchedule.Size = new System.Drawing.Size(812, 300);
			lvwSchedule.View = View.Details;
			lvwSchedule.FullRowSelect = true;
			lvwSchedule.GridLines = true;
			foreach (string sKey in new[] { "No", "Date", "Payment", "Principal", "Interest", "Balance", "RemainingPayments" })
				lvwSchedule.Columns.Add(Strings.StringGet(ME_NAME, sKey, Ops.Dynamic), sKey == "No" ? 70 : 118, sKey == "No" || sKey == "Date" ? HorizontalAlignment.Left : HorizontalAlignment.Right).Name = sKey;

			lblBuyoutDate = NewLabel("lblBuyoutDate", "BuyoutDate", 12, 440);
			dtpBuyoutDate = Place(new DGDateTimePicker(), "dtpBuyoutDate", 148, 440, 120);
			dtpBuyoutDate.Format = DateTimePickerFormat.Short;
			lblBuyoutGL = NewLabel("lblBuyoutGL", "BuyoutAccount", 300, 440);
			lkupBuyoutGL = Place(new DGLookup(), "lkupBuyoutGL", 436, 440, 250);
			cmdBuyout = Place(new Button(), "cmdBuyout", 714, 438, 110);
			cmdBuyout.Text = Strings.StringGet(ME_NAME, "Buyout", Ops.Dynamic);
			cmdBuyout.Click += new EventHandler(cmdBuyout_Click);
			cmdClose = Place(new Button(), "cmdClose", 714, 476, 110);
			cmdClose.Text = Strings.StringGet(ME_NAME, "Close", Ops.Dynamic);
			cmdClose.Click += new EventHandler(cmdClose_Click);

			CancelButton = cmdClose;
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(836, 512);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = ME_NAME;
			Load += new EventHandler(frmSCContractAccrualAmortizationEdit_Load);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
