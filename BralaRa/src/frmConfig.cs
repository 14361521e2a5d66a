/*
 * Lets the user edit two settings of a Config object, the export folder path and a ship-to code.
 * The caller must call Init with the Config before the form loads, because the Load handler reads
 * it to fill the text boxes. OK validates both fields and that the folder exists, copies them back
 * into the Config, tries to Save, and then closes the form. Cancel closes without writing
 * anything, and the browse button seeds the folder dialog with the current path.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace BralaRa

{
	public class frmConfig : System.Windows.Forms.Form {
		
    #region " Windows Form Designer generated code "

		public frmConfig()
		{

			//This call is required by the Windows Form Designer.
			InitializeComponent();

			//Add any initialization after the InitializeComponent() call
			this.Load += new System.EventHandler(frmConfig_Load);

		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (!((components == null))) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		internal virtual System.Windows.Forms.Label lblPath
		{
			get { return _lblPath; }
			set { _lblPath = value; }
		}
		private System.Windows.Forms.Label _lblPath;

		internal virtual System.Windows.Forms.TextBox txtPath
		{
			get { return _txtPath; }
			set { _txtPath = value; }
		}
		private System.Windows.Forms.TextBox _txtPath;

		/// <summary>
		/// The setter detaches the Click handler from the old button before attaching it to the new
		/// one, so reassigning the control never leaves the handler on a discarded button or wires
		/// it twice; cmdOK and cmdCancel follow the same pattern.
		/// </summary>
		internal virtual System.Windows.Forms.Button cmdBrowse
		{
			get { return _cmdBrowse; }
			set {
				if (_cmdBrowse != null) {
					_cmdBrowse.Click -= cmdBrowse_Click;
				}
				_cmdBrowse = value;
				if (_cmdBrowse != null) {
					_cmdBrowse.Click += cmdBrowse_Click;
				}
			}
		}
		private System.Windows.Forms.Button _cmdBrowse;

		internal virtual System.Windows.Forms.Button cmdOK
		{
			get { return _cmdOK; }
			set {
				if (_cmdOK != null) {
					_cmdOK.Click -= cmdOK_Click;
				}
				_cmdOK = value;
				if (_cmdOK != null) {
					_cmdOK.Click += cmdOK_Click;
				}
			}
		}
		private System.Windows.Forms.Button _cmdOK;

		internal virtual System.Windows.Forms.Button cmdCancel
		{
			get { return _cmdCancel; }
			set {
				if (_cmdCancel != null) {
					_cmdCancel.Click -= cmdCancel_Click;
				}
				_cmdCancel = value;
				if (_cmdCancel != null) {
					_cmdCancel.Click += cmdCancel_Click;
				}
			}
		}
		private System.Windows.Forms.Button _cmdCancel;

		internal virtual System.Windows.Forms.FolderBrowserDialog fboPath
		{
			get { return _fboPath; }
			set { _fboPath = value; }
		}
		private System.Windows.Forms.FolderBrowserDialog _fboPath;

		internal virtual System.Windows.Forms.Label lblShipToCode
		{
			get { return _lblShipToCode; }
			set { _lblShipToCode = value; }
		}
		private System.Windows.Forms.Label _lblShipToCode;

		internal virtual System.Windows.Forms.TextBox txtShipToCode
		{
			get { return _txtShipToCode; }
			set { _txtShipToCode = value; }
		}
		private System.Windows.Forms.TextBox _txtShipToCode;

		internal virtual System.Windows.Forms.Label Label1
		{
			get { return _Label1; }
			set { _Label1 = value; }
		}
		private System.Windows.Forms.Label _Label1;

		internal virtual System.Windows.Forms.Label Label2
		{
			get { return _Label2; }
			set { _Label2 = value; }
		}
		private System.Windows.Forms.Label _Label2;
		[DebuggerStepThrough()]private void InitializeComponent()
		{
			lblPath = new System.Windows.Forms.Label();
			txtPath = new System.Windows.Forms.TextBox();
			cmdBrowse = new System.Windows.Forms.Button();
			cmdOK = new System.Windows.Forms.Button();
			cmdCancel = new System.Windows.Forms.Button();
			fboPath = new System.Windows.Forms.FolderBrowserDialog();
			lblShipToCode = new System.Windows.Forms.Label();
			txtShipToCode = new System.Windows.Forms.TextBox();
			Label1 = new System.Windows.Forms.Label();
			Label2 = new System.Windows.Forms.Label();
			SuspendLayout();
			//
			//lblPath
			//
			lblPath.Location = new System.Drawing.Point(12, 20);
			lblPath.Name = "lblPath";
			lblPath.Size = new System.Drawing.Size(112, 23);
			lblPath.TabIndex = 0;
			lblPath.Text = "Export File Path:";
			//
			//txtPath
			//
			txtPath.Location = new System.Drawing.Point(128, 16);
			txtPath.Name = "txtPath";
			txtPath.Size = new System.Drawing.Size(260, 20);
			txtPath.TabIndex = 1;
			txtPath.Text = "";
			//
			//cmdBrowse
			//
			cmdBrowse.Location = new System.Drawing.Point(392, 16);
			cmdBrowse.Name = "cmdBrowse";
			cmdBrowse.Size = new System.Drawing.Size(24, 20);
			cmdBrowse.TabIndex = 2;
			cmdBrowse.Text = "...";
			//
			//cmdOK
			//
			cmdOK.Location = new System.Drawing.Point(252, 84);
			cmdOK.Name = "cmdOK";
			cmdOK.TabIndex = 5;
			cmdOK.Text = "&OK";
			//
			//cmdCancel
			//
			cmdCancel.Location = new System.Drawing.Point(340, 84);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.TabIndex = 6;
			cmdCancel.Text = "&Cancel";
			//
			//lblShipToCode
			//
			lblShipToCode.Location = new System.Drawing.Point(12, 52);
			lblShipToCode.Name = "lblShipToCode";
			lblShipToCode.Size = new System.Drawing.Size(92, 23);
			lblShipToCode.TabIndex = 3;
			lblShipToCode.Text = "Ship To Code:";
			//
			//txtShipToCode
			//
			txtShipToCode.Location = new System.Drawing.Point(128, 48);
			txtShipToCode.Name = "txtShipToCode";
			txtShipToCode.Size = new System.Drawing.Size(124, 20);
			txtShipToCode.TabIndex = 4;
			txtShipToCode.Text = "";
			//
			//Label1
			//
			Label1.Location = new System.Drawing.Point(120, 56);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(8, 23);
			Label1.TabIndex = 7;
			Label1.Text = "*";
			//
			//Label2
			//
			Label2.Location = new System.Drawing.Point(120, 23);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(8, 23);
			Label2.TabIndex = 8;
			Label2.Text = "*";
			//
			//frmConfig
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(428, 122);
			this.Controls.Add(Label2);
			this.Controls.Add(Label1);
			this.Controls.Add(txtShipToCode);
			this.Controls.Add(lblShipToCode);
			this.Controls.Add(cmdCancel);
			this.Controls.Add(cmdOK);
			this.Controls.Add(cmdBrowse);
			this.Controls.Add(txtPath);
			this.Controls.Add(lblPath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfig";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Fabrikam Purchase Order Export Configuration";
			ResumeLayout(false);
		}

    #endregion

		#region " Custom Code "

		/// <summary>
		/// Set only by Init and null until then, so Load and OK both depend on Init having been
		/// called first.
		/// </summary>
		Config m_oConfig;

		public void Init(Config oConfig)
		{
			m_oConfig = oConfig;
		}

		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			// The Config is written only when validation passes; otherwise the form stays open so
			// the user can correct the input.
			if((RequiredInfoCheck() == true))
			{
				m_oConfig.ExportPath = txtPath.Text;
				m_oConfig.ShipToCode = txtShipToCode.Text;

				// Save runs after both properties are assigned, so the in-memory Config holds the
				// new values even if saving fails.
				try
				{
					m_oConfig.Save();
				}
				catch(Exception ex)
				{
					Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, "Saving");
				}
				finally
				{
					// Closing in finally dismisses the dialog whether Save succeeded or its error
					// message was shown.
					this.Close();
				}

			}

		}

		private void cmdBrowse_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				
				// An empty box leaves the dialog's previous selection as the starting folder.
				if(txtPath.Text != "")
				{
					fboPath.SelectedPath = txtPath.Text;
				}
				fboPath.ShowDialog();
			}
			catch(Exception ex)
			{
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, "Browse");
				// Returning here keeps the text box unchanged when opening the dialog threw.
				return;
			}
			// The dialog's result is not checked, so after a cancel the box receives whatever
			// SelectedPath currently holds, normally the seeded path.
			txtPath.Text = fboPath.SelectedPath;
		}

		private void frmConfig_Load(System.Object sender, System.EventArgs e)
		{
			txtPath.Text = m_oConfig.ExportPath;
			txtShipToCode.Text = m_oConfig.ShipToCode;				
		}

		/// <summary>
		/// The checks run in a fixed order (path empty, code empty, folder exists), and only the
		/// first failure is reported; for example, with both boxes empty only the path message
		/// appears. The result is true only when the folder exists, and every other branch leaves
		/// or sets false.
		/// </summary>
		private bool RequiredInfoCheck()
		{
			bool returnVal = default(bool);
			try
			{

				if(txtPath.Text == "")
				{
					Interaction.MsgBox("Please select a path to export the purchase order files to.", MsgBoxStyle.OkOnly, "Purchase Order File Path");
				}
				else if(txtShipToCode.Text == "")
				{
					Interaction.MsgBox("Please enter Ship To Code ID.", MsgBoxStyle.OkOnly, "Ship To Code");
				}
				else if(System.IO.Directory.Exists(txtPath.Text))
				{
					returnVal = true;
				}
				else
				{
					Interaction.MsgBox("Folder does not exist. Please select a valid path.", MsgBoxStyle.OkOnly, "Purchase Order File Path");
					returnVal = false;
				}
			}
			catch(ExecutionEngineException ex)
			{
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, "Required Info Check");
				returnVal = false;
			}

			 return returnVal;
		}
		#endregion

	}

}
