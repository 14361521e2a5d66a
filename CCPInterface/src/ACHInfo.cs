using System;
using System.Windows.Forms;

namespace CCPInterface
{
    /// <summary>
    /// Asks for the bank account (routing and account number, checking or savings) of an ACH payment.
    /// </summary>
    internal class ACHInfo : Form
    {
        internal TextBox txtRoutingNumber;
        internal TextBox txtAccountNumber;
        internal RadioButton optChecking;
        internal RadioButton optSavings;
        private Label lblRoutingNumber;
        private Label lblAccountNumber;
        private Button cmdOK;
        private Button cmdCancel;

        public ACHInfo()
        {
            InitializeComponent();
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
            this.lblRoutingNumber = new Label();
            this.txtRoutingNumber = new TextBox();
            this.lblAccountNumber = new Label();
            this.txtAccountNumber = new TextBox();
            this.optChecking = new RadioButton();
            this.optSavings = new RadioButton();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            this.lblRoutingNumber.Location = new System.Drawing.Point(12, 15);
            this.lblRoutingNumber.Size = new System.Drawing.Size(100, 17);
            this.lblRoutingNumber.Text = "&Routing number:";
            this.txtRoutingNumber.Location = new System.Drawing.Point(115, 12);
            this.txtRoutingNumber.Name = "txtRoutingNumber";
            this.txtRoutingNumber.Size = new System.Drawing.Size(180, 21);
            this.lblAccountNumber.Location = new System.Drawing.Point(12, 42);
            this.lblAccountNumber.Size = new System.Drawing.Size(100, 17);
            this.lblAccountNumber.Text = "&Account number:";
            this.txtAccountNumber.Location = new System.Drawing.Point(115, 39);
            this.txtAccountNumber.Name = "txtAccountNumber";
            this.txtAccountNumber.Size = new System.Drawing.Size(180, 21);
            this.optChecking.Checked = true;
            this.optChecking.Location = new System.Drawing.Point(115, 66);
            this.optChecking.Name = "optChecking";
            this.optChecking.Size = new System.Drawing.Size(85, 20);
            this.optChecking.Text = "&Checking";
            this.optSavings.Location = new System.Drawing.Point(205, 66);
            this.optSavings.Name = "optSavings";
            this.optSavings.Size = new System.Drawing.Size(85, 20);
            this.optSavings.Text = "&Savings";
            this.cmdOK.Location = new System.Drawing.Point(139, 96);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Location = new System.Drawing.Point(220, 96);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(310, 131);
            this.Controls.AddRange(new Control[] { this.lblRoutingNumber, this.txtRoutingNumber, this.lblAccountNumber, this.txtAccountNumber, this.optChecking, this.optSavings, this.cmdOK, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ACHInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bank account";
            this.ResumeLayout(false);
        }
    }
}
