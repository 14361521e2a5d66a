/*
 * Builds a fixed dialog in code with a message and Download, OK and Cancel buttons. Download
 * passes the installer's address to Process.Start, which opens it with the system's handler; a
 * failure is shown and the dialog stays open. OK closes with DialogResult.OK only when
 * CrystalInstallHelper reports the runtime installed; otherwise it changes the message and stays
 * open. Cancel closes through CancelButton.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace RPF
{
	/// <summary>
	/// Helps install the Crystal Reports runtime: opens the installer's download address, and closes with OK
	/// once the runtime is found.
	/// </summary>
	public class frmCrystalInstallHelper : Form
	{
		public Label lblInfo;
		public Button cmdDownload;
		public Button cmdOK;
		public Button cmdCancel;

		public frmCrystalInstallHelper()
		{
			lblInfo = new Label { Name = "lblInfo", Location = new Point(12, 12), Size = new Size(400, 60),
				Text = "Download and run " + CrystalInstallHelper.CrystalInstallerName + ", then choose OK." };
			cmdDownload = new Button { Name = "cmdDownload", Text = "&Download", Location = new Point(12, 80), Size = new Size(90, 23) };
			cmdOK = new Button { Name = "cmdOK", Text = "OK", Location = new Point(240, 80) };
			// Cancel closes through its own DialogResult and needs no handler. OK has no
			// DialogResult, so a click closes the form only when cmdOK_Click sets one.
			cmdCancel = new Button { Name = "cmdCancel", Text = "Cancel", Location = new Point(325, 80), DialogResult = DialogResult.Cancel };
			cmdDownload.Click += cmdDownload_Click;
			cmdOK.Click += cmdOK_Click;
			Controls.AddRange(new Control[] { lblInfo, cmdDownload, cmdOK, cmdCancel });
			CancelButton = cmdCancel;
			ClientSize = new Size(420, 115);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Name = "frmCrystalInstallHelper";
			Text = "Crystal Reports runtime";
		}

		private void cmdDownload_Click(object sender, EventArgs e)
		{
			try
			{
				// The web path and the installer name are joined with nothing between them.
				Process.Start(CrystalInstallHelper.CrystalInstallerWebPath + CrystalInstallHelper.CrystalInstallerName);
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// The check runs on every click, so the user can finish installing and press OK again
			// without reopening the dialog.
			if (CrystalInstallHelper.CrystalIsInstalled)
			{
				DialogResult = DialogResult.OK;
			}
			else
			{
				lblInfo.Text = "The Crystal Reports runtime is still not installed.";
			}
		}
	}
}
