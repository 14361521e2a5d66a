/*
 * Creates AP payables for the records selected by a voucher ID or a list-dialog query. Init stores
 * that selection and calls FormSetup, which defaults the date and the next batch number. On OK,
 * the batch number is checked against APVouchers, the records are loaded through
 * GetQVoucherSQLString, and CoAPSalesTaxUtility.CreatePayable runs. When more than one record is
 * found it runs on a worker thread with a progress window; otherwise it runs inline. The reports
 * for the batch can then be printed before the dialog hides with OK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DG.Common.Utils.TrackedThreads;
using DG;
using DG.Controls;
using DG.DB;
using DG.DB.Utils;
using DG.EA;
using DG.EA.BL;
using DG.EA.UI;
using DG.Environment;
using DG.Exceptions;
using DG.Resources;
using DG.Utils;
using DG.Utils.ProgressIndicatorUtils;
using DG.Utils.UI;
using Bitmap = System.Drawing.Bitmap;

namespace eaAddIns
{
    internal partial class frmARSalesTaxCreatePayable : DGFormBase, DG.EA.UI.IFormEx
    {
        /// <summary>
        /// Key for the localized control text and message strings used throughout this form.
        /// </summary>
        private const string ME_NAME = "frmARSalesTaxCreateQueue";

        private clsFormEXInterface _oFormEx;
        /// <summary>
        /// Basic.IDNull means no single ID was given, so GetQVoucherSQLString falls back to
        /// _sListDialogWhere.
        /// </summary>
        private int _iQVoucherID = Basic.IDNull;
        private DGFormBase _frmParent;
        private string _strTAWhere = string.Empty;
        private string _sListDialogWhere = string.Empty;

        /// <summary>
        /// The constructor only builds and localizes the controls, so Init must run before the
        /// dialog is shown to load the defaults.
        /// </summary>
        public frmARSalesTaxCreatePayable()
        {
            InitializeComponent();
            Localize();
        }

        public void Init(DGFormBase frmParent, int lItemID, string sListDialogWhere)
        {
            _iQVoucherID = lItemID;
            _frmParent = frmParent;
            _sListDialogWhere = sListDialogWhere;
            FormSetup();
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                }
                return _oFormEx;
            }
        }

        #region Form Management

        /// <summary>
        /// The batch number comes from the date just set, so the date must be assigned first. The
        /// due-date picker stays disabled while the vendor-terms option is selected.
        /// </summary>
        public void FormSetup()
        {
            dtpDate.SetDatePickerValue(DG.DB.Utils.General.GetServerDate());
            txtBatch.Text = CoUtilities.Co_GetNextBatchNumber(dtpDate.Value, "VoucherID", "APVouchers");
            optUseVendorTerms.Checked = true;
            dtpDueDate.Enabled = optDueDate.Checked;
        }

        private void optDueDate_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                dtpDueDate.Enabled = optDueDate.Checked;
            }
            catch (System.Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        #endregion Form Management

        #region Misc. Internal Methods

        /// <summary>
        /// The batch text is quoted with Basic.SQLQuotedString before it goes into the filter on
        /// APVouchers.
        /// </summary>
        private bool IsBatchUnique()
        {
            return DG.DB.Utils.General.ValidateUnique("VoucherID", "APVouchers", "Batch = " + Basic.SQLQuotedString(txtBatch.Text),
                                          Basic.IDNull);
        }

        #endregion Misc. Internal Methods

        #region Events

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A duplicate batch stops the whole operation and returns focus to the batch box,
                // so nothing is created.
                if (!IsBatchUnique())
                {
                    DGMessagebox.Show(Strings.MessageStringGet(ME_NAME, "ThisBatchNumberIsAlreadyInUse"),
                                              Common.ExecutingAppName, MessageBoxButtons.OK,
                                              MessageBoxIcon.Warning);
                    txtBatch.Focus();
                    return;
                }

                var salesTaxUtility = new CoAPSalesTaxUtility();

                // This is the threshold for using the progress window. With a value of 1, two or
                // more records go to the worker thread, and one or zero run inline.
                int cutOffRecordCount = 1;

                #region Client Progress Indicator
                frmPleaseWait frmPleaseWait = null;
                SQLString QVoucherSQL = GetQVoucherSQLString();
                List<StepRecord> tableRecords = new List<StepRecord>();
                tableRecords = CoConnection.Instance.SC.GetProgressIndicatorRecordsFromQuery(QVoucherSQL, cutOffRecordCount);
                #endregion
                if (tableRecords.Count > cutOffRecordCount)
                {
                    frmPleaseWait = new frmPleaseWait();
                    // With a cutoff of 1 the maximum equals the record count, so 5 records give a
                    // progress maximum of 5.
                    int maximumValue = tableRecords.Count / cutOffRecordCount;
                    frmPleaseWait.Show(this, Strings.MessageStringGet(ME_NAME, "ProcessingDotDotDot"), maximumValue);
                    TrackedThread thread = null;
                    try
                    {
                        // The form is disabled because the loop below pumps messages, which would
                        // otherwise let the user click OK again mid-run.
                        Enabled = false;
                        System.Exception threadException = null;
                        thread = DBThread.CreateWorkerThread("CreatingQueue", new ThreadStart(() =>
                        {
                            try
                            {
                                salesTaxUtility.CreatePayable(dtpDate.GetDatePickerValue(),
                                    optDueDate.Checked ? dtpDueDate.GetDatePickerValue() : Basic.DateNull,
                                    txtBatch.Text, tableRecords, frmPleaseWait);
                            }
                            catch (System.Exception exc)
                            {
                                // An exception cannot cross threads here, so it is stored and
                                // rethrown on the UI thread once the worker has finished.
                                threadException = exc;
                            }
                        }), new object[0]);
                        thread.Start();
                        // The loop polls every 200 ms and calls DoEvents so the progress window
                        // and this form keep repainting while the UI thread waits.
                        while (!thread.IsDead(200))
                        {
                            Application.DoEvents();
                        }
                        DG.Exceptions.Utils.ReissueException(threadException, "Exception occurred in background task:  ");
                    }
                    finally
                    {
                        // This runs even when the rethrow above fails, so the form is never left
                        // disabled and the progress window is closed.
                        Enabled = true;
                        if (frmPleaseWait != null)
                        {
                            frmPleaseWait.ShutDown();
                        }
                        frmPleaseWait = null;
                    }
                }
                else
                {
                    // The inline path passes null for the progress window. The due date becomes
                    // Basic.DateNull unless an explicit due date was chosen.
                    salesTaxUtility.CreatePayable(dtpDate.GetDatePickerValue(),
                                optDueDate.Checked ? dtpDueDate.GetDatePickerValue() : Basic.DateNull,
                                txtBatch.Text, tableRecords, null);
                }

                if (chkPrint.Checked)
                {
                    var frm = new frmPrintReports();
                    // The report dialog receives the batch number just used, so it can print what
                    // was created.
                    frm.Init(this, false, "", txtBatch.Text);
                    frm.ShowDialog(this);
                    FormManager.FormUnload(frm);
                }
                FormManager.FormHide(this, DialogResult.OK);
            }
            catch (System.Exception exc)
            {
                ErrMod.DisplayError(exc);
            }
        }

        private SQLString GetQVoucherSQLString()
        {
            SQLString QVoucherSQL = new SQLString();
            try
            {
                // With a single ID, the query selects that ID as a parameter named RecordID.
                if (_iQVoucherID != Basic.IDNull)
                {
                    QVoucherSQL.Append("SELECT RecordID = [@QVoucherID]");
                    QVoucherSQL.addInt("@QVoucherID", _iQVoucherID);
                }
                else
                {
                    QVoucherSQL.Append("[@ListDialogWhere]");
                    // The first selected column is renamed to RecordID. The field itself is
                    // overwritten, but a second OK click is harmless because the pattern no longer
                    // matches after the first replacement.
                    _sListDialogWhere = _sListDialogWhere.Replace("SELECT v.QVoucherID,", "SELECT RecordID = v.QVoucherID,");
                    QVoucherSQL.addPreparedString("@ListDialogWhere", _sListDialogWhere);
                }
                return QVoucherSQL;
            }
            catch (System.Exception e)
            {
                throw DG.Exceptions.Utils.ReissuedException(e);
            }
        }
        #endregion Events

        #region Localization

        [DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                Global.LocalizeInit(ME_NAME, this);

                Text = Strings.ControlStringGet(ME_NAME, "CreatePayable", this, Ops.Menu);
                cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel, Ops.Menu);
                cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK, Ops.Menu);
                lblDate.Text = Strings.ControlStringGet(ME_NAME, "Date", lblDate, Ops.Label);
                lblBatch.Text = Strings.ControlStringGet(ME_NAME, "Batch", lblBatch, Ops.Label);
                optUseVendorTerms.Text = Strings.ControlStringGet(ME_NAME, "CalculateDueDateFromVendorTerms", optUseVendorTerms);
                optDueDate.Text = Strings.ControlStringGet(ME_NAME, "DueDate", optDueDate);
                chkPrint.Text = Strings.ControlStringGet(ME_NAME, "Print", chkPrint);
            }
            finally
            {
                // LocalizeCommit runs in finally, so it follows LocalizeInit even when a string
                // lookup throws.
                Global.LocalizeCommit(this);
            }
        }
        #endregion

        private void frmARSalesTaxCreatePayables_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so keys pressed in any child control also reach this
            // handler with this form's help context.
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.DGSalesTaxTerminatorCreatePayables);
        }
    }
}
