/*
 * Provides a modal dialog for entering a manufacturer code and storing it in the
 * SIFManufacturerMap table. A caller uses Add to insert a new row with VendorID -1, or Edit to
 * load an existing row by ManCodeID and update its ManCode. Both show the form modally and act
 * only when the dialog returned OK and the text box is not empty. The OK button handler writes to
 * the table itself only when _enmOpenMode is DataAdd or DataEdit, and the Ex property passes that
 * same mode to the shared FormEx interface object.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using DG.Resources;
using DG.EA.UI;
using DG.Utils.UI;
using DG.Controls;

namespace eaAddIns.SifImport
{
    public class frmEditManCode : DGEntityFormOld, IFormEx
    {
        private const string ME_NAME = "frmEditManCode";

        /// <summary>
        /// Created lazily by Ex and kept for the life of the form.
        /// </summary>
        clsFormEXInterface _oFormEx = null;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Read by cmdOK_Click to choose between insert and update, and copied to the FormEx object
        /// on each Ex read; with the default None, cmdOK_Click writes nothing and only closes the
        /// dialog.
        /// </summary>
        private DG.Utils.Consts.DialogOpenMode _enmOpenMode = DG.Utils.Consts.DialogOpenMode.None;   //# Default open mode.
        /// <summary>
        /// ID from an insert made by cmdOK_Click in DataAdd mode, or IDNull when that insert was
        /// skipped for empty text.
        /// </summary>
        private int _iLastAdded = DG.DB.Utils.Basic.IDNull;
        /// <summary>
        /// ManCodeID of the row this dialog worked on; returned by Add and Edit, and used as the
        /// WHERE key by the DataEdit path in cmdOK_Click.
        /// </summary>
        private int _iMCID = DG.DB.Utils.Basic.IDNull;

        // Create and returns (on first call) the FormEx interface object for this form.
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(FormEx.Styles.EntityAddEdit);
                }

                // The mode is copied on every read, not only at creation, so the interface object
                // reflects the form's current open mode.
                _oFormEx.OpenMode = _enmOpenMode;

                return _oFormEx;
            }
        }

        public frmEditManCode()
            : base()
        {
            InitializeComponent();
            Localize();
        }

        /// <summary>
        /// Returns the fixed capability mask that GetFormCapsEx also applies.
        /// </summary>
        public static int GetFormCaps()
        {
            return 3;
        }

        /// <summary>
        /// Applies the GetFormCaps mask to objOtherFormCaps for the given source and returns that
        /// same mask; nFormMode does not affect the result.
        /// </summary>
        public static int GetFormCapsEx(CoOtherFormCaps objOtherFormCaps, CoOtherFormCaps.eOtherFormCapsSource oSource, int nFormMode)
        {
            DG.Utils.UI.CoOtherFormCaps.AssignFormCapsByMask(GetFormCaps(), objOtherFormCaps, oSource);
            return GetFormCaps();
        }

        /// <summary>
        /// Gives callers a fresh, unshown dialog, so each use starts with an empty text box and
        /// both IDs at IDNull.
        /// </summary>
        public override DGFormBase NewInstance
        {
            get
            {
                return new frmEditManCode();
            }
        }

        /// <summary>
        /// Blocks on ShowDialog until the form hides itself. If OK was chosen with text such as
        /// "ABC", inserts ManCode "ABC" with VendorID -1 and returns the value ExecuteStatement
        /// gives back; otherwise returns IDNull.
        /// </summary>
        public override int Add(DGFormBase frmParent, bool bMultiAdd)
        {
            this.ShowDialog( frmParent);
            if (this.DialogResult == System.Windows.Forms.DialogResult.OK && txtManCode.Text != "")
            {
                //# Add the record to the db.
                DG.DB.SQLStatement objCmd = new DG.DB.SQLStatement("SIFManufacturerMap");
                objCmd.addString("ManCode", txtManCode.Text);
                objCmd.addInt("VendorID", -1);
                _iMCID = DG.DB.Connection.ExecuteStatement(objCmd, DG.DB.SQLStatement.StatementType.Insert, true);
                objCmd = null;
            }
            else
            {   //# User cancelled editing, clear out Dim vars.
                _iMCID = DG.DB.Utils.Basic.IDNull;
            }

            return _iMCID;
        }

        public override int Add(DGFormBase frmParent)
        {
            return Add(frmParent, false);
        }

        /// <summary>
        /// Loads the current code for iItemID; if it comes back empty, the dialog is not shown and
        /// _iMCID is returned unchanged, which is IDNull on a new instance.
        /// </summary>
        public override int Edit(DGFormBase frmParent, int iItemID)
        {
            string MCString = DG.DB.Connection.GetSingleDBValueNZString("ManCode", "SIFManufacturerMap", "ManCodeID = " + iItemID);
            if (MCString.Length > 0)
            {
                _iMCID = iItemID;
                txtManCode.Text = MCString;

                this.ShowDialog( frmParent);
                // Cancel clears the text box, so this check also fails after Cancel; an OK with
                // the box emptied leaves the row as it was.
                if (this.DialogResult == System.Windows.Forms.DialogResult.OK && txtManCode.Text != "")
                {
                    //# update the ManCode
                    DG.DB.SQLStatement objCmd = new DG.DB.SQLStatement("SIFManufacturerMap");
                    objCmd.addString("ManCode", txtManCode.Text);
                    objCmd.Where.Append("ManCodeID = [@ManCodeID]");
                    objCmd.Where.addInt("@ManCodeID", iItemID);
                    DG.DB.Connection.ExecuteStatement(objCmd, DG.DB.SQLStatement.StatementType.Update, false);
                }
            }
            return _iMCID;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Emptying the text makes the text checks in Add and Edit fail as well as their
            // DialogResult checks.
            txtManCode.Text = "";
            DG.Utils.UI.FormManager.FormHide(this, DialogResult.Cancel);
        }

        /// <summary>
        /// Writes only in DataAdd or DataEdit mode; in every mode it then hides the form with OK,
        /// so ShowDialog returns to Add or Edit.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            DG.DB.SQLStatement objCmd = null;
            if (_enmOpenMode == DG.Utils.Consts.DialogOpenMode.DataAdd)
            {
                if (txtManCode.Text != "")
                {
                    //# Add the record to the db.
                    objCmd = new DG.DB.SQLStatement("SIFManufacturerMap");
                    objCmd.addString("ManCode", txtManCode.Text);
                    objCmd.addInt("VendorID", -1);
                    _iLastAdded = DG.DB.Connection.ExecuteStatement(objCmd, DG.DB.SQLStatement.StatementType.Insert, true);
                    objCmd = null;
                }
                else
                {   //# User cancelled editing, clear out Dim vars.
                    _iLastAdded = DG.DB.Utils.Basic.IDNull;
                }
            }
            else if (_enmOpenMode == DG.Utils.Consts.DialogOpenMode.DataEdit)
            {
                if (txtManCode.Text != "")
                {
                    //# update the ManCode
                    objCmd = new DG.DB.SQLStatement("SIFManufacturerMap");
                    objCmd.addString("ManCode", txtManCode.Text);
                    objCmd.Where.Append("ManCodeID = [@ManCodeID]");
			        // Uses _iMCID, so in DataEdit mode it must already hold the row's ManCodeID,
			        // as Edit sets before showing the form.
			        objCmd.Where.addInt("@ManCodeID", _iMCID);
                    DG.DB.Connection.ExecuteStatement(objCmd, DG.DB.SQLStatement.StatementType.Update, false);
                    objCmd = null;
                }
            }

            DG.Utils.UI.FormManager.FormHide(this, DialogResult.OK);
        }

        /// <summary>
        /// Applies localized captions between LocalizeInit and LocalizeCommit; the finally makes
        /// the commit run even if a string lookup throws. The title and the label share the
        /// ManufacturerCode key.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            try
            {
                //Localize form items
                Global.LocalizeInit(ME_NAME, this);
                Text = Strings.ControlStringGet(ME_NAME, "ManufacturerCode", this, Ops.GetTitleContent);
                cmdOK.Text = Strings.ControlStringGet(ME_NAME, "OK", cmdOK);
                cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel);

                lblNewManCode.Text = Strings.ControlStringGet(ME_NAME, "ManufacturerCode", lblNewManCode);
            }
            finally
            {
                Global.LocalizeCommit(this);
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so key releases in any control reach this
        /// handler and go to the help system with the SIF import context.
        /// </summary>
        private void frmEditManCode_KeyUp(object sender, KeyEventArgs e)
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOK = new DG.Controls.DGButton();
            this.cmdCancel = new DG.Controls.DGButton();
            this.lblNewManCode = new DG.Controls.DGLabel();
            this.txtManCode = new DG.Controls.DGTextbox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.Location = new System.Drawing.Point(38, 46);
            this.cmdOK.MinimumSize = new System.Drawing.Size(56, 0);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(56, 23);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "[&OK]";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCancel.Location = new System.Drawing.Point(100, 46);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(56, 0);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(56, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "[&Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblNewManCode
            // 
            this.lblNewManCode.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblNewManCode, 3);
            this.lblNewManCode.Location = new System.Drawing.Point(3, 0);
            this.lblNewManCode.Name = "lblNewManCode";
            this.lblNewManCode.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblNewManCode.Required = false;
            this.lblNewManCode.ReserveSpace = false;
            this.lblNewManCode.RightToModify = ((long)(0));
            this.lblNewManCode.RightToView = ((long)(0));
            this.lblNewManCode.Size = new System.Drawing.Size(138, 17);
            this.lblNewManCode.TabIndex = 0;
            this.lblNewManCode.Text = "[&New Manufacturer Code:]";
            this.lblNewManCode.WordWrapWidth = 0;
            // 
            // txtManCode
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtManCode, 3);
            this.txtManCode.Location = new System.Drawing.Point(3, 20);
            this.txtManCode.MaxLength = 255;
            this.txtManCode.Name = "txtManCode";
            this.txtManCode.RightToModify = ((long)(0));
            this.txtManCode.RightToView = ((long)(0));
            this.txtManCode.Size = new System.Drawing.Size(153, 20);
            this.txtManCode.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtManCode, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblNewManCode, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(159, 72);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // frmEditManCode
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(186, 96);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditManCode";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manufacturer Code";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmEditManCode_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Internal, so other code in the assembly can read or preset the code text.
        /// </summary>
        internal DGTextbox txtManCode;
        private DGButton cmdOK;
        private DGButton cmdCancel;
        private DGLabel lblNewManCode;
        private TableLayoutPanel tableLayoutPanel1;
    }
}
