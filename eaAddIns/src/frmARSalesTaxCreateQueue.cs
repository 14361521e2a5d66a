/*
 * Collects a queue cut-off, an optional tax authority filter and the vendor invoice number and
 * description, then builds a queue of receivable/payable records for sales tax owed. Init runs
 * FormSetup, which fills the period list, sets the defaults and reads the tax-cycles flag. The
 * Shown handler then uses that flag to show either the tax-cycle date or the date/period inputs.
 * On OK the record IDs come from a stored procedure and go to CoAPSalesTaxUtility.CreateQueue.
 * CreateQueue runs on a worker thread behind a please-wait form when there is more than one
 * progress step of records, and inline otherwise. _strTAWhere is set by the filter dialog and read
 * by OK only while the use-filter box is checked.
 */
#region
using System;
using System.Collections.Generic;

using System.ComponentModel;

using System.Diagnostics;

using System.Drawing;



using System.Windows.Forms;

using DG.Utils;
using DG.DB;
#endregion

namespace eaAddIns
{
    /// <summary>
    /// Dialog that queues sales tax owed to tax authorities as vendor invoices. The cut-off is
    /// taken from tax cycles when that registry setting is on; otherwise it comes from a date or a
    /// posting period.
    /// </summary>
    internal class frmARSalesTaxCreateQueue : DG.Utils.UI.DGFormBase, DG.EA.UI.IFormEx
    {
        /// <summary>
        /// Key for every resource string lookup in Localize and OK, and also the form's Name.
        /// </summary>
        const string ME_NAME = "frmARSalesTaxCreateQueue";
        private DG.EA.UI.clsFormEXInterface _oFormEx;
        /// <summary>
        /// Chooses between the tax-cycle cut-off and the date/period cut-off. It stays false until
        /// FormSetup reads it from the registry.
        /// </summary>
        private bool _bTaxCyclesUsed;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DG.Controls.DGLabel lblDescription;
        private DG.Controls.DGLabel lblVendorInvoice;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DG.Controls.DGButton cmdCancel;
        private DG.Controls.DGButton cmdOK;
        private DG.Controls.DGTextbox txtDescription;
        private DG.Controls.DGTextbox txtVendorInvoice;
        private DG.Controls.DGRadioButton optDate;
        private DG.Controls.DGRadioButton optPeriod;
        private DG.Controls.DGDateTimePicker dtpDate;
        private DG.Controls.DGComboBox cmboPeriod;
        private DG.Controls.DGCheckBox chkUseTaxAuthFilter;
        private DG.Controls.DGButton cmdAdvTAFilter;
        private DG.Controls.DGDividerLabel lblTaxAuthorityFilter;
        private DG.Controls.DGDividerLabel lblQueueCutOff;
        private DG.Controls.DGDividerLabel lblVendorInvoiceInformation;
        private DG.Controls.DGLabel lblCurrentFilter;
        private DG.Controls.DGLabel lblCurrentFilterValue;
        private DG.Controls.DGLabel lblTaxCycle;
        private DG.Controls.DGDateTimePicker dtpTaxCycleDate;
        private DG.Controls.DGNumericUpDown nupYear;
        /// <summary>
        /// WHERE text from the tax authority search dialog. It keeps its last accepted value when
        /// the use-filter box is unchecked; OK simply stops passing it.
        /// </summary>
        private string _strTAWhere = string.Empty;
        public Label[] lblReq = new Label[2];


        /// <summary>
        /// Only builds the controls and applies localized text. The database and registry setup
        /// waits for Init.
        /// </summary>
        public frmARSalesTaxCreateQueue() : base()
        {
            // Must come first, because Localize writes to the controls created here.
            InitializeComponent();

            Localize();
        }

        /// <summary>
        /// Call before showing the form. The Shown handler and OK both depend on the flag that
        /// FormSetup reads.
        /// </summary>
        public void Init()
        {
            FormSetup();
        }

        public DG.EA.UI.clsFormEXInterface Ex
        {

            get
            {
                // Created on first access. FormTerminate clears it and drops the reference, so a
                // later access creates a new one.
                if (_oFormEx == null)
                {
                    _oFormEx = new DG.EA.UI.clsFormEXInterface();
                }
                return _oFormEx;
            }
        }

        /// <summary>
        /// Hides the form with a Cancel result. Any error is displayed rather than thrown.
        /// </summary>
        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                DG.Utils.UI.FormManager.FormHide(this, System.Windows.Forms.DialogResult.Cancel);
            }
            catch (System.Exception exc)
            {
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }

        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {

            try
            {

                System.DateTime dateCutOff;
                // The vendor invoice and description are always required. The period combo is
                // added only for a period cut-off without tax cycles, so an unpicked period cannot
                // reach Convert.ToInt32 below.
                DG.Utils.UI.CFieldRequired oFieldRequired = new DG.Utils.UI.CFieldRequired();
                oFieldRequired.AddControl(this.txtVendorInvoice, this.lblVendorInvoice);
                oFieldRequired.AddControl(this.txtDescription, this.lblDescription);
                if (!_bTaxCyclesUsed && !optDate.Checked)
                {
                    oFieldRequired.AddControl(this.cmboPeriod, this.optPeriod);
                }

                // When a required field is empty the dialog stays open.
                if (!oFieldRequired.CheckRequiredControls())
                {
                    return;
                }

                CoAPSalesTaxUtility oSalesTaxUtility = new CoAPSalesTaxUtility();

                // Records are handled in chunks of this size for progress reporting. A missing,
                // zero or negative setting falls back to 150.
                int iProgressStep = DG.DB.Utils.Core.GetRegValueEZInt(DG.DB.Utils.Core.REG_SUBKEY_ENUM.PERIOD_END, "ARSalesTaxUtilityCreateQueueSizeOfProgressStep");
                if (iProgressStep <= 0)
                {
                    iProgressStep = 150;
                }

                int iPeriod = 0;
                if (_bTaxCyclesUsed)
                {
                    // With tax cycles the period is always -1, and the cut-off is the cycle end
                    // date.
                    iPeriod = -1;
                    dateCutOff = dtpTaxCycleDate.Value;
                }
                else
                {
                    // The period is the year followed by the two-digit period text, e.g. year 2024
                    // and period "03" give 202403. -1 marks a date-based cut-off. A period must
                    // have been picked (checked above).
                    iPeriod = optDate.Checked ? -1 : Convert.ToInt32(nupYear.Value.ToString() + cmboPeriod.Text);
                    // A period cut-off passes the maximum report date so the date does not narrow
                    // the selection further.
                    dateCutOff = optDate.Checked ? dtpDate.Value : DG.Utils.Consts.REPORT_MAX_DATE;
                }

                DG.Utils.UI.frmPleaseWait frmWait = null;
                List<DG.Utils.ProgressIndicatorUtils.StepRecord> oReceivablePayableRecords = new List<DG.Utils.ProgressIndicatorUtils.StepRecord>();

                DG.DB.SQLString strSQL = new DG.DB.SQLString();
                // The six bracketed placeholders are filled by name through the add calls that
                // follow, each with its matching type.
                strSQL.Append("EXEC AP_GetARInvoiceRecPayIDsToPaySalesTax [@TaxAuthorityWhere], [@vd_CutoffDate], [@vi_Period], [@vb_CashBased],[@vb_CashBasedIngorePartialPayments], [@vb_TaxCyclesUsed]");
                // Empty when no filter has been chosen through the filter dialog or the filter is not in use.
                string strTAWhere = chkUseTaxAuthFilter.Checked ? _strTAWhere : string.Empty;
                strSQL.addString("@TaxAuthorityWhere", strTAWhere);
                strSQL.addDate("@vd_CutoffDate", dateCutOff);
                strSQL.addInt("@vi_Period", iPeriod);
                // Both cash-based flags are read from the registry each time OK is pressed, so a
                // change takes effect without reopening the dialog.
                strSQL.addBool("@vb_CashBased", DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased"));
                strSQL.addBool("@vb_CashBasedIngorePartialPayments", DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCashBasedIngorePartialPayments"));
                strSQL.addBool("@vb_TaxCyclesUsed", _bTaxCyclesUsed);

                // The step size is passed with the query. The Count of the returned list decides
                // below whether the worker thread and progress form are used.
                oReceivablePayableRecords = DG.EA.BL.CoConnection.Instance.SC.GetProgressIndicatorRecordsFromQuery(strSQL, iProgressStep);

                // Batches no larger than one step run directly on the UI thread with no progress
                // form.
                if (oReceivablePayableRecords.Count > iProgressStep)
                {
                    // Created only on this path. The finally block below shuts it down and clears
                    // the reference.
                    frmWait = new DG.Utils.UI.frmPleaseWait();
                    // Number of progress steps, e.g. 400 records with a step of 150 give 400 / 150
                    // + 1 = 3.
                    int lMax = oReceivablePayableRecords.Count / iProgressStep + 1;
                    frmWait.Show(this, DG.Resources.Strings.MessageStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "ProcessingDotDotDot"), lMax);

                    DG.Common.Utils.TrackedThreads.TrackedThread thrCreatingQueue = null;

                    try
                    {
                        // The form is disabled because DoEvents below keeps handling messages.
                        // Without this, the user could press OK again or edit fields while the
                        // queue is being built.
                        this.Enabled = false;
                        // Written only by the worker. It is read after the polling loop sees the
                        // worker dead, so the read follows the write.
                        Exception exThreadEx = null;

                        // The lambda captures the cut-off, the period, the filter, the record list
                        // and frmWait. CreateQueue gets the progress form so it can report each
                        // step.
                        thrCreatingQueue = DG.DB.DBThread.CreateWorkerThread("CreatingQueue", () =>
                        {
                            try
                            {
                                oSalesTaxUtility.CreateQueue(dateCutOff, iPeriod, txtVendorInvoice.Text, txtDescription.Text, strTAWhere, oReceivablePayableRecords, frmWait);
                            }
                            catch (Exception exThr)
                            {
                                // The exception is captured here and rethrown on the UI thread
                                // once the worker has ended, so it reaches the normal error
                                // display.
                                exThreadEx = exThr;
                            }
                        });

                        thrCreatingQueue.Start();
                        // Polls the worker and pumps messages in between, so the progress form
                        // stays responsive while this method waits.
                        while (!thrCreatingQueue.IsDead(200))
                        {
                            Application.DoEvents();
                        }

                        // Rethrows only if the worker stored an exception.
                        DG.Exceptions.Utils.ReissueException(exThreadEx, "Exception occurred in background task:  ");
                    }
                    finally
                    {
                        // Runs even when the worker failed, so the form is never left disabled and
                        // the progress form never stays open.
                        this.Enabled = true;
                        if (frmWait != null) { frmWait.ShutDown(); }
                        frmWait = null;
                    }
                }
                else
                {
                    // With a null progress form, CreateQueue reports no progress and blocks the UI
                    // thread until it returns.
                    oSalesTaxUtility.CreateQueue(dateCutOff, iPeriod, txtVendorInvoice.Text, txtDescription.Text, strTAWhere, oReceivablePayableRecords, null);
                }
               
                // Reached only after the queue was created. On any exception the dialog stays open
                // and shows the error instead.
                DG.Utils.UI.FormManager.FormHide(this, DialogResult.OK);
            }
            catch (Exception exc)
            {
                // This also displays a worker exception that ReissueException raised on the UI
                // thread.
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }

        /// <summary>
        /// Clears and releases the object that Ex creates. A second call finds _oFormEx null and
        /// does nothing.
        /// </summary>
        private void FormTerminate()
        {
            if (_oFormEx != null)
            {
                _oFormEx.Clear();
                _oFormEx = null;
            }
        }

        [DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                // LocalizeCommit in the finally block runs even if a string lookup throws.
                DG.Resources.Global.LocalizeInit(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, this);

                this.lblVendorInvoice.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "VendorInvoice", lblVendorInvoice, DG.Resources.Ops.AMP);
                this.lblDescription.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "Description", lblDescription, DG.Resources.Ops.AMP);

                this.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "CreateQueue", this);
                this.cmdAdvTAFilter.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "EditFilter", cmdAdvTAFilter, DG.Resources.Ops.AMPEND);
                this.cmdCancel.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.NONE);
                this.optDate.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "Date", optDate);
                this.optPeriod.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "Period", optPeriod);
                this.chkUseTaxAuthFilter.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "UseFilter", chkUseTaxAuthFilter);
                this.cmdOK.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "OK", cmdOK, DG.Resources.Ops.NONE);
                this.lblQueueCutOff.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "QueueCutOffBasedOn", lblQueueCutOff, DG.Resources.Ops.NONE);
                this.lblVendorInvoiceInformation.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "VendorInvoiceInformation", lblVendorInvoiceInformation, DG.Resources.Ops.NONE);
                this.lblTaxAuthorityFilter.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "TaxAuthoritiesFilter", lblTaxAuthorityFilter, DG.Resources.Ops.NONE);
                this.lblCurrentFilter.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "CurrentFilter", lblCurrentFilter, DG.Resources.Ops.NONE);
                this.lblTaxCycle.Text = DG.Resources.Strings.ControlStringGet(eaAddIns.frmARSalesTaxCreateQueue.ME_NAME, "TaxCyclesEndingOnOrBefore", lblTaxCycle, DG.Resources.Ops.AMP);
            }
            finally { DG.Resources.Global.LocalizeCommit(this); }
        }

        /// <summary>
        /// Empty: this form does its setup in FormSetup, called through Init.
        /// </summary>
        public override void FormInitOnce()
        {


        }

        public void FormSetup()
        {
            // Only the number of posting periods is used here, not their contents. For example, 12
            // periods give the entries "01" to "12".
            DG.Utils.CoStrings oPostPeriods = DG.EA.BL.CoConnection.Instance.GL.GetPostPeriods();

            // One entry per posting period, formatted as two digits so the period number built in
            // OK has a fixed width.
            for (int i = 1; i <= oPostPeriods.Count; i++)
            {
                cmboPeriod.Items.Add(i.ToString("00"));
            }

            // optDate starts unchecked, so checking it fires opt_CheckedChanged. That disables the
            // year and period inputs and enables the date picker.
            optDate.Checked = true;
            dtpDate.SetDatePickerValue(DG.DB.Utils.General.GetServerDate());
            // Matches the unchecked use-filter box, keeping the pairing that
            // chkUseTaxAuthFilter_CheckedChanged maintains afterwards.
            cmdAdvTAFilter.Enabled = false;
            chkUseTaxAuthFilter.Checked = false;
            // The year comes from the local clock, while the cut-off date above comes from the
            // server. The designer limits nupYear to 1901–2999.
            nupYear.Value = DateTime.Now.Year;
            txtDescription.Text = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultDescription");
            txtVendorInvoice.Text = DG.DB.Utils.Core.GetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxDefaultVendorInvoiceNumber");
            lblCurrentFilterValue.Text = "---";
            // Read here and used by the Shown handler and OK, so Init must run before the form is
            // shown.
            _bTaxCyclesUsed = DG.DB.Utils.Core.GetRegValueEZBool(DG.DB.Utils.Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxCycles");


        }

        /// <summary>
        /// Enables the filter button only while the box is checked. Unchecking leaves _strTAWhere
        /// as it is.
        /// </summary>
        private void chkUseTaxAuthFilter_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                cmdAdvTAFilter.Enabled = chkUseTaxAuthFilter.Checked;
            }
            catch (System.Exception exc)
            {
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }



        /// <summary>
        /// Opens the search dialog over the tax authority list. Its FilterWhereForProc becomes the
        /// WHERE text passed to the stored procedure.
        /// </summary>
        private void cmdAdvTAFilter_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                DG.EA.UI.frmListSearchCreate oFilter = new DG.EA.UI.frmListSearchCreate();
                oFilter.Init(this, "SH_TAXAUTHORITIES", "", DG.Utils.Consts.DialogOpenMode.DIALOG_SEARCH);

                oFilter.ShowDialog(this);

                // Cancelling the filter dialog keeps the previous filter.
                if (!DG.Utils.UI.FormManager.FormIsCanceled(oFilter))
                {
                    _strTAWhere = oFilter.FilterWhereForProc;
                }

                // The filter dialog is unloaded whether or not it was cancelled.
                DG.Utils.UI.FormManager.FormUnload(oFilter);
                oFilter = null;

            }
            catch (System.Exception exc)
            {
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }

        /// <summary>
        /// Shared by optDate and optPeriod. Switching fires it for both buttons, and each run sets
        /// the same state from optDate.Checked alone.
        /// </summary>
        private void opt_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The year and period inputs are enabled only for a period cut-off, and the date
                // picker only for a date cut-off.
                dtpDate.Enabled = optDate.Checked;

                nupYear.Enabled = !optDate.Checked;
                cmboPeriod.Enabled = !optDate.Checked;
            }
            catch (System.Exception exc)
            {
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }

        /// <summary>
        /// Runs after Init, so _bTaxCyclesUsed already holds the registry value when the inputs are
        /// switched here.
        /// </summary>
        private void frmARSalesTaxCreateQueue_Shown(object sender, EventArgs e)
        {
            try
            {
                // The chained assignments run right to left, so optPeriod.Checked is set before
                // optDate.Checked, and the date option ends up selected when tax cycles are off.
                // With tax cycles on, both options are cleared and hidden.
                optDate.Visible = optDate.Checked = optPeriod.Visible = optPeriod.Checked = dtpDate.Visible = cmboPeriod.Visible = nupYear.Visible = !_bTaxCyclesUsed;
                lblTaxCycle.Visible = dtpTaxCycleDate.Visible = _bTaxCyclesUsed;
            }
            catch (System.Exception exc)
            {
                DG.Utils.ErrMod.DisplayError(exc);
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so the form sees key releases before its child
        /// controls and passes them to the help system with this form's context ID.
        /// </summary>
        private void frmARSalesTaxCreateQueue_KeyUp(object sender, KeyEventArgs e)
        {
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.frmARSalesTaxCreateQueue);
        }

        /// <summary>
        /// Designer layout: a five-column, fifteen-row table holds every input, and a nested table
        /// holds OK and Cancel. AcceptButton and CancelButton map Enter to OK and Esc to Cancel.
        /// The bracketed Text values are placeholders that Localize overwrites.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmdAdvTAFilter = new DG.Controls.DGButton();
            this.nupYear = new DG.Controls.DGNumericUpDown();
            this.chkUseTaxAuthFilter = new DG.Controls.DGCheckBox();
            this.cmboPeriod = new DG.Controls.DGComboBox();
            this.dtpDate = new DG.Controls.DGDateTimePicker();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.cmdCancel = new DG.Controls.DGButton();
            this.cmdOK = new DG.Controls.DGButton();
            this.txtVendorInvoice = new DG.Controls.DGTextbox();
            this.txtDescription = new DG.Controls.DGTextbox();
            this.lblTaxAuthorityFilter = new DG.Controls.DGDividerLabel();
            this.lblQueueCutOff = new DG.Controls.DGDividerLabel();
            this.optPeriod = new DG.Controls.DGRadioButton();
            this.optDate = new DG.Controls.DGRadioButton();
            this.lblVendorInvoiceInformation = new DG.Controls.DGDividerLabel();
            this.lblVendorInvoice = new DG.Controls.DGLabel();
            this.lblDescription = new DG.Controls.DGLabel();
            this.lblCurrentFilter = new DG.Controls.DGLabel();
            this.lblCurrentFilterValue = new DG.Controls.DGLabel();
            this.lblTaxCycle = new DG.Controls.DGLabel();
            this.dtpTaxCycleDate = new DG.Controls.DGDateTimePicker();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupYear)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmdAdvTAFilter, 2, 12);
            this.tableLayoutPanel1.Controls.Add(this.nupYear, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkUseTaxAuthFilter, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.cmboPeriod, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.dtpDate, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 14);
            this.tableLayoutPanel1.Controls.Add(this.txtVendorInvoice, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.txtDescription, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblTaxAuthorityFilter, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.lblQueueCutOff, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.optPeriod, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.optDate, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblVendorInvoiceInformation, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblVendorInvoice, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblDescription, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblCurrentFilter, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.lblCurrentFilterValue, 2, 11);
            this.tableLayoutPanel1.Controls.Add(this.lblTaxCycle, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.dtpTaxCycleDate, 3, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 15;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(406, 294);
            this.tableLayoutPanel1.TabIndex = 0;
            //
            // cmdAdvTAFilter
            //
            this.cmdAdvTAFilter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdAdvTAFilter.AutoSize = true;
            this.cmdAdvTAFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdAdvTAFilter.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvTAFilter.CausesValidation = false;
            this.tableLayoutPanel1.SetColumnSpan(this.cmdAdvTAFilter, 2);
            this.cmdAdvTAFilter.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvTAFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdAdvTAFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvTAFilter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvTAFilter.Location = new System.Drawing.Point(122, 234);
            this.cmdAdvTAFilter.Margin = new System.Windows.Forms.Padding(0);
            this.cmdAdvTAFilter.MaximumSize = new System.Drawing.Size(0, 21);
            this.cmdAdvTAFilter.MinimumSize = new System.Drawing.Size(70, 21);
            this.cmdAdvTAFilter.Name = "cmdAdvTAFilter";
            this.cmdAdvTAFilter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvTAFilter.RightToView = 0L;
            this.cmdAdvTAFilter.Size = new System.Drawing.Size(72, 21);
            this.cmdAdvTAFilter.TabIndex = 15;
            this.cmdAdvTAFilter.Text = "[Edit filter]";
            this.cmdAdvTAFilter.UseVisualStyleBackColor = false;
            this.cmdAdvTAFilter.Click += new System.EventHandler(this.cmdAdvTAFilter_Click);
            //
            // nupYear
            //
            this.nupYear.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.SetColumnSpan(this.nupYear, 2);
            this.nupYear.Length = 4;
            this.nupYear.Location = new System.Drawing.Point(197, 39);
            this.nupYear.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.nupYear.Maximum = new decimal(new int[] { 2999, 0, 0, 0 });
            this.nupYear.Minimum = new decimal(new int[] { 1901, 0, 0, 0 });
            this.nupYear.Name = "nupYear";
            this.nupYear.Size = new System.Drawing.Size(63, 21);
            this.nupYear.TabIndex = 5;
            this.nupYear.Value = new decimal(new int[] { 1901, 0, 0, 0 });
            //
            // chkUseTaxAuthFilter
            //
            this.chkUseTaxAuthFilter.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkUseTaxAuthFilter, 3);
            this.chkUseTaxAuthFilter.Location = new System.Drawing.Point(18, 191);
            this.chkUseTaxAuthFilter.Name = "chkUseTaxAuthFilter";
            this.chkUseTaxAuthFilter.RightToModify = 0L;
            this.chkUseTaxAuthFilter.RightToView = 0L;
            this.chkUseTaxAuthFilter.Size = new System.Drawing.Size(79, 17);
            this.chkUseTaxAuthFilter.TabIndex = 12;
            this.chkUseTaxAuthFilter.Text = "[Use Filter]";
            this.chkUseTaxAuthFilter.UseVisualStyleBackColor = true;
            this.chkUseTaxAuthFilter.CheckedChanged += new System.EventHandler(this.chkUseTaxAuthFilter_CheckedChanged);
            //
            // cmboPeriod
            //
            this.cmboPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboPeriod.FormattingEnabled = true;
            this.cmboPeriod.Location = new System.Drawing.Point(122, 39);
            this.cmboPeriod.Margin = new System.Windows.Forms.Padding(0);
            this.cmboPeriod.Name = "cmboPeriod";
            this.cmboPeriod.RightToModify = 0L;
            this.cmboPeriod.RightToView = 0L;
            this.cmboPeriod.Size = new System.Drawing.Size(49, 21);
            this.cmboPeriod.TabIndex = 4;
            //
            // dtpDate
            //
            this.tableLayoutPanel1.SetColumnSpan(this.dtpDate, 3);
            this.dtpDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.ShortDate;
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDate.Location = new System.Drawing.Point(122, 18);
            this.dtpDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.RightToModify = 0L;
            this.dtpDate.RightToView = 0L;
            this.dtpDate.Size = new System.Drawing.Size(115, 21);
            this.dtpDate.TabIndex = 2;
            //
            // tableLayoutPanel3
            //
            this.tableLayoutPanel3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 5);
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.cmdCancel, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.cmdOK, 2, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(254, 270);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(152, 24);
            this.tableLayoutPanel3.TabIndex = 16;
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
            this.cmdCancel.RightToView = 0L;
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 1;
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
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(6, 0);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.RightToView = 0L;
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // txtVendorInvoice
            //
            this.txtVendorInvoice.AcceptsReturn = true;
            this.txtVendorInvoice.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.txtVendorInvoice, 3);
            this.txtVendorInvoice.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtVendorInvoice.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVendorInvoice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtVendorInvoice.Location = new System.Drawing.Point(122, 115);
            this.txtVendorInvoice.Margin = new System.Windows.Forms.Padding(0);
            this.txtVendorInvoice.MaxLength = 255;
            this.txtVendorInvoice.Name = "txtVendorInvoice";
            this.txtVendorInvoice.RightToModify = 0L;
            this.txtVendorInvoice.RightToView = 0L;
            this.txtVendorInvoice.Size = new System.Drawing.Size(231, 21);
            this.txtVendorInvoice.TabIndex = 8;
            //
            // txtDescription
            //
            this.txtDescription.AcceptsReturn = true;
            this.txtDescription.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.txtDescription, 3);
            this.txtDescription.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDescription.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDescription.Location = new System.Drawing.Point(122, 138);
            this.txtDescription.Margin = new System.Windows.Forms.Padding(0);
            this.txtDescription.MaxLength = 255;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtDescription.RightToModify = 0L;
            this.txtDescription.RightToView = 0L;
            this.txtDescription.Size = new System.Drawing.Size(231, 21);
            this.txtDescription.TabIndex = 10;
            //
            // lblTaxAuthorityFilter
            //
            this.lblTaxAuthorityFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.SetColumnSpan(this.lblTaxAuthorityFilter, 5);
            this.lblTaxAuthorityFilter.ForeColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblTaxAuthorityFilter.LineColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblTaxAuthorityFilter.Location = new System.Drawing.Point(0, 171);
            this.lblTaxAuthorityFilter.Margin = new System.Windows.Forms.Padding(0);
            this.lblTaxAuthorityFilter.Name = "lblTaxAuthorityFilter";
            this.lblTaxAuthorityFilter.Required = false;
            this.lblTaxAuthorityFilter.ReserveSpace = false;
            this.lblTaxAuthorityFilter.RightToView = 0L;
            this.lblTaxAuthorityFilter.Size = new System.Drawing.Size(406, 17);
            this.lblTaxAuthorityFilter.TabIndex = 11;
            this.lblTaxAuthorityFilter.TabStop = false;
            this.lblTaxAuthorityFilter.Text = "[Tax authority filter]";
            //
            // lblQueueCutOff
            //
            this.lblQueueCutOff.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblQueueCutOff.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.SetColumnSpan(this.lblQueueCutOff, 5);
            this.lblQueueCutOff.ForeColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblQueueCutOff.LineColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblQueueCutOff.Location = new System.Drawing.Point(0, 0);
            this.lblQueueCutOff.Margin = new System.Windows.Forms.Padding(0);
            this.lblQueueCutOff.Name = "lblQueueCutOff";
            this.lblQueueCutOff.Required = false;
            this.lblQueueCutOff.ReserveSpace = false;
            this.lblQueueCutOff.RightToView = 0L;
            this.lblQueueCutOff.Size = new System.Drawing.Size(406, 18);
            this.lblQueueCutOff.TabIndex = 0;
            this.lblQueueCutOff.TabStop = false;
            this.lblQueueCutOff.Text = "[Queue cut-off  based on]";
            //
            // optPeriod
            //
            this.optPeriod.AutoSize = true;
            this.optPeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optPeriod.Location = new System.Drawing.Point(15, 39);
            this.optPeriod.Margin = new System.Windows.Forms.Padding(0);
            this.optPeriod.Name = "optPeriod";
            this.optPeriod.RightToModify = 0L;
            this.optPeriod.RightToView = 0L;
            this.optPeriod.Size = new System.Drawing.Size(67, 17);
            this.optPeriod.TabIndex = 3;
            this.optPeriod.TabStop = true;
            this.optPeriod.Text = "Period";
            this.optPeriod.UseVisualStyleBackColor = true;
            this.optPeriod.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            //
            // optDate
            //
            this.optDate.AutoSize = true;
            this.optDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optDate.Location = new System.Drawing.Point(15, 18);
            this.optDate.Margin = new System.Windows.Forms.Padding(0);
            this.optDate.Name = "optDate";
            this.optDate.RightToModify = 0L;
            this.optDate.RightToView = 0L;
            this.optDate.Size = new System.Drawing.Size(60, 17);
            this.optDate.TabIndex = 1;
            this.optDate.TabStop = true;
            this.optDate.Text = "Date";
            this.optDate.UseVisualStyleBackColor = true;
            this.optDate.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            //
            // lblVendorInvoiceInformation
            //
            this.lblVendorInvoiceInformation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblVendorInvoiceInformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.SetColumnSpan(this.lblVendorInvoiceInformation, 5);
            this.lblVendorInvoiceInformation.ForeColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblVendorInvoiceInformation.LineColor = System.Drawing.Color.FromArgb(0, 37, 149);
            this.lblVendorInvoiceInformation.Location = new System.Drawing.Point(3, 94);
            this.lblVendorInvoiceInformation.Name = "lblVendorInvoiceInformation";
            this.lblVendorInvoiceInformation.Required = false;
            this.lblVendorInvoiceInformation.ReserveSpace = false;
            this.lblVendorInvoiceInformation.RightToView = 0L;
            this.lblVendorInvoiceInformation.Size = new System.Drawing.Size(400, 18);
            this.lblVendorInvoiceInformation.TabIndex = 6;
            this.lblVendorInvoiceInformation.TabStop = false;
            this.lblVendorInvoiceInformation.Text = "[Vendor invoice information]";
            //
            // lblVendorInvoice
            //
            this.lblVendorInvoice.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblVendorInvoice.AutoSize = true;
            this.lblVendorInvoice.Location = new System.Drawing.Point(15, 119);
            this.lblVendorInvoice.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblVendorInvoice.Name = "lblVendorInvoice";
            this.lblVendorInvoice.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblVendorInvoice.Required = true;
            this.lblVendorInvoice.ReserveSpace = true;
            this.lblVendorInvoice.RightToModify = 0L;
            this.lblVendorInvoice.RightToView = 0L;
            this.lblVendorInvoice.Size = new System.Drawing.Size(103, 17);
            this.lblVendorInvoice.TabIndex = 7;
            this.lblVendorInvoice.Text = "[Vendor Invoice:]";
            this.lblVendorInvoice.WordWrapWidth = 0;
            //
            // lblDescription
            //
            this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(15, 142);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblDescription.Required = true;
            this.lblDescription.ReserveSpace = true;
            this.lblDescription.RightToModify = 0L;
            this.lblDescription.RightToView = 0L;
            this.lblDescription.Size = new System.Drawing.Size(84, 17);
            this.lblDescription.TabIndex = 9;
            this.lblDescription.Text = "[Description:]";
            this.lblDescription.WordWrapWidth = 0;
            //
            // lblCurrentFilter
            //
            this.lblCurrentFilter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCurrentFilter.AutoSize = true;
            this.lblCurrentFilter.Location = new System.Drawing.Point(35, 215);
            this.lblCurrentFilter.Margin = new System.Windows.Forms.Padding(20, 2, 0, 0);
            this.lblCurrentFilter.Name = "lblCurrentFilter";
            this.lblCurrentFilter.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblCurrentFilter.Required = false;
            this.lblCurrentFilter.ReserveSpace = false;
            this.lblCurrentFilter.RightToModify = 0L;
            this.lblCurrentFilter.RightToView = 0L;
            this.lblCurrentFilter.Size = new System.Drawing.Size(87, 17);
            this.lblCurrentFilter.TabIndex = 13;
            this.lblCurrentFilter.Text = "[Current filter:]";
            this.lblCurrentFilter.WordWrapWidth = 0;
            //
            // lblCurrentFilterValue
            //
            this.lblCurrentFilterValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCurrentFilterValue.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblCurrentFilterValue, 3);
            this.lblCurrentFilterValue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentFilterValue.Location = new System.Drawing.Point(122, 215);
            this.lblCurrentFilterValue.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblCurrentFilterValue.Name = "lblCurrentFilterValue";
            this.lblCurrentFilterValue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblCurrentFilterValue.Required = false;
            this.lblCurrentFilterValue.ReserveSpace = false;
            this.lblCurrentFilterValue.RightToModify = 0L;
            this.lblCurrentFilterValue.RightToView = 0L;
            this.lblCurrentFilterValue.Size = new System.Drawing.Size(148, 17);
            this.lblCurrentFilterValue.TabIndex = 14;
            this.lblCurrentFilterValue.Text = "[Filter Name Goes Here]";
            this.lblCurrentFilterValue.WordWrapWidth = 0;
            //
            // lblTaxCycle
            //
            this.lblTaxCycle.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblTaxCycle, 2);
            this.lblTaxCycle.Location = new System.Drawing.Point(15, 62);
            this.lblTaxCycle.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblTaxCycle.Name = "lblTaxCycle";
            this.lblTaxCycle.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblTaxCycle.Required = false;
            this.lblTaxCycle.ReserveSpace = true;
            this.lblTaxCycle.RightToModify = 0L;
            this.lblTaxCycle.RightToView = 0L;
            this.lblTaxCycle.Size = new System.Drawing.Size(179, 17);
            this.lblTaxCycle.TabIndex = 17;
            this.lblTaxCycle.Text = "[Tax cycles ending on or before:]";
            this.lblTaxCycle.WordWrapWidth = 0;
            //
            // dtpTaxCycleDate
            //
            this.dtpTaxCycleDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.ShortDate;
            this.dtpTaxCycleDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTaxCycleDate.Location = new System.Drawing.Point(194, 60);
            this.dtpTaxCycleDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpTaxCycleDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpTaxCycleDate.Name = "dtpTaxCycleDate";
            this.dtpTaxCycleDate.RightToModify = 0L;
            this.dtpTaxCycleDate.RightToView = 0L;
            this.dtpTaxCycleDate.Size = new System.Drawing.Size(115, 21);
            this.dtpTaxCycleDate.TabIndex = 18;
            //
            // frmARSalesTaxCreateQueue
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(433, 335);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(11, 28);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ME_NAME;
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Create queue]";
            this.Shown += new System.EventHandler(this.frmARSalesTaxCreateQueue_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmARSalesTaxCreateQueue_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupYear)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
