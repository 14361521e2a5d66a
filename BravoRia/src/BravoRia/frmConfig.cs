/*
 * A fixed dialog for editing a Config object's export folder, sender ID and test-mode flag. Init
 * must hand over the Config before the form is shown, because the Load handler copies its values
 * into the controls. OK runs RequiredInfoCheck, writes the three values back to the Config, calls
 * Save and closes the form; Cancel closes it without writing anything. Browse opens a folder
 * picker seeded with the current path.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BravoRia
{
	public class frmConfig : System.Windows.Forms.Form
	{
		// Private globals
		private Config m_oConfig;

		#region " Windows Form Designer generated code "

		public frmConfig() : base()
		{
			// frmConfig_Load reads m_oConfig, so Init must have been called before the form is
			// shown.
			Load += frmConfig_Load;

			//This call is required by the Windows Form Designer.
			InitializeComponent();

		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (! (components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Label lblPath;
		internal System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button _cmdBrowse;

		/// <summary>
		/// Assigning a button moves the Click handler from the old instance to the new one, so the
		/// assignment in InitializeComponent is what wires cmdBrowse_Click.
		/// </summary>
		internal System.Windows.Forms.Button cmdBrowse
		{
			get
			{
				return _cmdBrowse;
			}
			set
			{
				System.EventHandler eventDelegate = cmdBrowse_Click;
				if (_cmdBrowse != null)
				{
					_cmdBrowse.Click -= eventDelegate;
				}
				_cmdBrowse = value;
				if (_cmdBrowse != null)
				{
					_cmdBrowse.Click += eventDelegate;
				}
			}
		}
		private System.Windows.Forms.Button _cmdOK;

		internal System.Windows.Forms.Button cmdOK
		{
			get
			{
				return _cmdOK;
			}
			set
			{
				System.EventHandler eventDelegate = cmdOK_Click;
				if (_cmdOK != null)
				{
					_cmdOK.Click -= eventDelegate;
				}
				_cmdOK = value;
				if (_cmdOK != null)
				{
					_cmdOK.Click += eventDelegate;
				}
			}
		}
		private System.Windows.Forms.Button _cmdCancel;

		internal System.Windows.Forms.Button cmdCancel
		{
			get
			{
				return _cmdCancel;
			}
			set
			{
				System.EventHandler eventDelegate = cmdCancel_Click;
				if (_cmdCancel != null)
				{
					_cmdCancel.Click -= eventDelegate;
				}
				_cmdCancel = value;
				if (_cmdCancel != null)
				{
					_cmdCancel.Click += eventDelegate;
				}
			}
		}
		internal System.Windows.Forms.FolderBrowserDialog fboPath;
		internal System.Windows.Forms.TextBox txtSenderID;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.Label lblShipToCode;
		internal System.Windows.Forms.CheckBox chkTestMode;
		internal System.Windows.Forms.ToolTip ToolTip1;
		internal System.Windows.Forms.Label Label2;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.cmdBrowse = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.fboPath = new System.Windows.Forms.FolderBrowserDialog();
			this.txtSenderID = new System.Windows.Forms.TextBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.Label2 = new System.Windows.Forms.Label();
			this.lblShipToCode = new System.Windows.Forms.Label();
			this.chkTestMode = new System.Windows.Forms.CheckBox();
			this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			//lblPath
			//
			this.lblPath.AutoSize = true;
			this.lblPath.Location = new System.Drawing.Point(8, 12);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(84, 13);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "Export File Path:";
			//
			//txtPath
			//
			this.txtPath.Location = new System.Drawing.Point(108, 8);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(260, 20);
			this.txtPath.TabIndex = 2;
			//
			//cmdBrowse
			//
			this.cmdBrowse.Location = new System.Drawing.Point(351, 8);
			this.cmdBrowse.Name = "cmdBrowse";
			this.cmdBrowse.Size = new System.Drawing.Size(24, 20);
			this.cmdBrowse.TabIndex = 3;
			this.cmdBrowse.Text = "...";
			//
			//cmdOK
			//
			this.cmdOK.Location = new System.Drawing.Point(208, 68);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 10;
			this.cmdOK.Text = "&OK";
			//
			//cmdCancel
			//
			this.cmdCancel.Location = new System.Drawing.Point(296, 68);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 11;
			this.cmdCancel.Text = "&Cancel";
			//
			//txtSenderID
			//
			this.txtSenderID.Location = new System.Drawing.Point(108, 36);
			this.txtSenderID.MaxLength = 40;
			this.txtSenderID.Name = "txtSenderID";
			this.txtSenderID.Size = new System.Drawing.Size(124, 20);
			this.txtSenderID.TabIndex = 8;
			//
			//Label1
			//
			this.Label1.Location = new System.Drawing.Point(98, 37);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(8, 13);
			this.Label1.TabIndex = 6;
			this.Label1.Text = "*";
			//
			//Label2
			//
			this.Label2.Location = new System.Drawing.Point(98, 12);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(8, 13);
			this.Label2.TabIndex = 1;
			this.Label2.Text = "*";
			//
			//lblShipToCode
			//
			this.lblShipToCode.AutoSize = true;
			this.lblShipToCode.Location = new System.Drawing.Point(8, 37);
			this.lblShipToCode.Name = "lblShipToCode";
			this.lblShipToCode.Size = new System.Drawing.Size(58, 13);
			this.lblShipToCode.TabIndex = 5;
			this.lblShipToCode.Text = "Sender ID:";
			//
			//chkTestMode
			//
			this.chkTestMode.AutoSize = true;
			this.chkTestMode.Location = new System.Drawing.Point(8, 68);
			this.chkTestMode.Name = "chkTestMode";
			this.chkTestMode.Size = new System.Drawing.Size(76, 17);
			this.chkTestMode.TabIndex = 9;
			this.chkTestMode.Text = "Test mode";
			this.ToolTip1.SetToolTip(this.chkTestMode, "This will create the EDI file with DRALARIX specified \"test\" codes.");
			this.chkTestMode.UseVisualStyleBackColor = true;
			//
			//frmConfig
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(388, 98);
			this.Controls.Add(this.chkTestMode);
			this.Controls.Add(this.txtSenderID);
			this.Controls.Add(this.Label2);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.lblShipToCode);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdBrowse);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.lblPath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfig";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DRALARIX Purchase Order Export Configuration";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Supplies the Config whose values the form shows on load and writes back when OK is
		/// pressed.
		/// </summary>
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
			// Nothing is copied or saved unless all checks pass; on a failed check the form stays
			// open so the user can correct the input.
			if (RequiredInfoCheck())
			{
				m_oConfig.ExportPath = txtPath.Text;
				m_oConfig.SenderID = txtSenderID.Text;
				m_oConfig.TestMode = chkTestMode.Checked;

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
					// The form closes whether or not Save succeeds; a failure is only reported in
					// a message box.
					this.Close();
				}
			}
		}

		private void cmdBrowse_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Seeds the dialog with the current path so it opens there; an empty box leaves
				// the dialog at its default.
				if (txtPath.Text != "")
				{
					fboPath.SelectedPath = txtPath.Text;
				}

				// The dialog result is not checked: afterwards the text box takes SelectedPath
				// either way, which after Cancel is the seeded or earlier value.
				fboPath.ShowDialog();
			}
			catch(Exception ex)
			{
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, "Browse");
				return;
			}

			//assign folder path to validate screen field
			txtPath.Text = fboPath.SelectedPath;
		}

		private void frmConfig_Load(System.Object sender, System.EventArgs e)
		{
			// Show the current settings for the connection.
			txtPath.Text = m_oConfig.ExportPath;
			txtSenderID.Text = m_oConfig.SenderID;
			chkTestMode.Checked = m_oConfig.TestMode;
		}

        /// <summary>
        /// The checks run in this order: path filled in, sender ID filled in, folder exists. It
        /// stops at the first failure after showing a message and returns true only when all three
        /// pass.
        /// </summary>
        private bool RequiredInfoCheck()
		{
			bool functionReturnValue = false;
			try
			{
				// Check if screen fields are not empty and valid.
				if (txtPath.Text == "")
				{
					Interaction.MsgBox("Please select a path to export the purchase order files to.",MsgBoxStyle.OkOnly,"Purchase Order File Path");
					return functionReturnValue;
				}

				if (txtSenderID.Text == "")
				{
					Interaction.MsgBox("Please enter Sender ID.", MsgBoxStyle.OkOnly, "Sender ID");
					return functionReturnValue;
				}

				// Check for valid path
				if (Directory.Exists(txtPath.Text))
				{
					functionReturnValue = true;
					return functionReturnValue;
				}
				else
				{
					Interaction.MsgBox("Folder does not exist. Please select a valid path.", MsgBoxStyle.OkOnly, "Purchase Order File Path");
					functionReturnValue = false;
				}
			}
			catch(ExecutionEngineException ex)
			{
				// Only ExecutionEngineException is caught here; any other exception reaches
				// cmdOK_Click.
				Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, "Required Info Check");
				functionReturnValue = false;
			}

			return functionReturnValue;
		}
	}
}
