namespace eaAddIns
{
    partial class frmGLBudgetSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblRevenue = new DG.Controls.DGLabel();
            this.lblAccountTypeAdjustments = new DG.Controls.DGLabel();
            this.lblExpense = new DG.Controls.DGLabel();
            this.lblCostOfGoods = new DG.Controls.DGLabel();
            this.cmbRevenue = new DG.Controls.DGComboBox();
            this.cmbExpense = new DG.Controls.DGComboBox();
            this.cmbCostOfGoods = new DG.Controls.DGComboBox();
            this.chkOverrideExistingDetails = new DG.Controls.DGCheckBox();
            this.cmdOK = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.calcRevenue = new DG.Controls.DGCalc();
            this.calcExpense = new DG.Controls.DGCalc();
            this.calcCostOfGoods = new DG.Controls.DGCalc();
            this.lblFiscalYearBase = new DG.Controls.DGLabel();
            this.calcFiscalYearBase = new DG.Controls.DGCalc();
            this.lblFiscalYearCreate = new DG.Controls.DGLabel();
            this.calcFiscalYearCreate = new DG.Controls.DGCalc();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcRevenue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcExpense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcCostOfGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcFiscalYearBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcFiscalYearCreate)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblRevenue, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblAccountTypeAdjustments, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblExpense, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblCostOfGoods, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.cmbRevenue, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cmbExpense, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.cmbCostOfGoods, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.chkOverrideExistingDetails, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.calcRevenue, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.calcExpense, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.calcCostOfGoods, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblFiscalYearBase, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.calcFiscalYearBase, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblFiscalYearCreate, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.calcFiscalYearCreate, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(369, 208);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblRevenue
            // 
            this.lblRevenue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRevenue.AutoSize = true;
            this.lblRevenue.Location = new System.Drawing.Point(10, 79);
            this.lblRevenue.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblRevenue.Name = "lblRevenue";
            this.lblRevenue.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblRevenue.Required = false;
            this.lblRevenue.ReserveSpace = true;
            this.lblRevenue.RightToModify = ((long)(0));
            this.lblRevenue.RightToView = ((long)(0));
            this.lblRevenue.Size = new System.Drawing.Size(72, 17);
            this.lblRevenue.TabIndex = 5;
            this.lblRevenue.Text = "[Revenue:]";
            this.lblRevenue.WordWrapWidth = 0;
            // 
            // lblAccountTypeAdjustments
            // 
            this.lblAccountTypeAdjustments.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblAccountTypeAdjustments, 3);
            this.lblAccountTypeAdjustments.Location = new System.Drawing.Point(3, 56);
            this.lblAccountTypeAdjustments.Name = "lblAccountTypeAdjustments";
            this.lblAccountTypeAdjustments.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblAccountTypeAdjustments.Required = false;
            this.lblAccountTypeAdjustments.ReserveSpace = true;
            this.lblAccountTypeAdjustments.RightToModify = ((long)(0));
            this.lblAccountTypeAdjustments.RightToView = ((long)(0));
            this.lblAccountTypeAdjustments.Size = new System.Drawing.Size(150, 17);
            this.lblAccountTypeAdjustments.TabIndex = 4;
            this.lblAccountTypeAdjustments.Text = "[Account type adjustments:]";
            this.lblAccountTypeAdjustments.WordWrapWidth = 350;
            // 
            // lblExpense
            // 
            this.lblExpense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblExpense.AutoSize = true;
            this.lblExpense.Location = new System.Drawing.Point(10, 102);
            this.lblExpense.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblExpense.Name = "lblExpense";
            this.lblExpense.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblExpense.Required = false;
            this.lblExpense.ReserveSpace = true;
            this.lblExpense.RightToModify = ((long)(0));
            this.lblExpense.RightToView = ((long)(0));
            this.lblExpense.Size = new System.Drawing.Size(69, 17);
            this.lblExpense.TabIndex = 8;
            this.lblExpense.Text = "[Expense:]";
            this.lblExpense.WordWrapWidth = 0;
            // 
            // lblCostOfGoods
            // 
            this.lblCostOfGoods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCostOfGoods.AutoSize = true;
            this.lblCostOfGoods.Location = new System.Drawing.Point(10, 125);
            this.lblCostOfGoods.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblCostOfGoods.Name = "lblCostOfGoods";
            this.lblCostOfGoods.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblCostOfGoods.Required = false;
            this.lblCostOfGoods.ReserveSpace = true;
            this.lblCostOfGoods.RightToModify = ((long)(0));
            this.lblCostOfGoods.RightToView = ((long)(0));
            this.lblCostOfGoods.Size = new System.Drawing.Size(93, 17);
            this.lblCostOfGoods.TabIndex = 11;
            this.lblCostOfGoods.Text = "[Cost of goods:]";
            this.lblCostOfGoods.WordWrapWidth = 0;
            // 
            // cmbRevenue
            // 
            this.cmbRevenue.FormattingEnabled = true;
            this.cmbRevenue.ItemHeight = 13;
            this.cmbRevenue.Location = new System.Drawing.Point(169, 76);
            this.cmbRevenue.Name = "cmbRevenue";
            this.cmbRevenue.RightToModify = ((long)(0));
            this.cmbRevenue.RightToView = ((long)(0));
            this.cmbRevenue.Size = new System.Drawing.Size(121, 21);
            this.cmbRevenue.TabIndex = 6;
            // 
            // cmbExpense
            // 
            this.cmbExpense.FormattingEnabled = true;
            this.cmbExpense.ItemHeight = 13;
            this.cmbExpense.Location = new System.Drawing.Point(169, 99);
            this.cmbExpense.Name = "cmbExpense";
            this.cmbExpense.RightToModify = ((long)(0));
            this.cmbExpense.RightToView = ((long)(0));
            this.cmbExpense.Size = new System.Drawing.Size(121, 21);
            this.cmbExpense.TabIndex = 9;
            // 
            // cmbCostOfGoods
            // 
            this.cmbCostOfGoods.FormattingEnabled = true;
            this.cmbCostOfGoods.Location = new System.Drawing.Point(169, 122);
            this.cmbCostOfGoods.Name = "cmbCostOfGoods";
            this.cmbCostOfGoods.RightToModify = ((long)(0));
            this.cmbCostOfGoods.RightToView = ((long)(0));
            this.cmbCostOfGoods.Size = new System.Drawing.Size(121, 21);
            this.cmbCostOfGoods.TabIndex = 12;
            // 
            // chkOverrideExistingDetails
            // 
            this.chkOverrideExistingDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkOverrideExistingDetails.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkOverrideExistingDetails, 3);
            this.chkOverrideExistingDetails.Location = new System.Drawing.Point(13, 155);
            this.chkOverrideExistingDetails.Margin = new System.Windows.Forms.Padding(13, 3, 3, 3);
            this.chkOverrideExistingDetails.Name = "chkOverrideExistingDetails";
            this.chkOverrideExistingDetails.RightToModify = ((long)(0));
            this.chkOverrideExistingDetails.RightToView = ((long)(0));
            this.chkOverrideExistingDetails.Size = new System.Drawing.Size(196, 17);
            this.chkOverrideExistingDetails.TabIndex = 14;
            this.chkOverrideExistingDetails.Text = "[Override existing details in conflicts]";
            this.chkOverrideExistingDetails.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(223, 185);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 15;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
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
            this.cmdCancel.Location = new System.Drawing.Point(299, 185);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 16;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // calcRevenue
            // 
            this.calcRevenue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcRevenue.CalculatorVisible = false;
            this.calcRevenue.CanBeEmpty = false;
            this.calcRevenue.CtlEnabled = ((sbyte)(-1));
            this.calcRevenue.DecimalPlaces = 2;
            this.calcRevenue.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.IntegerRoundingMethodLogical3264;
            this.calcRevenue.Location = new System.Drawing.Point(296, 76);
            this.calcRevenue.MinimumSize = new System.Drawing.Size(4, 23);
            this.calcRevenue.Name = "calcRevenue";
            this.calcRevenue.NumericMaxValue = 999999999999D;
            this.calcRevenue.NumericMinValue = -999999999999D;
            this.calcRevenue.NumericValue = 0D;
            this.calcRevenue.Padding = new System.Windows.Forms.Padding(2);
            this.calcRevenue.RightToModify = ((long)(0));
            this.calcRevenue.RightToView = ((long)(0));
            this.calcRevenue.Size = new System.Drawing.Size(58, 23);
            this.calcRevenue.TabIndex = 7;
            this.calcRevenue.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.NumericFormatAmount;
            this.calcRevenue.UseThousandsSeparator = true;
            // 
            // calcExpense
            // 
            this.calcExpense.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcExpense.CalculatorVisible = false;
            this.calcExpense.CanBeEmpty = false;
            this.calcExpense.CtlEnabled = ((sbyte)(-1));
            this.calcExpense.DecimalPlaces = 2;
            this.calcExpense.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.IntegerRoundingMethodLogical3264;
            this.calcExpense.Location = new System.Drawing.Point(296, 99);
            this.calcExpense.MinimumSize = new System.Drawing.Size(4, 23);
            this.calcExpense.Name = "calcExpense";
            this.calcExpense.NumericMaxValue = 999999999999D;
            this.calcExpense.NumericMinValue = -999999999999D;
            this.calcExpense.NumericValue = 0D;
            this.calcExpense.Padding = new System.Windows.Forms.Padding(2);
            this.calcExpense.RightToModify = ((long)(0));
            this.calcExpense.RightToView = ((long)(0));
            this.calcExpense.Size = new System.Drawing.Size(58, 23);
            this.calcExpense.TabIndex = 10;
            this.calcExpense.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.NumericFormatAmount;
            this.calcExpense.UseThousandsSeparator = true;
            // 
            // calcCostOfGoods
            // 
            this.calcCostOfGoods.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcCostOfGoods.CalculatorVisible = false;
            this.calcCostOfGoods.CanBeEmpty = false;
            this.calcCostOfGoods.CtlEnabled = ((sbyte)(-1));
            this.calcCostOfGoods.DecimalPlaces = 2;
            this.calcCostOfGoods.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.IntegerRoundingMethodLogical3264;
            this.calcCostOfGoods.Location = new System.Drawing.Point(296, 122);
            this.calcCostOfGoods.MinimumSize = new System.Drawing.Size(4, 23);
            this.calcCostOfGoods.Name = "calcCostOfGoods";
            this.calcCostOfGoods.NumericMaxValue = 999999999999D;
            this.calcCostOfGoods.NumericMinValue = -999999999999D;
            this.calcCostOfGoods.NumericValue = 0D;
            this.calcCostOfGoods.Padding = new System.Windows.Forms.Padding(2);
            this.calcCostOfGoods.RightToModify = ((long)(0));
            this.calcCostOfGoods.RightToView = ((long)(0));
            this.calcCostOfGoods.Size = new System.Drawing.Size(58, 23);
            this.calcCostOfGoods.TabIndex = 13;
            this.calcCostOfGoods.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.NumericFormatAmount;
            this.calcCostOfGoods.UseThousandsSeparator = true;
            // 
            // lblFiscalYearBase
            // 
            this.lblFiscalYearBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblFiscalYearBase.AutoSize = true;
            this.lblFiscalYearBase.Location = new System.Drawing.Point(3, 6);
            this.lblFiscalYearBase.Name = "lblFiscalYearBase";
            this.lblFiscalYearBase.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblFiscalYearBase.Required = true;
            this.lblFiscalYearBase.ReserveSpace = true;
            this.lblFiscalYearBase.RightToModify = ((long)(0));
            this.lblFiscalYearBase.RightToView = ((long)(0));
            this.lblFiscalYearBase.Size = new System.Drawing.Size(153, 17);
            this.lblFiscalYearBase.TabIndex = 0;
            this.lblFiscalYearBase.Text = "[Base budget on fiscal year:]";
            this.lblFiscalYearBase.WordWrapWidth = 0;
            // 
            // calcFiscalYearBase
            // 
            this.calcFiscalYearBase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcFiscalYearBase.CalculatorVisible = false;
            this.calcFiscalYearBase.CanBeEmpty = false;
            this.calcFiscalYearBase.CtlEnabled = ((sbyte)(-1));
            this.calcFiscalYearBase.DecimalPlaces = 0;
            this.calcFiscalYearBase.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.IntegerRoundingMethodLogical3264;
            this.calcFiscalYearBase.Location = new System.Drawing.Point(166, 0);
            this.calcFiscalYearBase.Margin = new System.Windows.Forms.Padding(0);
            this.calcFiscalYearBase.MinimumSize = new System.Drawing.Size(4, 23);
            this.calcFiscalYearBase.Name = "calcFiscalYearBase";
            this.calcFiscalYearBase.NumericMaxValue = 100000D;
            this.calcFiscalYearBase.NumericMinValue = 0D;
            this.calcFiscalYearBase.NumericValue = 2013D;
            this.calcFiscalYearBase.Padding = new System.Windows.Forms.Padding(2);
            this.calcFiscalYearBase.RightToModify = ((long)(0));
            this.calcFiscalYearBase.RightToView = ((long)(0));
            this.calcFiscalYearBase.Size = new System.Drawing.Size(42, 23);
            this.calcFiscalYearBase.TabIndex = 1;
            this.calcFiscalYearBase.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.NumericFormatNormal;
            this.calcFiscalYearBase.UseThousandsSeparator = false;
            // 
            // lblFiscalYearCreate
            // 
            this.lblFiscalYearCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblFiscalYearCreate.AutoSize = true;
            this.lblFiscalYearCreate.Location = new System.Drawing.Point(3, 29);
            this.lblFiscalYearCreate.Name = "lblFiscalYearCreate";
            this.lblFiscalYearCreate.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblFiscalYearCreate.Required = true;
            this.lblFiscalYearCreate.ReserveSpace = true;
            this.lblFiscalYearCreate.RightToModify = ((long)(0));
            this.lblFiscalYearCreate.RightToView = ((long)(0));
            this.lblFiscalYearCreate.Size = new System.Drawing.Size(160, 17);
            this.lblFiscalYearCreate.TabIndex = 2;
            this.lblFiscalYearCreate.Text = "[Create budget for fiscal year:]";
            this.lblFiscalYearCreate.WordWrapWidth = 0;
            // 
            // calcFiscalYearCreate
            // 
            this.calcFiscalYearCreate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calcFiscalYearCreate.CalculatorVisible = false;
            this.calcFiscalYearCreate.CanBeEmpty = false;
            this.calcFiscalYearCreate.CtlEnabled = ((sbyte)(-1));
            this.calcFiscalYearCreate.DecimalPlaces = 0;
            this.calcFiscalYearCreate.IntegerRoundingMethod = DG.Controls.DGCalc.DGCalcIntegerRoundingMethod.IntegerRoundingMethodLogical3264;
            this.calcFiscalYearCreate.Location = new System.Drawing.Point(166, 23);
            this.calcFiscalYearCreate.Margin = new System.Windows.Forms.Padding(0);
            this.calcFiscalYearCreate.MinimumSize = new System.Drawing.Size(4, 23);
            this.calcFiscalYearCreate.Name = "calcFiscalYearCreate";
            this.calcFiscalYearCreate.NumericMaxValue = 100000D;
            this.calcFiscalYearCreate.NumericMinValue = 0D;
            this.calcFiscalYearCreate.NumericValue = 2014D;
            this.calcFiscalYearCreate.Padding = new System.Windows.Forms.Padding(2);
            this.calcFiscalYearCreate.RightToModify = ((long)(0));
            this.calcFiscalYearCreate.RightToView = ((long)(0));
            this.calcFiscalYearCreate.Size = new System.Drawing.Size(42, 23);
            this.calcFiscalYearCreate.TabIndex = 3;
            this.calcFiscalYearCreate.TextFormat = DG.Controls.DGCalc.DGCalcNumericFormat.NumericFormatNormal;
            this.calcFiscalYearCreate.UseThousandsSeparator = false;
            // 
            // frmGLBudgetSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(408, 258);
            this.Controls.Add(this.tableLayoutPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGLBudgetSetup";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "[Setup Budget Details]";
            this.Load += new System.EventHandler(this.frmGLBudgetSetup_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmGLBudgetSetup_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.calcRevenue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcExpense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcCostOfGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcFiscalYearBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcFiscalYearCreate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DG.Controls.DGLabel lblFiscalYearBase;
        private DG.Controls.DGLabel lblRevenue;
        private DG.Controls.DGLabel lblAccountTypeAdjustments;
        private DG.Controls.DGLabel lblExpense;
        private DG.Controls.DGLabel lblCostOfGoods;
        private DG.Controls.DGComboBox cmbRevenue;
        private DG.Controls.DGComboBox cmbExpense;
        private DG.Controls.DGComboBox cmbCostOfGoods;
        private DG.Controls.DGCheckBox chkOverrideExistingDetails;
        private DG.Controls.DGButton cmdOK;
        private DG.Controls.DGButton cmdCancel;
        private DG.Controls.DGCalc calcRevenue;
        private DG.Controls.DGCalc calcExpense;
        private DG.Controls.DGCalc calcCostOfGoods;
        private DG.Controls.DGCalc calcFiscalYearBase;
        private DG.Controls.DGLabel lblFiscalYearCreate;
        private DG.Controls.DGCalc calcFiscalYearCreate;
    }
}
