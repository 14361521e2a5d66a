using System;
using System.Windows.Forms;

namespace CCPInterface
{
    /// <summary>
    /// Edits the Sage merchant ID and merchant key.
    /// </summary>
    internal class SageSettings : Form
    {
        internal TextBox txtMerchantID;
        internal TextBox txtMerchantKey;
        private Label lblMerchantID;
        private Label lblMerchantKey;
        private Button cmdOK;
        private Button cmdCancel;

        internal SageSettings(string sMerchantID, string sMerchantKey)
        {
            InitializeComponent();
            txtMerchantID.Text = sMerchantID;
            txtMerchantKey.Text = sMerchantKey;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblMerchantID = new Label();
            this.txtMerchantID = new TextBox();
            this.lblMerchantKey = new Label();
            this.txtMerchantKey = new TextBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            this.lblMerchantID.Location = new System.Drawing.Point(12, 15);
            this.lblMerchantID.Size = new System.Drawing.Size(90, 17);
            this.lblMerchantID.Text = "&Merchant ID:";
            this.txtMerchantID.Location = new System.Drawing.Point(105, 12);
            this.txtMerchantID.Name = "txtMerchantID";
            this.txtMerchantID.Size = new System.Drawing.Size(200, 21);
            this.lblMerchantKey.Location = new System.Drawing.Point(12, 42);
            this.lblMerchantKey.Size = new System.Drawing.Size(90, 17);
            this.lblMerchantKey.Text = "Merchant &key:";
            this.txtMerchantKey.Location = new System.Drawing.Point(105, 39);
            this.txtMerchantKey.Name = "txtMerchantKey";
            this.txtMerchantKey.Size = new System.Drawing.Size(200, 21);
            this.cmdOK.Location = new System.Drawing.Point(149, 72);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Location = new System.Drawing.Point(230, 72);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(320, 107);
            this.Controls.AddRange(new Control[] { this.lblMerchantID, this.txtMerchantID, this.lblMerchantKey, this.txtMerchantKey, this.cmdOK, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SageSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sage account settings";
            this.ResumeLayout(false);
        }
    }
}
