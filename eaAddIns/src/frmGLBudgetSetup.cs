/*
 * Collects two fiscal years, a revenue, expense and cost-of-goods adjustment and an override flag,
 * then runs the GLBudget_BudgetSetup stored procedure for the budget ID that Init stored. Load
 * fills in defaults, and OK checks that both year fields are filled before it calls
 * CreateBudgetDetails and hides the dialog with DialogResult.OK. If Init is never called, the
 * procedure receives Basic.IDNull as the budget ID. Each account type's choice becomes a
 * multiplier, and the procedure's reported row count is shown to the user afterwards.
 */
using System;
using System.Windows.Forms;
using DG;
using Resources = DG.Resources;
using DG.DB;
using DG.DB.Utils;
using DG.Utils;
using DG.Utils.UI;
using DG.Environment;

namespace eaAddIns
{
    partial class frmGLBudgetSetup : DGFormEntity
    {

    #region class variables and constants
        private const string ME_NAME = "frmGLBudgetSetup";
        /// <summary>
        /// Written only when the procedure call returns results; otherwise the message reports the
        /// value it already held, which is 0 on the first run.
        /// </summary>
        private int _iDetailsInsertedOrUpdated;
        private int _iBudgetID = Basic.IDNull;
    #endregion

        #region public constructor
        public frmGLBudgetSetup()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized strings replace the bracketed
            // placeholder texts that the designer assigns.
            Localize();
        }
        #endregion
        #region public methods


        private void frmGLBudgetSetup_Load(object sender, EventArgs e)
        {
            try
            {
                // Default Values
                calcFiscalYearBase.NumericValue = DateTime.Now.Year;
                // These defaults replace the fixed years set in the designer, so the base year is
                // the current year and the target year is the following one.
                calcFiscalYearCreate.NumericValue = DateTime.Now.Year + 1;
                //Fill combo boxes    
                foreach (ComboBox c in new ComboBox[] { cmbRevenue, cmbCostOfGoods, cmbExpense })
                {
                    // Clearing first keeps the entries from being added twice if Load runs again.
                    c.Items.Clear();
                    c.Items.Add("Increase");
                    c.Items.Add("Decrease");

                    c.SelectedText = "Increase";
                }

                chkOverrideExistingDetails.Checked = true;
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Must be called before the user presses OK, because CreateBudgetDetails passes this ID to
        /// the procedure.
        /// </summary>
        public void Init(int iBudgetID)
        {
            _iBudgetID = iBudgetID;
        }
        #region private methods

        // Validate the input and create the budget details
        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Check required fields are completed

                CFieldRequired FieldRequired = new CFieldRequired();

                FieldRequired.AddControl(calcFiscalYearBase, lblFiscalYearBase);
                FieldRequired.AddControl(calcFiscalYearCreate, lblFiscalYearCreate);


                // Only the two fiscal-year fields are registered; the adjustment fields cannot be
                // empty because their CanBeEmpty is false.
                if (!FieldRequired.CheckRequiredControls())
                {
                    return;
                }

                CreateBudgetDetails();

                // Reached only if CreateBudgetDetails does not throw; on an exception the error is
                // shown and the dialog stays open.
                FormManager.FormHide(this, DialogResult.OK);
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }

        // Cancel the edit
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (Exception ex)
            {
                ErrMod.DisplayError(ex);
            }
        }




        // Create the budget details
        private void CreateBudgetDetails()
        {
            // Get the multipliers from the elements
            double dRevenueMultiplier = cmbRevenue.Text == "Increase" ? (1 + calcRevenue.NumericValue) : (1 - calcRevenue.NumericValue);
            // The adjustment is added to or subtracted from 1: "Increase" with 0.05 gives 1.05,
            // and any other combo text with 0.05 gives 0.95.
            double dCOGMultiplier = cmbCostOfGoods.Text == "Increase" ? (1 + calcCostOfGoods.NumericValue) : (1 - calcCostOfGoods.NumericValue);
            double dExpenseMultiplier = cmbExpense.Text == "Increase" ? (1 + calcExpense.NumericValue) : (1 - calcExpense.NumericValue);

            Results procResults = null;
            Command cmdSP = new Command();
            cmdSP.SetProcedure("GLBudget_BudgetSetup");
            cmdSP.AddID("@vi_BudgetID", _iBudgetID);
            // The cast truncates the value, but these controls allow no decimal places and accept
            // values from 0 to 100000.
            cmdSP.AddInt("@vd_BaseYear", (int)calcFiscalYearBase.NumericValue);
            cmdSP.AddInt("@vd_CreateYear", (int)calcFiscalYearCreate.NumericValue);
            cmdSP.AddDouble("@vi_RevenueMultiplier", dRevenueMultiplier);
            cmdSP.AddDouble("@vi_ExpenseMultiplier", dExpenseMultiplier);
            cmdSP.AddDouble("@vi_CostOfGoodsMultiplier", dCOGMultiplier);
            cmdSP.AddBool("@vb_OverrideExisting", chkOverrideExistingDetails.Checked);
            cmdSP.AddString("@vs_CreatorID", Common.AppUserName);

            // The output value is read only when the call reports success.
            if (Connection.ExecuteCommandWithRs(cmdSP, out procResults))
            {
                _iDetailsInsertedOrUpdated = procResults.FieldValueInt("DetailsInsertedOrUpdated");
            }


            // Shown whether or not the procedure call succeeded, together with the count held in
            // the field.
            DGMessagebox.Show(
                Resources.Strings.MessageStringGet(ME_NAME, "DetailCountBudgetDetailsWereInsertedOrUpdated", _iDetailsInsertedOrUpdated.ToString()),
                Resources.Strings.StringGet(ME_NAME, "BudgetDetailsInsertedUpdated"), MessageBoxButtons.OK);

        }

        // Localize your controls and captions with this
        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                // Paired with LocalizeCommit in the finally block, so the commit still runs if a
                // string lookup throws.
                Resources.Global.LocalizeInit(ME_NAME, this);

                // Form Caption
                this.Text = Resources.Strings.ControlStringGet(ME_NAME, "SetupBudgetDetails", this);

                // Controls
                lblFiscalYearBase.Text = Resources.Strings.ControlStringGet(ME_NAME, "BaseBudgetOnFiscalYear", lblFiscalYearBase, Resources.Ops.Punctuation);
                lblFiscalYearCreate.Text = Resources.Strings.ControlStringGet(ME_NAME, "CreateBudgetForFiscalYear", lblFiscalYearCreate, Resources.Ops.Punctuation);
                lblAccountTypeAdjustments.Text = Resources.Strings.ControlStringGet(ME_NAME, "AccountTypeAdjustments", lblAccountTypeAdjustments, Resources.Ops.Punctuation);
                lblRevenue.Text = Resources.Strings.ControlStringGet(ME_NAME, "Revenue", lblRevenue, Resources.Ops.Punctuation);
                lblExpense.Text = Resources.Strings.ControlStringGet(ME_NAME, "Expense", lblExpense, Resources.Ops.Punctuation);
                lblCostOfGoods.Text = Resources.Strings.ControlStringGet(ME_NAME, "CostOfGoods", lblCostOfGoods, Resources.Ops.Punctuation);
                // Unlike the labels, this text is fetched without the Punctuation option.
                chkOverrideExistingDetails.Text = Resources.Strings.ControlStringGet(ME_NAME, "UpdateExistingDetailsIfDuplicated", chkOverrideExistingDetails);
                cmdOK.Text = Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Resources.Ops.Accelerator);
                cmdCancel.Text = Resources.Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Resources.Ops.Accelerator);
            }
            finally
            {
                Resources.Global.LocalizeCommit(this);
            }
        }

        #endregion

        #region help handling
        // Handle KeyUp event - needed for the DGHelp system to work properly
        private void frmGLBudgetSetup_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so this handler sees key presses from every child
            // control.
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.frmGLBudgetSetup);
        } // frmGLBudgetSetup_KeyUp
        #endregion

    }
     
}
