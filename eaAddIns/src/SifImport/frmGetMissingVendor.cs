/*
 * Shows a modal prompt asking which vendor a manufacturer code maps to, and on OK inserts that
 * code-to-vendor pair into SIFManufacturerMap. The constructor localizes the captions, leaving an
 * empty placeholder in the message. Init must then be called before the form is shown: it stores
 * the code, registers the vendor lookup of the given type with the FormEx helper, and rebuilds the
 * message with the code. The caller reads the outcome from DialogResult, which is OK once a vendor
 * was chosen and Cancel from the cancel-import button.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DG.EA.UI;
using DG.Utils.UI;
using DG.Controls;

namespace eaAddIns.SifImport
{
    public class frmGetMissingVendor : DGFormBase, IFormEx
    {
        private const string ME_NAME = "frmGetMissingVendor";
        clsFormEXInterface _oFormEx = null;
        public int sifIndex = 0;
        private System.ComponentModel.IContainer components;

        public frmGetMissingVendor()
        {
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Created on first read with the NoDataNoAdd style; FormSetup relies on this to reach a
        /// LookupsHelper.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(FormEx.Styles.NoDataNoAdd);
                }
                return _oFormEx;
            }
        }

        /// <summary>
        /// Starts empty, so cmdOK_Click skips the insert if Init was never called.
        /// </summary>
        String _sMissingMC = "";

        public void Init(String MissingMC, String LookupType)
        {
            _sMissingMC = MissingMC;
            FormSetup(LookupType);
        }

        /// <summary>
        /// The helper is initialised for the form before the lookup control is added to it.
        /// </summary>
        private void FormSetup(String LookupType)
        {
            this.Ex.LookupsHelper.Init(this);
            this.Ex.LookupsHelper.AddLookupControl(this.lkupVendor, LookupType, false);

            lblMessage.Text = DG.Resources.Strings.MessageStringGet(ME_NAME, "MCMissingVendor", _sMissingMC);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                //Localize form items
                DG.Resources.Global.LocalizeInit(ME_NAME, this);

                this.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "MissingMCMap", this, DG.Resources.Ops.GetTitleContent);
                cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", cmdOK);
                cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CancelImport", cmdCancel);
                lblLookup.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Vendor", lblLookup);

                // Placeholder message with an empty code; FormSetup replaces it once the code is
                // known.
                lblMessage.Text = DG.Resources.Strings.MessageStringGet(ME_NAME, "MCMissingVendor", "");
            }
            finally
            {
                DG.Resources.Global.LocalizeCommit(this);
            }
        }

        /// <summary>
        /// A vendor is required: with none chosen, lkupVendor.ID is IDNull, so a warning is shown,
        /// focus returns to the lookup and the form stays open.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (lkupVendor.ID != DG.DB.Utils.Basic.IDNull)
            {
                //# User has selected a Vendor from the form...

                // add the record to the manufacturer mapping table
                if (!String.IsNullOrEmpty(_sMissingMC.Trim()))
                {
                    // Runs only when the code has non-whitespace text, and a blank code still
                    // closes with OK. The code is stored untrimmed.
                    DG.DB.SQLStatement objCmd = new DG.DB.SQLStatement("SIFManufacturerMap");
                    objCmd.addString("ManCode", _sMissingMC);
                    objCmd.addInt("VendorID", lkupVendor.ID);
                    // The return value is not used here.
                    DG.DB.Connection.ExecuteStatement(objCmd, DG.DB.SQLStatement.StatementType.Insert, false);
                }

                DG.Utils.UI.FormManager.FormHide(this, DialogResult.OK);
            }
            else
            {
                //# User has not selected a Vendor from the form.
                DG.Utils.UI.DGMessagebox.Show(this, DG.Resources.Strings.StringGet(ME_NAME, "InvalidVendor"), DG.Resources.Strings.StringGet(ME_NAME, "InvalidVendor"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                lkupVendor.Focus();
            }
        }

        /// <summary>
        /// Hides with Cancel without writing anything.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DG.Utils.UI.FormManager.FormHide(this, DialogResult.Cancel);
        }

        /// <summary>
        /// KeyPreview sends key releases from every control here, on to the help system under the
        /// SIF import context.
        /// </summary>
        private void frmGetMissingVendor_KeyUp(object sender, KeyEventArgs e)
        {
            DG.Utils.UI.HelpSystem.CaptureAppKeys(sender, e, DG.Utils.UI.HelpSystem.ContextIDs.CSF_SifImport);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGetMissingVendor));
            this.lblMessage = new DG.Controls.DGLabel();
            this.lblLookup = new DG.Controls.DGLabel();
            this.cmdCancel = new DG.Controls.DGButton();
            this.cmdOK = new DG.Controls.DGButton();
            this.lkupVendor = new DG.Controls.DGLookup();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.lkupVendor)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblMessage, 3);
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(3, 0);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblMessage.Required = false;
            this.lblMessage.ReserveSpace = false;
            this.lblMessage.RightToModify = ((long)(0));
            this.lblMessage.RightToView = ((long)(0));
            this.lblMessage.Size = new System.Drawing.Size(491, 36);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "[Manufacterer Code: XXXX was found in the sif file, but there is no mapping for this code.  Please enter the vendor that maps to this manufacturer code.]";
            this.lblMessage.WordWrapWidth = 500;
            // 
            // lblLookup
            // 
            this.lblLookup.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblLookup, 3);
            this.lblLookup.Location = new System.Drawing.Point(3, 46);
            this.lblLookup.Name = "lblLookup";
            this.lblLookup.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblLookup.Required = false;
            this.lblLookup.ReserveSpace = false;
            this.lblLookup.RightToModify = ((long)(0));
            this.lblLookup.RightToView = ((long)(0));
            this.lblLookup.Size = new System.Drawing.Size(56, 17);
            this.lblLookup.TabIndex = 1;
            this.lblLookup.Text = "[&Vendor:]";
            this.lblLookup.WordWrapWidth = 0;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdCancel.Location = new System.Drawing.Point(391, 66);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(103, 23);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "[Cancel Import]";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.Location = new System.Drawing.Point(311, 66);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(74, 23);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "[&OK]";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lkupVendor
            // 
            this.lkupVendor.Location = new System.Drawing.Point(3, 66);
            this.lkupVendor.Name = "lkupVendor";
            this.lkupVendor.Padding = new System.Windows.Forms.Padding(2);
            this.lkupVendor.RightToModify = ((long)(0));
            this.lkupVendor.RightToView = ((long)(0));
            this.lkupVendor.Size = new System.Drawing.Size(192, 22);
            this.lkupVendor.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lkupVendor, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblMessage, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblLookup, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(497, 92);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // frmGetMissingVendor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(513, 114);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGetMissingVendor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Missing MC Map";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmGetMissingVendor_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.lkupVendor)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        internal DGLabel lblMessage;
        internal DGLabel lblLookup;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Internal, so other code in the assembly can read the chosen vendor's ID.
        /// </summary>
        internal DGLookup lkupVendor;
        private DGButton cmdCancel;
        private DGButton cmdOK;
    }
}
