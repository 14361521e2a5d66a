/*
 * Shows a dialog for one meter on a quoted contract, where the user enters its expected monthly
 * volume and its start reading (reading value, reading date, estimate flag and override billing
 * date). Init stores the meter, the contract and the open mode, then calls ObjectToScreen, which
 * fills the controls and limits both dates to one month either side of the contract start. On OK,
 * ScreenToObject checks that a non-zero reading has a date and then writes the values back into
 * the same meter object and marks it dirty. Cancel closes the dialog without writing anything, and
 * the equipment, model, serial and meter type boxes stay read-only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.DB;
using DG.EA.UI;
using DG.Utils;
using DG.Utils.UI;
using Forms = DG.Utils.UI.Forms;
using RS = DG.Resources.Strings;
using RG = DG.Resources.Global;

namespace eaAddIns
{
    /// <summary>
    /// Dialog that edits one meter of a quoted contract by writing the entered values straight into
    /// the meter object passed to Init.
    /// </summary>
    public class frmSCQContractMeterEdit : DG.Utils.UI.DGFormEntityChild, INavKeyEvents, IFormEx
    {
        #region === CLASS CONSTANTS =============================================

        /// <summary>
        /// Key for this form's icon, caption and label strings in the resource lookups.
        /// </summary>
        private const string ME_NAME = "frmCSQContractMeterEdit";

        #endregion

        #region === CLASS VARIABLES =============================================

        private clsFormEXInterface _oFormEx;
        private const string FORM_KEY = @"Service\Contracts Equipment\";

        private System.ComponentModel.IContainer components;
        private DG.Controls.DGDateTimePicker dtpReadingDate;
        private DG.Controls.DGDateTimePicker dtpOverrideBillingDate;
        private DG.Controls.DGLabel lblReadingDate;
        private DG.Controls.DGLabel lblReadingDisplay;
        private DG.Controls.DGLabel lblOverrideBillingDate;
        private DG.Controls.DGCalc calcReadingDisplay;
        private DG.Controls.DGCheckBox chkReadingIsEstimate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DG.Controls.DGCalc calcExpectedValue;
        private DG.Controls.DGLabel lblExpectedValue;
        private DG.Controls.DGDividerLabel lblStartMeterReading;
        public DG.Controls.DGLabel lblModel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DG.Controls.DGButton cmdOk;
        private DG.Controls.DGButton cmdCancel;
        public DG.Controls.DGLabel lblSerialNumberLabel;
        private DG.Controls.DGTextbox txtSerialNumber;
        private DG.Controls.DGTextbox txtModel;
        public DG.Controls.DGLabel lblEquipment;
        private DG.Controls.DGTextbox txtEquipment;
        private DG.Controls.DGTextbox txtMeterType;
        private DG.Controls.DGLabel lblMeterType;
       

        private CoSCQContractDetailMeter _oSCMeter;
        private CoSCQContract _oQContract; // owning object
        private bool _bLoading;
        #endregion

        #region === INITIALIZATION ==============================================

        /// <summary>
        /// Builds only the designer controls. No meter is bound until Init runs, so ObjectToScreen
        /// must not be called before that.
        /// </summary>
        public frmSCQContractMeterEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a new, unbound dialog, so the caller still has to call Init on it before showing
        /// it.
        /// </summary>
        public override DGFormBase NewInstance
        {
            get { return new frmSCQContractMeterEdit(); }
        }
        #endregion

        #region === EVENT / METHOD HANDLERS =====================================

        /// <summary>
        /// Routes navigation key-ups through the same handler as the form's own key events.
        /// </summary>
        public void NavKeyUp(object sender, KeyEventArgs e)
        {
            frmSCQContractDetail_Edit_KeyUp(this, e);
        }

        private void frmSCQContractDetail_Edit_KeyUp(object eventSender, KeyEventArgs eventArgs)
        {
            try
            {
                switch (eventArgs.KeyCode) { }
                // KeyData keeps the modifier flags in its high word, so dividing by 65536 leaves 1
                // for Shift, 2 for Control and 4 for Alt, summed when held together (Ctrl+Shift
                // gives 3).
                switch ((int)eventArgs.KeyData / 65536) { }
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
        }
        #endregion

        #region === CLASS PROPERTIES ============================================

        /// <summary>
        /// Created on first use, and released again in FormTerminate.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                // The helper is created on the first read of Ex, so a form that never touches Ex
                // never builds one.
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(100004);
                }
                return _oFormEx;
            }
        }
        #endregion

        #region === PUBLIC METHODS ==============================================

        /// <summary>
        /// Init must run before the form is shown. The meter, including its QContractDetail, and
        /// the contract must be non-null, because ObjectToScreen reads them at once.
        /// </summary>
        public void Init(frmSCQContractEdit frmParent, int nMeterIndex, CoSCQContract oQContract, CoSCQContractDetailMeter oMeter
            , Consts.DialogOpenMode enmOpenMode)
        {
            // All five fields are assigned before ObjectToScreen runs, because it reads the meter,
            // the contract and the open mode straight away.
            _frmParent = frmParent;
            _oSCMeter = oMeter;
            _oQContract = oQContract;
            _iDetailIndex = nMeterIndex;
            _enmOpenMode = enmOpenMode;

            this.ObjectToScreen();
        }
        #endregion

        #region === PROTECTED & PRIVATE METHODS =================================

        /// <summary>
        /// Sets the icon from the ME_NAME resources and localizes the captions. Any failure is
        /// shown through ErrMod instead of being thrown, so the form still opens, and any caption
        /// not reached yet keeps its bracketed designer text such as "[Ok]".
        /// </summary>
        public override void FormInitOnce()
        {
            try
            {
                this.Icon = DG.Resources.Images.IconGet(ME_NAME, "ico1EA");
                this.Localize();
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
        }

        /// <summary>
        /// Drops the references to the parent and the meter and clears the Ex helper if it was ever
        /// created.
        /// </summary>
        private void FormTerminate()
        {
            try
            {
                _frmParent = null;
                _oSCMeter = null;
                if (_oFormEx != null)
                {
                    _oFormEx.Clear();
                    _oFormEx = null;
                }
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
        }

        protected override void ObjectToScreen()
        {
           
            _bLoading = true;
            // In RuleActionEdit mode the controls on the form are disabled before any values are
            // loaded, and the second switch below then only sets the caption.
            switch (_enmOpenMode)
            {
                case Consts.DialogOpenMode.RuleActionEdit:
                    Forms.DisableControlsOnForm(this, true);
                    break;
			}

            // Machine, model, serial and meter type are shown for reference only and are kept
            // disabled whatever the open mode.
            txtEquipment.Enabled = false;
            txtModel.Enabled = false;
            txtSerialNumber.Enabled = false;
            txtMeterType.Enabled = false;
            // The machine details come from the meter's parent contract detail, and the meter type
            // comes from the meter itself.
            txtEquipment.Text = _oSCMeter.QContractDetail.EquipmentNumber;
            txtModel.Text = _oSCMeter.QContractDetail.Model;
            txtSerialNumber.Text = _oSCMeter.QContractDetail.SerialNumber;
            txtMeterType.Text = _oSCMeter.MeterType;

            calcReadingDisplay.NumericValue = _oSCMeter.MeterDisplay;
            calcExpectedValue.NumericValue = _oSCMeter.ExpectedMonthlyVolume; 

            CoMain.SetDatePickerValue(dtpReadingDate, _oSCMeter.ReadingDate, _oQContract.StartDate);
            CoMain.SetDatePickerValue(dtpOverrideBillingDate, _oSCMeter.OverrideBillingDate, _oQContract.StartDate);
   
            chkReadingIsEstimate.Checked = _oSCMeter.ReadingIsEstimate;

            // Both dates may only fall within one month either side of the contract start. A start
            // of 15 March allows 15 February to 15 April. AddMonths clamps to the month's last
            // day, so a start of 31 March allows 28 or 29 February to 30 April.
            dtpReadingDate.SetAutoSafeRangeValidation(_oQContract.StartDate.AddMonths(-1), _oQContract.StartDate.AddMonths(1));
            dtpOverrideBillingDate.SetAutoSafeRangeValidation(_oQContract.StartDate.AddMonths(-1), _oQContract.StartDate.AddMonths(1));

            // Open modes other than these two leave the caption as it is.
            switch (_enmOpenMode)
            {
                case Consts.DialogOpenMode.RuleActionEdit:
                    this.Text = RS.StringGet(ME_NAME, "EditMeter");
                    break;
                // View mode disables everything, then re-enables Cancel so the dialog can still be
                // closed.
                case Consts.DialogOpenMode.View:
                    this.Text = RS.StringGet(ME_NAME, "ViewMeter");
                    Forms.DisableControlsOnForm(this);
                    cmdCancel.Enabled = true;
                    break;
            }
            // Focus starts on the expected monthly volume.
            InitialControl = calcExpectedValue;
        }

        /// <summary>
        /// Validates first and only then copies the check box, both dates and both numbers into the
        /// meter, so a failed check leaves the meter unchanged. Returns true only when every write
        /// and SetIsDirty complete.
        /// </summary>
        protected override bool ScreenToObject(out object oUpdatedObject)
        {
            bool bReturnValue = false;
            try
            {
                // The early return after a failed required check needs the out parameter to be
                // assigned already, and this line does that.
                oUpdatedObject = null;

                // Collects each control that is missing a value, paired with its label, so
                // CheckRequiredControls can report them together.
                CFieldRequired oRequiredField = null;
                oRequiredField = new CFieldRequired();

                // A reading date is demanded only when a non-zero reading was entered. A zero
                // reading with a blank date passes.
                if (calcReadingDisplay.NumericValue != 0 && DG.DB.Utils.Basic.IsDateNull(CoMain.GetDatePickerValue(dtpReadingDate)))
                {
                    // For example, a reading of 1,250 with the reading date left unchecked adds
                    // the date picker here, and the check below then fails.
                    oRequiredField.AddControl(dtpReadingDate, lblReadingDate);
                }

                // On a failed required check nothing has been written to the meter yet, and the
                // out value stays null.
                if (!oRequiredField.CheckRequiredControls())
                {
                    oRequiredField = null;
                    return false;
                }
                oRequiredField = null;

                _oSCMeter.ReadingIsEstimate = chkReadingIsEstimate.Checked; 
                _oSCMeter.ReadingDate = CoMain.GetDatePickerValue(dtpReadingDate);
                _oSCMeter.OverrideBillingDate = CoMain.GetDatePickerValue(dtpOverrideBillingDate);
                _oSCMeter.MeterDisplay = calcReadingDisplay.NumericValue; 
                _oSCMeter.ExpectedMonthlyVolume = calcExpectedValue.NumericValue; 
                // The change is only flagged on the meter object. Saving is left to the owner.
                _oSCMeter.SetIsDirty(true);

                bReturnValue = true;
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
            // Assigned after the catch so the out parameter is set on both remaining paths. A
            // caught exception still returns false, but hands back the meter with whatever fields
            // were already written.
            oUpdatedObject = _oSCMeter;
            return bReturnValue;
        }


        /// <summary>
        /// The dialog hides only when validation and posting succeed. Otherwise it stays open so
        /// the user can fill in the flagged field.
        /// </summary>
        private void cmdOk_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // When this returns false the dialog stays open with the values the user typed
                // still in place.
                if (ScreenValidateAndPost())
                {
                    FormManager.FormHide(this, DialogResult.OK);
                }
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
        }

        /// <summary>
        /// Cancel never calls ScreenToObject, so the meter keeps its earlier values.
        /// </summary>
        private void cmdCancel_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Escape lands here as well, because the designer makes cmdCancel the form's
                // CancelButton.
                FormManager.FormHide(this, DialogResult.Cancel);
            }
            catch (Exception ex) { ErrMod.DisplayError(ex); }
        }

        /// <summary>
        /// The finally makes LocalizeCommit run even if a string lookup throws. The exception
        /// itself still reaches the catch in FormInitOnce.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                // LocalizeInit is paired with the LocalizeCommit in the finally block, so the two
                // calls always bracket the string lookups.
                RG.LocalizeInit(ME_NAME, this);
                 // Each caption is looked up under ME_NAME with its own flags. The buttons and the
                 // divider get Accelerator, the reading fields get Colon, and the labels of the
                 // read-only boxes get both.
                 cmdCancel.Text = RS.ControlStringGet(ME_NAME, "Cancel", cmdCancel, DG.Resources.Ops.Accelerator);
                cmdOk.Text = RS.ControlStringGet(ME_NAME, "OK", cmdOk, DG.Resources.Ops.Accelerator);
                lblOverrideBillingDate.Text = RS.ControlStringGet(ME_NAME, "Overridebillingdate", lblOverrideBillingDate, DG.Resources.Ops.Colon);
                lblReadingDate.Text = RS.ControlStringGet(ME_NAME, "ReadingDate", lblReadingDate, DG.Resources.Ops.Colon);
                lblReadingDisplay.Text = RS.ControlStringGet(ME_NAME, "ReadingDisplay", lblReadingDisplay, DG.Resources.Ops.Colon);
                chkReadingIsEstimate.Text = RS.ControlStringGet(ME_NAME, "ReadingIsEstimate", chkReadingIsEstimate);
                lblExpectedValue.Text = RS.ControlStringGet(ME_NAME, "ExpectedMonthlyVolume", lblExpectedValue, DG.Resources.Ops.Colon);
                // The model, serial and equipment labels get the Accelerator flag even though the
                // text boxes next to them are always disabled.
                lblModel.Text = RS.ControlStringGet(ME_NAME, "Model", lblModel, DG.Resources.Ops.Accelerator | DG.Resources.Ops.Colon);
                lblSerialNumberLabel.Text = RS.ControlStringGet(ME_NAME, "SerialNumber", lblSerialNumberLabel, DG.Resources.Ops.Accelerator | DG.Resources.Ops.Colon);
                lblStartMeterReading.Text = RS.ControlStringGet(ME_NAME, "StartMeterReading", lblStartMeterReading, DG.Resources.Ops.Accelerator);
                lblEquipment.Text = RS.ControlStringGet(ME_NAME, "Equipment", lblEquipment, DG.Resources.Ops.Accelerator | DG.Resources.Ops.Colon);
                lblMeterType.Text = RS.ControlStringGet(ME_NAME, "MeterType", lblMeterType, DG.Resources.Ops.Accelerator | DG.Resources.Ops.Colon);
            }
            finally
            {
                // Reset any localized string dispensing
                RG.LocalizeCommit(this);
            }
        }
        #endregion

        /// <summary>
        /// The designer sets KeyPreview, so this handler sees key-ups before the focused control
        /// does, and it passes this dialog's help context to CaptureAppKeys.
        /// </summary>
        private void frmSCQContractMeterEdit_KeyUp(object sender, KeyEventArgs e)
        {
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.HLP_SCQ_METER_EDIT);
        }

        /// <summary>
        /// Disposes the designer's component container, if one exists, before the base class
        /// releases the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out one two-column table with 11 rows. Rows 0 to 3 hold equipment, model, serial
        /// and meter type, row 4 holds the expected volume, and row 5 is a divider spanning both
        /// columns. Rows 6 to 9 hold the reading date, the override date, the estimate box and the
        /// reading, and row 10 holds the button panel. All rows except 5 and 10 are fixed at 23
        /// pixels. Both calc fields allow ±999,999,999,999 with two decimals, and both date pickers
        /// show a check box so a date can be left unset.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblReadingDisplay = new DG.Controls.DGLabel();
            this.lblReadingDate = new DG.Controls.DGLabel();
            this.lblOverrideBillingDate = new DG.Controls.DGLabel();
            this.chkReadingIsEstimate = new DG.Controls.DGCheckBox();
            this.calcReadingDisplay = new DG.Controls.DGCalc();
            this.dtpReadingDate = new DG.Controls.DGDateTimePicker();
            this.dtpOverrideBillingDate = new DG.Controls.DGDateTimePicker();
            this.lblExpectedValue = new DG.Controls.DGLabel();
            this.calcExpectedValue = new DG.Controls.DGCalc();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.txtEquipment = new DG.Controls.DGTextbox();
            this.txtMeterType = new DG.Controls.DGTextbox();
            this.lblEquipment = new DG.Controls.DGLabel();
            this.lblStartMeterReading = new DG.Controls.DGDividerLabel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cmdOk = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.lblModel = new DG.Controls.DGLabel();
            this.txtModel = new DG.Controls.DGTextbox();
            this.txtSerialNumber = new DG.Controls.DGTextbox();
            this.lblSerialNumberLabel = new DG.Controls.DGLabel();
            this.lblMeterType = new DG.Controls.DGLabel();
            ((System.ComponentModel.ISupportInitialize)(this.calcReadingDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcExpectedValue)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblReadingDisplay
            // 
            this.lblReadingDisplay.AutoSize = true;
            this.lblReadingDisplay.Location = new System.Drawing.Point(0, 214);
            this.lblReadingDisplay.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblReadingDisplay.Name = "lblReadingDisplay";
            this.lblReadingDisplay.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblReadingDisplay.Required = false;
            this.lblReadingDisplay.ReserveSpace = true;
            this.lblReadingDisplay.Size = new System.Drawing.Size(102, 17);
            this.lblReadingDisplay.TabIndex = 16;
            this.lblReadingDisplay.Text = "[Reading display]";
            this.lblReadingDisplay.WordWrapWidth = 0;
            // 
            // lblReadingDate
            // 
            this.lblReadingDate.AutoSize = true;
            this.lblReadingDate.Location = new System.Drawing.Point(0, 145);
            this.lblReadingDate.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblReadingDate.Name = "lblReadingDate";
            this.lblReadingDate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblReadingDate.Required = false;
            this.lblReadingDate.ReserveSpace = true;
            this.lblReadingDate.Size = new System.Drawing.Size(91, 17);
            this.lblReadingDate.TabIndex = 11;
            this.lblReadingDate.Text = "[Reading date]";
            this.lblReadingDate.WordWrapWidth = 0;
            // 
            // lblOverrideBillingDate
            // 
            this.lblOverrideBillingDate.AutoSize = true;
            this.lblOverrideBillingDate.Location = new System.Drawing.Point(0, 168);
            this.lblOverrideBillingDate.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblOverrideBillingDate.Name = "lblOverrideBillingDate";
            this.lblOverrideBillingDate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblOverrideBillingDate.Required = false;
            this.lblOverrideBillingDate.ReserveSpace = true;
            this.lblOverrideBillingDate.Size = new System.Drawing.Size(123, 17);
            this.lblOverrideBillingDate.TabIndex = 13;
            this.lblOverrideBillingDate.Text = "[Override billing date]";
            this.lblOverrideBillingDate.WordWrapWidth = 0;
            // 
            // chkReadingIsEstimate
            // 
            this.chkReadingIsEstimate.AutoSize = true;
            this.chkReadingIsEstimate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkReadingIsEstimate.Location = new System.Drawing.Point(148, 189);
            this.chkReadingIsEstimate.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.chkReadingIsEstimate.Name = "chkReadingIsEstimate";
            this.chkReadingIsEstimate.Size = new System.Drawing.Size(133, 18);
            this.chkReadingIsEstimate.TabIndex = 15;
            this.chkReadingIsEstimate.Text = "[Reading is estimate]";
            this.chkReadingIsEstimate.UseVisualStyleBackColor = true;
            // 
            // calcReadingDisplay
            // 
            this.calcReadingDisplay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcReadingDisplay.CalculatorVisible = true;
            this.calcReadingDisplay.CanBeEmpty = false;
            this.calcReadingDisplay.CtlEnabled = -1;
            this.calcReadingDisplay.DecimalPlaces = 2;
            this.calcReadingDisplay.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Round;
            this.calcReadingDisplay.Location = new System.Drawing.Point(144, 212);
            this.calcReadingDisplay.Margin = new System.Windows.Forms.Padding(0);
            this.calcReadingDisplay.MinimumSize = new System.Drawing.Size(132, 24);
            this.calcReadingDisplay.Name = "calcReadingDisplay";
            this.calcReadingDisplay.NumericMaxValue = 999999999999D;
            this.calcReadingDisplay.NumericMinValue = -999999999999D;
            this.calcReadingDisplay.NumericValue = 0D;
            this.calcReadingDisplay.Padding = new System.Windows.Forms.Padding(2);
            this.calcReadingDisplay.Size = new System.Drawing.Size(132, 24);
            this.calcReadingDisplay.TabIndex = 17;
            this.calcReadingDisplay.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Number;
            this.calcReadingDisplay.UseThousandsSeparator = true;
            // 
            // dtpReadingDate
            // 
            this.dtpReadingDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.ShortDate;
            this.dtpReadingDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpReadingDate.Location = new System.Drawing.Point(144, 143);
            this.dtpReadingDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpReadingDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpReadingDate.Name = "dtpReadingDate";
            this.dtpReadingDate.ShowCheckBox = true;
            this.dtpReadingDate.Size = new System.Drawing.Size(132, 21);
            this.dtpReadingDate.TabIndex = 12;
            // 
            // dtpOverrideBillingDate
            // 
            this.dtpOverrideBillingDate.CustomFormat = DG.Controls.DGDateTimePickerCustomFormat.ShortDate;
            this.dtpOverrideBillingDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpOverrideBillingDate.Location = new System.Drawing.Point(144, 166);
            this.dtpOverrideBillingDate.Margin = new System.Windows.Forms.Padding(0);
            this.dtpOverrideBillingDate.MinimumSize = new System.Drawing.Size(100, 20);
            this.dtpOverrideBillingDate.Name = "dtpOverrideBillingDate";
            this.dtpOverrideBillingDate.ShowCheckBox = true;
            this.dtpOverrideBillingDate.Size = new System.Drawing.Size(132, 21);
            this.dtpOverrideBillingDate.TabIndex = 14;
            // 
            // lblExpectedValue
            // 
            this.lblExpectedValue.AutoSize = true;
            this.lblExpectedValue.Location = new System.Drawing.Point(0, 94);
            this.lblExpectedValue.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblExpectedValue.Name = "lblExpectedValue";
            this.lblExpectedValue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblExpectedValue.Required = false;
            this.lblExpectedValue.ReserveSpace = false;
            this.lblExpectedValue.Size = new System.Drawing.Size(144, 17);
            this.lblExpectedValue.TabIndex = 8;
            this.lblExpectedValue.Text = "[Expected Monthly Volume]";
            this.lblExpectedValue.WordWrapWidth = 0;
            // 
            // calcExpectedValue
            // 
            this.calcExpectedValue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcExpectedValue.CalculatorVisible = true;
            this.calcExpectedValue.CanBeEmpty = false;
            this.calcExpectedValue.CtlEnabled = -1;
            this.calcExpectedValue.DecimalPlaces = 2;
            this.calcExpectedValue.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.Round;
            this.calcExpectedValue.Location = new System.Drawing.Point(144, 92);
            this.calcExpectedValue.Margin = new System.Windows.Forms.Padding(0);
            this.calcExpectedValue.MinimumSize = new System.Drawing.Size(132, 24);
            this.calcExpectedValue.Name = "calcExpectedValue";
            this.calcExpectedValue.NumericMaxValue = 999999999999D;
            this.calcExpectedValue.NumericMinValue = -999999999999D;
            this.calcExpectedValue.NumericValue = 0D;
            this.calcExpectedValue.Padding = new System.Windows.Forms.Padding(2);
            this.calcExpectedValue.Size = new System.Drawing.Size(132, 24);
            this.calcExpectedValue.TabIndex = 9;
            this.calcExpectedValue.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.Number;
            this.calcExpectedValue.UseThousandsSeparator = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.txtEquipment, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtMeterType, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.lblEquipment, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.lblOverrideBillingDate, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.lblExpectedValue, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.calcExpectedValue, 1, 4);
            this.tableLayoutPanel3.Controls.Add(this.dtpOverrideBillingDate, 1, 7);
            this.tableLayoutPanel3.Controls.Add(this.dtpReadingDate, 1, 6);
            this.tableLayoutPanel3.Controls.Add(this.lblReadingDate, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.chkReadingIsEstimate, 1, 8);
            this.tableLayoutPanel3.Controls.Add(this.calcReadingDisplay, 1, 9);
            this.tableLayoutPanel3.Controls.Add(this.lblReadingDisplay, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.lblStartMeterReading, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 10);
            this.tableLayoutPanel3.Controls.Add(this.lblModel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtModel, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.txtSerialNumber, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.lblSerialNumberLabel, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.lblMeterType, 0, 3);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 11;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(370, 274);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // txtEquipment
            // 
            this.txtEquipment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEquipment.Enabled = false;
            this.txtEquipment.Location = new System.Drawing.Point(144, 0);
            this.txtEquipment.Margin = new System.Windows.Forms.Padding(0);
            this.txtEquipment.Name = "txtEquipment";
            this.txtEquipment.Size = new System.Drawing.Size(226, 21);
            this.txtEquipment.TabIndex = 1;
            // 
            // txtMeterType
            // 
            this.txtMeterType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMeterType.Enabled = false;
            this.txtMeterType.Location = new System.Drawing.Point(144, 69);
            this.txtMeterType.Margin = new System.Windows.Forms.Padding(0);
            this.txtMeterType.Name = "txtMeterType";
            this.txtMeterType.Size = new System.Drawing.Size(226, 21);
            this.txtMeterType.TabIndex = 7;
            // 
            // lblEquipment
            // 
            this.lblEquipment.AutoSize = true;
            this.lblEquipment.BackColor = System.Drawing.Color.Transparent;
            this.lblEquipment.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblEquipment.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEquipment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblEquipment.Location = new System.Drawing.Point(0, 2);
            this.lblEquipment.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblEquipment.Name = "lblEquipment";
            this.lblEquipment.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblEquipment.Required = false;
            this.lblEquipment.ReserveSpace = false;
            this.lblEquipment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblEquipment.Size = new System.Drawing.Size(75, 17);
            this.lblEquipment.TabIndex = 0;
            this.lblEquipment.Text = "[&Equipment:]";
            this.lblEquipment.WordWrapWidth = 0;
            // 
            // lblStartMeterReading
            // 
            this.lblStartMeterReading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel3.SetColumnSpan(this.lblStartMeterReading, 2);
            this.lblStartMeterReading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
            this.lblStartMeterReading.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(37)))), ((int)(((byte)(149)))));
            this.lblStartMeterReading.Location = new System.Drawing.Point(0, 125);
            this.lblStartMeterReading.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.lblStartMeterReading.Name = "lblStartMeterReading";
            this.lblStartMeterReading.Required = false;
            this.lblStartMeterReading.ReserveSpace = false;
            this.lblStartMeterReading.Size = new System.Drawing.Size(370, 18);
            this.lblStartMeterReading.TabIndex = 10;
            this.lblStartMeterReading.TabStop = false;
            this.lblStartMeterReading.Text = "Start meter reading";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel3.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.cmdOk, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmdCancel, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(218, 250);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(152, 24);
            this.tableLayoutPanel2.TabIndex = 18;
            // 
            // cmdOk
            // 
            this.cmdOk.AutoSize = true;
            this.cmdOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOk.Location = new System.Drawing.Point(6, 0);
            this.cmdOk.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdOk.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOk.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(70, 24);
            this.cmdOk.TabIndex = 0;
            this.cmdOk.Text = "[Ok]";
            this.cmdOk.UseVisualStyleBackColor = true;
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Location = new System.Drawing.Point(82, 0);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.BackColor = System.Drawing.Color.Transparent;
            this.lblModel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblModel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblModel.Location = new System.Drawing.Point(0, 25);
            this.lblModel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblModel.Name = "lblModel";
            this.lblModel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblModel.Required = false;
            this.lblModel.ReserveSpace = false;
            this.lblModel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblModel.Size = new System.Drawing.Size(53, 17);
            this.lblModel.TabIndex = 2;
            this.lblModel.Text = "[Model:]";
            this.lblModel.WordWrapWidth = 0;
            // 
            // txtModel
            // 
            this.txtModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtModel.Enabled = false;
            this.txtModel.Location = new System.Drawing.Point(144, 23);
            this.txtModel.Margin = new System.Windows.Forms.Padding(0);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(226, 21);
            this.txtModel.TabIndex = 3;
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSerialNumber.Enabled = false;
            this.txtSerialNumber.Location = new System.Drawing.Point(144, 46);
            this.txtSerialNumber.Margin = new System.Windows.Forms.Padding(0);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(226, 21);
            this.txtSerialNumber.TabIndex = 5;
            // 
            // lblSerialNumberLabel
            // 
            this.lblSerialNumberLabel.AutoSize = true;
            this.lblSerialNumberLabel.BackColor = System.Drawing.Color.Transparent;
            this.lblSerialNumberLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSerialNumberLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialNumberLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSerialNumberLabel.Location = new System.Drawing.Point(0, 48);
            this.lblSerialNumberLabel.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblSerialNumberLabel.Name = "lblSerialNumberLabel";
            this.lblSerialNumberLabel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblSerialNumberLabel.Required = false;
            this.lblSerialNumberLabel.ReserveSpace = false;
            this.lblSerialNumberLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSerialNumberLabel.Size = new System.Drawing.Size(90, 17);
            this.lblSerialNumberLabel.TabIndex = 4;
            this.lblSerialNumberLabel.Text = "[Serial number:]";
            this.lblSerialNumberLabel.WordWrapWidth = 0;
            // 
            // lblMeterType
            // 
            this.lblMeterType.AutoSize = true;
            this.lblMeterType.Location = new System.Drawing.Point(0, 71);
            this.lblMeterType.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblMeterType.Name = "lblMeterType";
            this.lblMeterType.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblMeterType.Required = false;
            this.lblMeterType.ReserveSpace = false;
            this.lblMeterType.Size = new System.Drawing.Size(78, 17);
            this.lblMeterType.TabIndex = 6;
            this.lblMeterType.Text = "[Meter type:]";
            this.lblMeterType.WordWrapWidth = 0;
            // 
            // frmSCQContractMeterEdit
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(439, 381);
            this.Controls.Add(this.tableLayoutPanel3);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSCQContractMeterEdit";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Meter details]";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmSCQContractMeterEdit_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.calcReadingDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcExpectedValue)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
