/*
 * Shows an invisible, zero-size form that, once shown, hides and closes itself, then starts a
 * background worker thread that opens blank.rpt through CoReportRPF when Crystal is installed,
 * ignoring any exception.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DG.DB;
using RPF.Controls;

namespace RPF
{
	public class frmPreload : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private DGReportViewer dgReportViewer1;

		public frmPreload()
		{
			InitializeComponent();

			// An off-screen position and zero opacity keep the form from ever appearing.
			Location = new Point(-50, -50);
			Opacity = 0;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Every size change is forced back to empty.
			Size = Size.Empty;
		}

		private void frmPreload_Shown(object sender, EventArgs e)
		{
			Hide();
			Application.DoEvents();
			// The form is already closed when the thread starts, so the thread does not depend on
			// it.
			Close();

			try
			{
				DG.Common.Utils.TrackedThreads.TrackedThread t = DBThread.CreateWorkerThread(
						"PreloadCRAssemblies",
					delegate
					{
						try
						{
							if(CrystalInstallHelper.CrystalIsInstalled)
							{
								CoReportRPF rptObj = new CoReportRPF();
								// The returned report is never used.
								CoRPReportDirect rpt = rptObj.OpenReport("blank.rpt");
							}
						}
						catch { }
					}
				);
				t.Start();
			}
			catch{}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dgReportViewer1 = new RPF.Controls.DGReportViewer();
			this.SuspendLayout();
			// 
			// dgReportViewer1
			// 
			this.dgReportViewer1.ActiveViewIndex = -1;
			this.dgReportViewer1.BackColor = System.Drawing.SystemColors.Control;
			this.dgReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
			this.dgReportViewer1.DisplayBackGroundEdges = true;
			this.dgReportViewer1.DisplayStatusBar = true;
			this.dgReportViewer1.DisplayToolbar = true;
			this.dgReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgReportViewer1.EnableDrillDown = true;
			this.dgReportViewer1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dgReportViewer1.Location = new System.Drawing.Point(0, 0);
			this.dgReportViewer1.Name = "dgReportViewer1";
			this.dgReportViewer1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.dgReportViewer1.ShowToolPanel = true;
			this.dgReportViewer1.Size = new System.Drawing.Size(0, 0);
			this.dgReportViewer1.TabIndex = 0;
			// 
			// frmPreload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(0, 0);
			this.Controls.Add(this.dgReportViewer1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmPreload";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "frmPreload";
			this.Shown += new System.EventHandler(this.frmPreload_Shown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
