/*
 * Builds the module's settings dialog in code rather than from a designer file: four labelled text
 * boxes, a log check box and four buttons. Init copies a Config object's values into the controls,
 * and OK writes the trimmed text back before calling Save. The two mapping buttons hand the same
 * Config to its mapping dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace POProcessorPOExport
{
	/// <summary>
	/// The module's settings: PIP service and VendorConnector addresses, dealer credentials and the
	/// log flag. The mapping dialogs read the credentials as typed here. Init must be called before the
	/// form is shown; OK saves the settings to SHExportModules.ConfigString.
	/// </summary>
	public class frmConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by Init; until then it is null, and the mapping buttons and OK would throw.
		/// </summary>
		private Config m_oConfig;

		internal System.Windows.Forms.TextBox txtPIPService;
		internal System.Windows.Forms.TextBox txtVendorConnector;
		internal System.Windows.Forms.TextBox txtDealerAuthToken;
		internal System.Windows.Forms.TextBox txtPassKey;
		internal System.Windows.Forms.CheckBox chkLogData;
		internal System.Windows.Forms.Button cmdVendorMapping;
		internal System.Windows.Forms.Button cmdShipMethodMapping;
		internal System.Windows.Forms.Button cmdOK;
		internal System.Windows.Forms.Button cmdCancel;

		public frmConfig()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			txtPIPService = AddField("txtPIPService", "PIP Service URL:", 0);
			txtVendorConnector = AddField("txtVendorConnector", "Vendor Connector URL:", 1);
			txtDealerAuthToken = AddField("txtDealerAuthToken", "Dealer Auth Token:", 2);
			txtPassKey = AddField("txtPassKey", "Dealer Pass Key:", 3);
			chkLogData = new System.Windows.Forms.CheckBox { Name = "chkLogData", Text = "Log data", Location = new Point(150, 124), Size = new Size(150, 20) };
			cmdVendorMapping = AddButton("cmdVendorMapping", "Vendor Mapping...", new Point(12, 156), new Size(140, 23), cmdVendorMapping_Click);
			cmdShipMethodMapping = AddButton("cmdShipMethodMapping", "Ship Method Mapping...", new Point(158, 156), new Size(140, 23), cmdShipMethodMapping_Click);
			cmdOK = AddButton("cmdOK", "OK", new Point(296, 192), new Size(75, 23), cmdOK_Click);
			cmdCancel = AddButton("cmdCancel", "Cancel", new Point(377, 192), new Size(75, 23), cmdCancel_Click);
			Controls.Add(chkLogData);
			AcceptButton = cmdOK;
			CancelButton = cmdCancel;
			ClientSize = new Size(464, 227);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Name = "frmConfig";
			Text = "PO Processor Export Configuration";
		}

		private System.Windows.Forms.TextBox AddField(string sName, string sLabel, int iRow)
		{
			// Rows sit 28 pixels apart; row 2 puts its text box at y = 68 and its label at y = 71,
			// so the label text lines up with the box.
			var txt = new System.Windows.Forms.TextBox { Name = sName, Location = new Point(150, 12 + iRow * 28), Size = new Size(302, 20) };
			Controls.Add(new Label { Text = sLabel, Location = new Point(12, 15 + iRow * 28), Size = new Size(136, 17) });
			Controls.Add(txt);
			return txt;
		}

		/// <summary>
		/// Wires the click handler before adding the button, so it is live as soon as the form is
		/// shown.
		/// </summary>
		private System.Windows.Forms.Button AddButton(string sName, string sText, Point pt, Size sz, EventHandler fnClick)
		{
			var cmd = new System.Windows.Forms.Button { Name = sName, Text = sText, Location = pt, Size = sz };
			cmd.Click += fnClick;
			Controls.Add(cmd);
			return cmd;
		}

		public void Init(Config oConfig)
		{
			m_oConfig = oConfig;
			txtPIPService.Text = oConfig.PIPServiceURL;
			txtVendorConnector.Text = oConfig.VendorConnectorURL;
			txtDealerAuthToken.Text = oConfig.DealerAuthToken;
			txtPassKey.Text = oConfig.DealerPassKey;
			chkLogData.Checked = oConfig.LogData;
		}

		private void cmdVendorMapping_Click(object sender, EventArgs e)
		{
			// Passing this form as the owner keeps the mapping dialog tied to it.
			m_oConfig.ShowVendorMapping(this);
		}

		private void cmdShipMethodMapping_Click(object sender, EventArgs e)
		{
			m_oConfig.ShowShipMethodMapping(this);
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Values are trimmed, so stray spaces typed around a URL or key are not saved.
			m_oConfig.PIPServiceURL = txtPIPService.Text.Trim();
			m_oConfig.VendorConnectorURL = txtVendorConnector.Text.Trim();
			m_oConfig.DealerAuthToken = txtDealerAuthToken.Text.Trim();
			m_oConfig.DealerPassKey = txtPassKey.Text.Trim();
			m_oConfig.LogData = chkLogData.Checked;
			// The Config is saved before the form closes, so a Save that throws leaves the dialog
			// open.
			m_oConfig.Save();
			Close();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			// Nothing is written back from the text boxes, so typed changes are discarded.
			Close();
		}
	}
}
