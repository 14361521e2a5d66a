/*
 * Shows import progress as a label for the main step above a read-only text box that logs smaller
 * steps. SetPrimaryActionAndShow stores the main text and shows the form; the Load handler copies
 * that text to the label, clears the log and moves the form to the constructor's point. Both
 * logging methods re-run themselves on the UI thread when called from another thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DG.Utils.UI;
using DG.Utils;
using DG.DB;

namespace eaAddIns.ItemCatalogImport
{
    public class frmImportProgress : System.Windows.Forms.Form, IImportProgress
    {
        public delegate void AddSecondaryActionCallBack(string actionText);
        public delegate void AppendSecondaryActionCallBack(string actiontext);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelPrimaryActivity;
        private System.Windows.Forms.TextBox txtSecondaryActions;

        Point _formLocation;

        /// <summary>
        /// When the last logged step began; the next AddSecondaryAction appends the time since
        /// then.
        /// </summary>
        DateTime _secondaryActionInitiated;

        public string progressDetails {
            get => txtSecondaryActions.Text;
        }

        /// <summary>
        /// Only read by the Load handler, so a later change does not update the label.
        /// </summary>
        private string _primaryAction = "";

        public frmImportProgress(Point atLocation)
        {
            InitializeComponent();
            _formLocation = atLocation;
        }

        private void frmImportProgress_Load(object sender, System.EventArgs e)
        {
            labelPrimaryActivity.Text = _primaryAction;
            txtSecondaryActions.Text = "";
            base.Location = _formLocation;
            Refresh();
        }

        public void SetPrimaryActionAndShow(string actionText)
        {
            _primaryAction = actionText;
            this.Show();
        }

        public void AddSecondaryAction(string actionText)
        {
            if (this.InvokeRequired) {
                var d = new AddSecondaryActionCallBack(AddSecondaryAction);
                // Invoke waits until the UI thread has run the call, so log lines keep the order
                // of the calls.
                this.Invoke(d, new object[] { actionText });
            } else {
                if (0 == txtSecondaryActions.Text.Length) {
                    txtSecondaryActions.Text = actionText;
                } else {
                    // The elapsed time closes the previous line before the new step starts. After
                    // "Reading" then "Writing", the box holds "Reading" plus its elapsed time, a
                    // line break, then "Writing".
                    txtSecondaryActions.Text += CoItemCatalogImport.ElapsedTime(_secondaryActionInitiated) + Environment.NewLine + actionText;
                }
                _secondaryActionInitiated = DateTime.Now;
            }
        }

        public void AppendSecondaryAction(string actionText)
        {
            if (this.InvokeRequired)
            {
                var d = new AppendSecondaryActionCallBack(AppendSecondaryAction);
                this.Invoke(d, new object[] { actionText });
            } else {
                // Adds no line break and does not reset the step timer, so the text joins the
                // current last line.
                txtSecondaryActions.Text += actionText;
            }
        }

        private void frmItemCatalogProgress_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.Classes);
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelPrimaryActivity = new System.Windows.Forms.Label();
            this.txtSecondaryActions = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // labelPrimaryActivity
            //
            this.labelPrimaryActivity.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.labelPrimaryActivity.Location = new System.Drawing.Point(12, 13);
            this.labelPrimaryActivity.Name = "labelPrimaryActivity";
            this.labelPrimaryActivity.Size = new System.Drawing.Size(578, 23);
            this.labelPrimaryActivity.TabIndex = 3;
            this.labelPrimaryActivity.Text = "activity";
            this.labelPrimaryActivity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // txtSecondaryActions
            //
            this.txtSecondaryActions.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.txtSecondaryActions.BackColor = System.Drawing.Color.White;
            this.txtSecondaryActions.Location = new System.Drawing.Point(13, 40);
            this.txtSecondaryActions.Multiline = true;
            this.txtSecondaryActions.Name = "txtSecondaryActions";
            this.txtSecondaryActions.ReadOnly = true;
            this.txtSecondaryActions.Size = new System.Drawing.Size(577, 216);
            this.txtSecondaryActions.TabIndex = 4;
            this.txtSecondaryActions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // frmImportProgress
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(603, 268);
            this.Controls.Add(this.txtSecondaryActions);
            this.Controls.Add(this.labelPrimaryActivity);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.Name = "frmImportProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Item Catalog Import Progress";
            this.Load += new System.EventHandler(this.frmImportProgress_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmItemCatalogProgress_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
