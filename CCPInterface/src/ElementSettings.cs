/*
 * Shows a modal dialog where the user edits four account settings: account ID, account token,
 * acceptor ID and terminal ID. The dialog closes with OK only when none of the four is empty. The
 * constructor builds the controls, replaces their placeholder captions, fills the boxes with the
 * given values and keeps the owner window for the warning box. The text boxes are internal, so
 * code in the same assembly can read the edited values once the dialog has closed.
 */
using System;
using System.Windows.Forms;

namespace CCPInterface
{
    public class ElementSettings : Form
    {
        //-------------------------------
        // Form control & component declarations

        internal DG.Controls.DGTextbox txtAccountToken;
        internal DG.Controls.DGTextbox txtAccountID;
        internal DG.Controls.DGTextbox txtAcceptorID;
        internal DG.Controls.DGTextbox txtTerminalID;

        /// <summary>
        /// Stays null unless something adds components, so Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Component controls

        private DG.Controls.DGButton        cmdCancel;
        private DG.Controls.DGButton        cmdOK;
        private DG.Controls.DGLabel         lblAccountToken;
        private DG.Controls.DGLabel         lblAccountID;
        private DG.Controls.DGLabel         lblAcceptorID;
        private DG.Controls.DGLabel         lblTerminalID;
        private TableLayoutPanel tableLayoutPanel1;
        #endregion


        //-------------------------------
        /// <summary>
        /// Constructor - offer element details for editing
        /// </summary>
        /// <param name="sAccountID"></param>
        /// <param name="sAccountToken"></param>
        /// <param name="sAcceptorID"></param>
        /// <param name="sTerminalID"></param>
        /// <param name="frmParent"></param>
        internal ElementSettings(string sAccountID, string sAccountToken,
                        string sAcceptorID, string sTerminalID, 
                        IWin32Window frmParent)
        {
            // Must run first because it creates every control; Localize and the text assignments
            // below would throw on null controls otherwise.
            InitializeComponent();
            // Overwrites the bracketed designer captions and the form title, for example "[OK]"
            // becomes "OK".
            Localize();

            txtAccountID.Text       = sAccountID;
            txtAccountToken.Text    = sAccountToken;
            txtAcceptorID.Text      = sAcceptorID;
            txtTerminalID.Text      = sTerminalID;

            // Kept so RequiredCheck can parent its warning box to the same owner window.
            _frmParent = frmParent;
        }

        //=============================================================================================

        private IWin32Window _frmParent;
        private const int ELEMENT_VAULT_ID = 1;

        /// <summary>
        /// User has cancelled out
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // cmdCancel is also the form's CancelButton, so pressing Escape reaches this handler
            // too.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //-----------------------------------------------------------------------------------------------
        // OK button
        /// <summary>
        /// OK - Only let them out if no required field is blank
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // RequiredCheck returns true when a field is blank, so the dialog stays open with
            // focus on the first blank box. cmdOK is the AcceptButton, so pressing Enter runs this
            // check too.
            if (RequiredCheck() == true) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Ensure no critical fields have been left blank
        /// </summary>
        /// <returns></returns>
        private bool RequiredCheck()
        {
            // Becomes true as soon as any field is found empty, and it is the method's return
            // value.
            bool bResult = false;
            string sText = "The following fields are required:\n\r\n\r";
            // Makes focus go to the first blank field in top-to-bottom order. For example, with
            // only the account token and terminal ID blank, the message lists the token then the
            // terminal ID, and focus lands on the token box.
            bool bFirst = false;
            System.Windows.Forms.Control ctlFocus = null;

            // Only an exactly empty string counts as missing; text made only of spaces passes.
            if (txtAccountID.Text == "")
            {
                sText += " - Account ID\r\n";
                if (bFirst == false) { ctlFocus = txtAccountID; bFirst = true; }
                bResult = true;
            }
            if (txtAccountToken.Text == "")
            {
                sText += " - Account token\r\n";
                if (bFirst == false) { ctlFocus = txtAccountToken; bFirst = true; }
                bResult = true;
            }
            if (txtAcceptorID.Text == "")
            {
                sText += " - Acceptor ID\r\n";
                if (bFirst == false) { ctlFocus = txtAcceptorID; bFirst = true; }
                bResult = true;
            }
            if (txtTerminalID.Text == "")
            {
                sText += " - Terminal ID\r\n";
                if (bFirst == false) { ctlFocus = txtTerminalID; bFirst = true; }
                bResult = true;
            }
            // ctlFocus is set here, because the first branch that set bResult also assigned it.
            if (bResult == true)
            {
                MessageBox.Show(_frmParent, sText, "Attention required",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ctlFocus.Focus();
            }
            return bResult;
        }

        //===========================================================================
        #region Generated
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose, not during finalization.
            if (disposing == true && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Localize all captions
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void Localize()
        {
            // Replaces the title set in InitializeComponent, because Localize runs after it.
            this.Text = "Worldpay account settings";

            cmdOK.Text              = "OK";
            cmdCancel.Text          = "Cancel";

            // The & marks the access key letter; both account labels use the same letter.
            lblAccountID.Text       = "&Account ID:";
            lblAccountToken.Text    = "&Account token:";
            lblAcceptorID.Text      = "&Acceptor ID";
            lblTerminalID.Text      = "&Terminal ID:";
        }


        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdCancel = new DG.Controls.DGButton();
            this.cmdOK = new DG.Controls.DGButton();
            this.txtAccountToken = new DG.Controls.DGTextbox();
            this.txtAccountID = new DG.Controls.DGTextbox();
            this.lblAccountToken = new DG.Controls.DGLabel();
            this.lblAccountID = new DG.Controls.DGLabel();
            this.txtAcceptorID = new DG.Controls.DGTextbox();
            this.lblAcceptorID = new DG.Controls.DGLabel();
            this.txtTerminalID = new DG.Controls.DGTextbox();
            this.lblTerminalID = new DG.Controls.DGLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Location = new System.Drawing.Point(318, 107);
            this.cmdCancel.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
            this.cmdCancel.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdCancel.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToView = ((long)(0));
            this.cmdCancel.Size = new System.Drawing.Size(70, 24);
            this.cmdCancel.TabIndex = 15;
            this.cmdCancel.Text = "[Cancel]";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.AutoSize = true;
            this.cmdOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOK.Location = new System.Drawing.Point(242, 107);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(6, 15, 0, 0);
            this.cmdOK.MaximumSize = new System.Drawing.Size(0, 24);
            this.cmdOK.MinimumSize = new System.Drawing.Size(70, 24);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToView = ((long)(0));
            this.cmdOK.Size = new System.Drawing.Size(70, 24);
            this.cmdOK.TabIndex = 14;
            this.cmdOK.Text = "[OK]";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // txtAccountToken
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtAccountToken, 2);
            this.txtAccountToken.Location = new System.Drawing.Point(100, 23);
            this.txtAccountToken.Margin = new System.Windows.Forms.Padding(0);
            this.txtAccountToken.Name = "txtAccountToken";
            this.txtAccountToken.RightToModify = ((long)(0));
            this.txtAccountToken.RightToView = ((long)(0));
            this.txtAccountToken.Size = new System.Drawing.Size(288, 21);
            this.txtAccountToken.TabIndex = 9;
            // 
            // txtAccountID
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtAccountID, 2);
            this.txtAccountID.Location = new System.Drawing.Point(100, 0);
            this.txtAccountID.Margin = new System.Windows.Forms.Padding(0);
            this.txtAccountID.Name = "txtAccountID";
            this.txtAccountID.RightToModify = ((long)(0));
            this.txtAccountID.RightToView = ((long)(0));
            this.txtAccountID.Size = new System.Drawing.Size(288, 21);
            this.txtAccountID.TabIndex = 7;
            // 
            // lblAccountToken
            // 
            this.lblAccountToken.AutoSize = true;
            this.lblAccountToken.Location = new System.Drawing.Point(0, 25);
            this.lblAccountToken.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblAccountToken.Name = "lblAccountToken";
            this.lblAccountToken.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblAccountToken.Required = true;
            this.lblAccountToken.ReserveSpace = true;
            this.lblAccountToken.RightToModify = ((long)(0));
            this.lblAccountToken.RightToView = ((long)(0));
            this.lblAccountToken.Size = new System.Drawing.Size(100, 17);
            this.lblAccountToken.TabIndex = 8;
            this.lblAccountToken.Text = "[Account token:]";
            this.lblAccountToken.WordWrapWidth = 0;
            // 
            // lblAccountID
            // 
            this.lblAccountID.AutoSize = true;
            this.lblAccountID.Location = new System.Drawing.Point(0, 2);
            this.lblAccountID.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblAccountID.Name = "lblAccountID";
            this.lblAccountID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblAccountID.Required = true;
            this.lblAccountID.ReserveSpace = true;
            this.lblAccountID.RightToModify = ((long)(0));
            this.lblAccountID.RightToView = ((long)(0));
            this.lblAccountID.Size = new System.Drawing.Size(84, 17);
            this.lblAccountID.TabIndex = 6;
            this.lblAccountID.Text = "[Account ID:]";
            this.lblAccountID.WordWrapWidth = 0;
            // 
            // txtAcceptorID
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtAcceptorID, 2);
            this.txtAcceptorID.Location = new System.Drawing.Point(100, 46);
            this.txtAcceptorID.Margin = new System.Windows.Forms.Padding(0);
            this.txtAcceptorID.Name = "txtAcceptorID";
            this.txtAcceptorID.RightToModify = ((long)(0));
            this.txtAcceptorID.RightToView = ((long)(0));
            this.txtAcceptorID.Size = new System.Drawing.Size(288, 21);
            this.txtAcceptorID.TabIndex = 11;
            // 
            // lblAcceptorID
            // 
            this.lblAcceptorID.AutoSize = true;
            this.lblAcceptorID.Location = new System.Drawing.Point(0, 48);
            this.lblAcceptorID.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblAcceptorID.Name = "lblAcceptorID";
            this.lblAcceptorID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblAcceptorID.Required = true;
            this.lblAcceptorID.ReserveSpace = true;
            this.lblAcceptorID.RightToModify = ((long)(0));
            this.lblAcceptorID.RightToView = ((long)(0));
            this.lblAcceptorID.Size = new System.Drawing.Size(88, 17);
            this.lblAcceptorID.TabIndex = 10;
            this.lblAcceptorID.Text = "[Acceptor ID:]";
            this.lblAcceptorID.WordWrapWidth = 0;
            // 
            // txtTerminalID
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtTerminalID, 2);
            this.txtTerminalID.Location = new System.Drawing.Point(100, 69);
            this.txtTerminalID.Margin = new System.Windows.Forms.Padding(0);
            this.txtTerminalID.Name = "txtTerminalID";
            this.txtTerminalID.RightToModify = ((long)(0));
            this.txtTerminalID.RightToView = ((long)(0));
            this.txtTerminalID.Size = new System.Drawing.Size(288, 21);
            this.txtTerminalID.TabIndex = 13;
            // 
            // lblTerminalID
            // 
            this.lblTerminalID.AutoSize = true;
            this.lblTerminalID.Location = new System.Drawing.Point(0, 71);
            this.lblTerminalID.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblTerminalID.Name = "lblTerminalID";
            this.lblTerminalID.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblTerminalID.Required = true;
            this.lblTerminalID.ReserveSpace = true;
            this.lblTerminalID.RightToModify = ((long)(0));
            this.lblTerminalID.RightToView = ((long)(0));
            this.lblTerminalID.Size = new System.Drawing.Size(85, 17);
            this.lblTerminalID.TabIndex = 12;
            this.lblTerminalID.Text = "[Terminal ID:]";
            this.lblTerminalID.WordWrapWidth = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtTerminalID, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblTerminalID, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtAcceptorID, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblAcceptorID, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtAccountToken, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblAccountToken, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtAccountID, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAccountID, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(388, 131);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ElementSettings
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(413, 165);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ElementSettings";
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Worldpay Settings";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
